/*
 * Turns the cannonball's 2D collisions into game events on BallShootMain, CannonScript and
 * CameraFollow. Touching the bottom collider that belongs with the active cannon ends the round,
 * touching the other one scores a point and hands play to the other cannon, "Death" ends the round
 * with shake, vibration and sounds, and any "reflect"-tagged collider only plays a bounce sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CannonballScript : MonoBehaviour {

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Depends on the scene objects being named exactly "BotColl0", "BotColl1", "Cannon0" and
        // "Cannon1".
        if(coll.collider.name == "BotColl0")
        {
            if(BallShootMain.currentActiveCannon.name == "Cannon0")
            {
                // Losing path: velocity is zeroed and the collider disabled so no further hits
                // register; the ball is deactivated 0.75 s later.
                BallShootMain.gameOn = false;
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                this.GetComponent<CircleCollider2D>().enabled = false;
                CannonScript.isBallThrown = false;
                Invoke("DeactivateGameObject", 0.75f);
                BallShootMain.Instance.GameOver();

            }
            else
            {
                // Walls are checked before RepositionNextCannon flips the active cannon; after the
                // flip, another hit on this same collider would count as a loss.
                BallShootMain.Instance.CheckForWallReposition();
                BallShootMain.score++;
                BallShootMain.Instance.PogodakSnd();
                CannonScript.Instance.ballIn();
                Debug.Log("    Pogadja    BotColl1111111111");
                BallShootMain.Instance.scoreDisplay.text = BallShootMain.score.ToString();
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                BallShootMain.Instance.RepositionNextCannon();
                this.GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
                CannonScript.isBallThrown = false;
            }
        }
        else if(coll.collider.name == "BotColl1")
        {
            if(BallShootMain.currentActiveCannon.name == "Cannon1")
            {
                BallShootMain.gameOn = false;
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                this.GetComponent<CircleCollider2D>().enabled = false;
                CannonScript.isBallThrown = false;
                Invoke("DeactivateGameObject", 0.75f);
                BallShootMain.Instance.GameOver();

            }
            else
            {
                BallShootMain.Instance.CheckForWallReposition();
                BallShootMain.score++;
                BallShootMain.Instance.PogodakSnd();
                CannonScript.Instance.ballIn();
                Debug.Log("   Pogadja    BotColl00000");
                BallShootMain.Instance.scoreDisplay.text = BallShootMain.score.ToString();
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                BallShootMain.Instance.RepositionNextCannon();
                this.GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
                CannonScript.isBallThrown = false;
            }
        }

        else if (coll.collider.name == "Death")
        {
            // GameOver runs first; the crash sound plays now and the game-over sound 0.5 s later.
            BallShootMain.Instance.GameOver();
            Invoke("gameOverSound", 0.5f);
                   
            BallShootMain.gameOn = false;
            this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            this.GetComponent<CircleCollider2D>().enabled = false;
            CannonScript.isBallThrown = false;
            CameraFollow.Instance.ShakeCamera(0.14F, 0.75F);
            CameraFollow.Instance.Vibrate();
            BallShootMain.Instance.CrashSnd();
            Invoke("DeactivateGameObject", 0.75f);
        }
        else if (coll.collider.tag == "reflect")
        {
            BallShootMain.Instance.ReflcetSndF();
        }
    }

    private void gameOverSound()
    {
        BallShootMain.Instance.GOverSnd();
    }

    /// <summary>
    /// Reached only through name-based Invoke calls, so renaming it breaks the delayed
    /// deactivation.
    /// </summary>
    private void DeactivateGameObject()
    {
        gameObject.SetActive(false);
    }
}
