/*
 * Each instance picks a random interval of 1 to 5.5 s, then 500 times plays hexStop for 1 s and
 * hexStart for that interval; for example, 3 s gives 4-second cycles.
 */
using UnityEngine;
using System.Collections;

public class HexSpinner : MonoBehaviour {

	private Animator hexA;

	public float hexInt;
	// Use this for initialization
	void Start () {
		hexA = GetComponent<Animator> ();
		hexInt = Random.Range (1f, 5.5f);
		StartCoroutine ("HexStart" );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator HexStart(){
		for (int i = 0; i < 500; i++) {
		hexA.Play ("hexStop");
		yield return new WaitForSeconds (1f);
		hexA.Play("hexStart");
			yield return new WaitForSeconds (hexInt);
	}
	}


}
