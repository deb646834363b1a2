/*
 * Drives a bow from taps. A raycast on press and on release decides whether the arrow or the
 * string object (repetir) was hit, and the loaded flag links those taps to the shoot coroutine.
 * Tapping the arrow loads it. Pressing the string draws it and, when _TheGame.autoB is set, also
 * loads. Releasing the string starts shoot, which fires only when loaded. After a shot, auto mode
 * reloads at once, while manual mode waits a second, resets the arrow and counts toward the ad
 * call.
 */
using UnityEngine;
using System.Collections;

public class bowScript : MonoBehaviour
{
	private bool loaded;
	public GameObject arrow;
	public GameObject repetir;
	public GameObject bow;
	private Animator bowA;
	private Animator arrowA;
	private Animator repetirA;
	private int countreklama = 0;
	void Start()
	{
		arrowA = arrow.GetComponent<Animator>();
		repetirA = repetir.GetComponent<Animator> ();
		bowA = bow.GetComponent<Animator> ();
		// Nothing else in this script writes this shared count after start.
		_toyInst.BrMetaka = -5;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) 
			{
				// Hits are matched by object name, not by reference, so any collider on an object
				// with the same name counts.
				if (hit.collider.gameObject.name == repetir.name) 
				{
					if (_TheGame.autoB) 
					{
						arrowA.Play ("arow");
						gameObject.GetComponent<AudioSource> ().Play ();
						loaded=true;
					}
					repetirA.Play ("bow");
					repetir.GetComponent<AudioSource> ().Play ();
				}
				if (hit.collider.gameObject.name == arrow.name && !loaded) 
				{
					arrowA.Play ("arow");
					gameObject.GetComponent<AudioSource> ().Play ();
					loaded=true;
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) 
			{
				if (hit.collider.gameObject.name == repetir.name)
				{
					StartCoroutine ("shoot");
					if (_TheGame.autoB && !loaded) 
					{
						arrowA.Play ("arow");
						gameObject.GetComponent<AudioSource> ().Play ();
						loaded=true;
					}
				}
			}
		}
	}
	/// <summary>
	/// If nothing is loaded, this only plays bowstop and, in auto mode, loads the arrow.
	/// </summary>
	IEnumerator shoot()
	{
		if (_TheGame.autoB && !loaded) {
			arrowA.Play ("arow");
			GetComponent<AudioSource> ().Play ();
			loaded=true;
		}
		yield return new WaitForSeconds (.02f);
		repetirA.Play ("bowstop");
		if(loaded)
		{
			bowA.Play ("telo");
			// loaded is cleared before the one-second wait, so a new load can begin while the shot
			// animation is still playing.
			loaded=false;
			arrowA.Play ("shoot");
			arrow.GetComponent<AudioSource>().Play ();
			if(!_TheGame.autoB)
			{
				reklamaStart ();
			}
			if (_TheGame.flashB && !Application.isEditor) 
			{
				using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						_activity.Call("Flash", string.Empty);
					}
				}
			}
			if (_TheGame.vibrateB)
			{
				Debug.Log ("vib");
				if(!Application.isEditor)
				{
					using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							_activity.Call("Vibrate", string.Empty);
						}
					}
				}
			}
			yield return new WaitForSeconds (1f);
			if(!_TheGame.autoB)
			{
				arrowA.Play("new");
				bowA.Play ("telostop");
			}
		}
		if (_TheGame.autoB && !loaded) 
		{
			arrowA.Play ("arow");
			GetComponent<AudioSource> ().Play ();
			loaded=true;
		}
	}
	/// <summary>
	/// Only manual-mode shots reach this. The counter passes 5 on the sixth call, which makes the
	/// ad call and restarts the count.
	/// </summary>
	private void reklamaStart()
	{
		countreklama++;
		if (countreklama > 5)
		{
			countreklama=0;
			Debug.Log ("HOAME");
			if(!Application.isEditor)
			{
				using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						_activity.Call("Eclipse_Reklame", string.Empty);
					}	
				}	
			}
		}
	}
}
