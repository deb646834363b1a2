/*
 * Drives one football paddle. A human player drags it through IDragHandler, and an AI player
 * (Player2 when useAI is set) chases the ball in FixedUpdate. Movement is clamped to the paddle's
 * own half, chosen from its x at StartGame. StartGame must run first, because it caches thisBody
 * and startPos.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FootballPlayerScript : MonoBehaviour ,IDragHandler 
{
	Vector2  xPosClamp;

	bool isThisAI = false;
	Vector3 startPos;
	Rigidbody2D thisBody;
	Vector2 mousePos;
	Vector3 tmpBallPos;
	bool hitBall;

	//AI
	float aiSpeed;
	float xOffset;
	float yOffset;

	public void StartGame()
	{
		thisBody = GetComponent<Rigidbody2D>();

		// A paddle starting right of x 0 is limited to x 2 to 10, and otherwise to x -10 to -2.
		if(transform.position.x>0)
		{
			xPosClamp = new Vector2(2,10);
		}
		else
		{
			xPosClamp = new Vector2(-10,-2);
		}

		if(FootballScript.useAI)
		{
			if(this.gameObject.name=="Player2")
			{
				isThisAI=true;
			}
			else
			{
				isThisAI=false;
			}
		}
		else
		{
			isThisAI=false;
		}


		startPos = transform.position;
		// Slow chase speed of 0.2 to 0.5 units per second until the first hit, after which it
		// stays between 10 and 15.
		aiSpeed = Random.Range(0.2f,0.5f);
	}

	public void ResetPos()
	{
		transform.position = startPos;
	}

	public void OnDrag(PointerEventData ptData) 
	{
		if(!isThisAI && FootballScript.gameOn)
		{
			Vector2 pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (FootballScript.s_canvas .transform as RectTransform, ptData.position,Camera.main, out pos);

			pos=FootballScript.s_canvas.transform.TransformPoint(pos);

			// The vertical limit is ±3.85, while the AI path uses ±3.75.
			thisBody.MovePosition(new Vector2(Mathf.Clamp(pos.x,xPosClamp.x,xPosClamp.y),Mathf.Clamp(pos.y, -3.85f, 3.85f)));
		}
	}

	void FixedUpdate()
	{
		if(isThisAI && FootballScript.gameOn)
		{
			if(hitBall)
			{
				// For 0.5 s after touching the ball, the AI moves back toward its start instead of
				// chasing.
				transform.position = Vector3.MoveTowards(transform.position,startPos,aiSpeed*Time.deltaTime);
			}
			else
			{
				// The AI chases only while the ball is left of x -1.5, aiming at a point offset by
				// the last random offsets, which are 0 before the first hit.
				if(FootballScript.s_ball.position.x<-1.5f)
				{
					transform.position = Vector3.MoveTowards(transform.position,new Vector3(FootballScript.s_ball.position.x+xOffset,FootballScript.s_ball.position.y+yOffset,FootballScript.s_ball.position.z),aiSpeed*Time.deltaTime);
					// MoveTowards moves the transform directly; MovePosition then pulls the body
					// back inside the clamp.
					thisBody.MovePosition(new Vector2(Mathf.Clamp(transform.position.x,xPosClamp.x,xPosClamp.y),Mathf.Clamp(transform.position.y,-3.75f,3.75f)));
				}
			}	
		}
	}

	void SetHitBallToFalse()
	{
		hitBall = false;
	}

	void OnCollisionEnter2D(Collision2D coll) 
	{
		if(coll.collider.name=="Ball")
		{
			
		}

		if(FootballScript.useAI)
		{
			if(coll.collider.name=="Ball" && isThisAI)
			{
				hitBall = true;
				aiSpeed = Random.Range(10f,15f);

				xOffset = Random.Range(-3f,3f);
				yOffset = Random.Range(-3f,3f);

				// Cancelling before invoking means each new hit restarts the 0.5 s retreat window.
				CancelInvoke("SetHitBallToFalse");
				Invoke("SetHitBallToFalse",0.5f);
			}
			
		}
	}
}
