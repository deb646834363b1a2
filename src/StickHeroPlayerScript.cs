/*
 * Handles the player's trigger hits by collider name. In survival mode, PlatformEnd stops the
 * player and camera and repositions the stick. Touching Platform while tilted ends the game, and
 * Diamond adds one and hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StickHeroPlayerScript : MonoBehaviour
{
    public static bool gotToTip=false;

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.name == "Tip"){
		} else if (coll.name == "PlatformEnd"){
            if (StickHeroScript.isSurvival)
            {
                StickHeroScript.movePlayer = false;
                StickHeroScript.moveCam = false;
                StickHeroScript.playerAnimator.enabled = false;
                StickHeroScript.RepositionStick();
            }
		}else if (coll.name == "Platform"){
			// Tilted on landing counts as a fall.
			if (transform.eulerAngles != Vector3.zero){
                StickHeroScript.movePlayer = false;
                StickHeroScript.moveCam = false;
				StickHeroScript.isDead = true;
				StickHeroScript.playerRB.gravityScale = 2;

                StickHeroScript.Instance.GameOver();
			}
			transform.eulerAngles = Vector3.zero;
		}else if (coll.name=="Diamond"){
            StickHeroScript.Instance.AddOneDiamond();

            coll.gameObject.SetActive(false);
		}
	}


}
