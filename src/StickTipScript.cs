/*
 * Reacts to the stick tip's 2D trigger contacts by the other object's name. Landing on Bonus,
 * Platform or PlatformEnd marks the run survived and adds score (two points for Bonus). Touching
 * Player before any survival ends the run.
 */
using UnityEngine;
using UnityEngine.UI;


public class StickTipScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll){

		if (coll.name == "Bonus" && !StickHeroScript.isDead) {
			StickHeroScript.isSurvival = true;
			StickHeroScript.Instance.AddOneScore ();
			StickHeroScript.Instance.AddOneScore ();		         
			StickHeroScript.Instance.PlayBonusPoint ();
			StickHeroScript.Instance.ActivateBonusEffect (coll.transform.position);

		} else if (coll.name == "Platform" && !StickHeroScript.isDead) {
			StickHeroScript.isSurvival = true;
			StickHeroScript.Instance.AddOneScore ();
		} else if (coll.name == "PlatformEnd" && !StickHeroScript.isDead) {
			StickHeroScript.isSurvival = true;
			StickHeroScript.Instance.AddOneScore ();

		} else if (coll.name == "Player" && !StickHeroScript.isSurvival) {
			StickHeroScript.movePlayer = false;
			StickHeroScript.moveCam = false;
			StickHeroScript.isDead = true;
			StickHeroScript.playerRB.gravityScale = 2;
			StickHeroScript.Instance.GameOver ();
		}

		// Runs after every trigger, even one matching no name, so no further contacts arrive until
		// the object is reactivated.
		gameObject.SetActive (false);
	}

}
