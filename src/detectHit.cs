/*
 * Plays the assigned audio source when a 2D collision involves an object tagged Ball, at pitch
 * 0.87, or one tagged reflect, at pitch 1.5.
 */
using UnityEngine;

public class detectHit : MonoBehaviour {

	public AudioSource effectsAsrc;

	void Start () {
	
	}

	void OnCollisionEnter2D(Collision2D coll){

		if (coll.gameObject.tag == "Ball") {
			effectsAsrc.pitch = 0.87f;
			effectsAsrc.Play ();
					print ("Cuje se zvuk   Ball");
		}
		if (coll.gameObject.tag == "reflect") {
				effectsAsrc.pitch = 1.5f;
				effectsAsrc.Play ();
		print ("Cuje se zvuk    reflect");
		}
	}

}
