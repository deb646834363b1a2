/*
 * Drives the ball's Rigidbody2D. The ball floats with zero gravity until BallJumpMain.StartGame
 * calls StartGame. During play, each tap gives an impulse toward the current side, scaled by the
 * shared sideForceMultiplier, and sets upward speed to 7.5. Hitting a collider whose name starts
 * with "Obs" freezes the ball and ends the game; any other contact pushes it away and flips its
 * direction.
 */
using UnityEngine;

public class BallJumpPlayer : MonoBehaviour
{
    Rigidbody2D thisRb;

    Vector2 leftForce;
    Vector2 rightForce;

    bool goRight;

    public static float sideForceMultiplier;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        // Each force is 1 up plus 0.2 sideways. With multiplier 5, a right tap is an impulse of
        // (1, 5).
        leftForce = Vector2.up + Vector2.left * 0.2f;
        rightForce = Vector2.up + Vector2.right * 0.2f;

        thisRb = GetComponent<Rigidbody2D>();
        thisRb.gravityScale = 0;
        goRight = true;
        // Reset to 5 on every Awake; BallJumpMain adds 0.25 for each passed obstacle.
        sideForceMultiplier = 5;
    }

    public void StartGame()
    {
        thisRb.gravityScale = 1.5f;
    }
	
	void Update ()
    {
        if (BallJumpMain.gameOn)
        {
            // A tap on the exit menu's buttons does not push the ball while the game is paused.
            if (Input.GetMouseButtonDown(0) && !BallJumpMain.Instance.exitMenu.activeSelf)
            {
                if (goRight)
                {
                    thisRb.AddForce(rightForce * sideForceMultiplier, ForceMode2D.Impulse);
                }
                else
                {
                    thisRb.AddForce(leftForce * sideForceMultiplier, ForceMode2D.Impulse);
                }
                // Vertical speed is overwritten after the impulse, so every tap climbs at 7.5.
                // Only the horizontal part of the impulse remains.
                thisRb.velocity = new Vector2(thisRb.velocity.x, 7.5f);
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
		if (coll.collider.name.StartsWith ("Obs"))
		{
			Debug.Log ("game over");
			BallJumpMain.gameOn = false;
			thisRb.gravityScale = 0;
			thisRb.velocity = Vector2.zero;
			thisRb.angularVelocity = 0;
			// Disabling the collider stops any further collisions after game over.
			GetComponent<CircleCollider2D>().enabled = false;
			BallJumpMain.Instance.GameOver ();
		}
		else
		{
	        // The ball is pushed opposite to its current direction with multiplier 3 (0.6
	        // sideways, 3 up). goRight is then flipped, so later taps keep pushing that way.
	        if (goRight)
	        {
                thisRb.AddForce(leftForce * 3, ForceMode2D.Impulse);
            }
            else
	        {
                thisRb.AddForce(rightForce * 3, ForceMode2D.Impulse);
            }
	        goRight = !goRight;

            BallJumpMain.Instance.PlayWallHitSound();
        }
    }




}
