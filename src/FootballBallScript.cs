/*
 * Moves the football ball. A kickoff pushes it randomly left or right, FixedUpdate caps its speed
 * at 25, and it bounces away from contact points. Goal triggers, found by name, raise the static
 * scores in FootballScript, reset the players and schedule the next kickoff.
 */
using UnityEngine;

public class FootballBallScript : MonoBehaviour
{
	public static Rigidbody2D thisBody;
	Vector3 startPos;
	bool resetPos = false;

	private float MaxSpeed;
	private float curSpeed;
	private float reduction;
	void Start () 
	{
		thisBody = GetComponent<Rigidbody2D>();
		MaxSpeed = 25;
	}

	public void StartMovingBall()
	{
			// Does nothing unless FootballScript.gameOn is set. The first call records startPos,
			// and every call after a trigger returns the ball there.
			if(FootballScript.gameOn)
			{
			if(Random.Range(0,2)==0)
			{
				thisBody.AddForce(Vector2.right * 50);
			}
			else
			{
				thisBody.AddForce(Vector2.left * 50);
			}

			if(resetPos==true)
			{
				transform.position = startPos;
			}
			else
			{
				startPos = transform.position;
			}
		}
	}


	void FixedUpdate()
	{
		curSpeed = thisBody.velocity.magnitude;
		// The velocity is scaled down to exactly MaxSpeed; at speed 30 the reduction is 25/30,
		// which gives 25.
		if(curSpeed >MaxSpeed)
		{
			reduction = MaxSpeed/curSpeed;
			thisBody.velocity *= reduction;
		}
	}

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.name=="RightGoal")
		{
			FootballScript.p1Score++;
			FootballScript.Instance.RefresPlayerScore();
			thisBody.velocity = Vector2.zero;

			// With AI, p1Score counts against the human, since RefresPlayerScore shows You Lose at
			// 3, so this goal plays the bad sound.
			if(FootballScript.useAI)
			{

				FootballScript.Instance.PlayGoalBadSound();
			}
			else
			{
				FootballScript.Instance.PlayGoalGoodSound();
			}

			
			CameraFollow.Instance.Vibrate();
		}
		else if(coll.name=="LeftGoal")
		{
			FootballScript.p2Score++;
			FootballScript.Instance.RefresPlayerScore();
			thisBody.velocity = Vector2.zero;
			FootballScript.Instance.PlayGoalGoodSound();
			CameraFollow.Instance.Vibrate();
		}

		// These steps run for any trigger entered, goal or not.
		resetPos = true;
		FootballScript.Instance.ResetPlayerPos();
		Invoke("StartMovingBall",1);
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		FootballScript.Instance.PlayCollisionkSound();
		try
		{
			// Pushes the ball one unit of impulse away from the first contact point; if indexing
			// contacts throws, the catch skips the push.
			var point = c.contacts[0].point;
    		var center = (Vector2)transform.position;
    		var dir = point - center;
    		dir = -dir.normalized;
			thisBody.AddForce(dir,ForceMode2D.Impulse);
		}
		catch
		{
			
		}
	}
}
