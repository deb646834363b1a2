/*
 * Runs a single-round gun from taps matched by object name. The magazine and kocnica objects both
 * toggle magacinBool, the round object loads while the magazine is open, and the trigger fires
 * while it is closed. In manual mode brojMetaka is 0 or 1 and a shot needs it at 1. In auto mode a
 * shot needs no round and cycles the magazine animation itself. Every shot empties the gun and
 * plays effects, and opening the magazine in manual mode counts toward an ad call.
 */
using UnityEngine;
using System.Collections;
 

public class control2 : MonoBehaviour {

	public int brojMetaka;
	private bool magacinBool;

	public GameObject magacin;
	public GameObject okidac;
	public GameObject kocnica;
	public GameObject metak;
	public GameObject shoot;
	public GameObject gun;

	private Animator magacinA;
	private Animator okidacA;
	private Animator kocnicaA;
	private Animator metakA;
	private Animator shootA;
	private Animator gunA;
	private Animator moonA;
	private int countreklama = 0;

    void Start()
	{
		_toyInst.otherBullets = false;
		brojMetaka = 0;
		magacinA = magacin.GetComponent<Animator>();
		okidacA = okidac.GetComponent<Animator>();
		kocnicaA = kocnica.GetComponent<Animator>();
		metakA = metak.GetComponent<Animator>();
		shootA = shoot.GetComponent<Animator>();
		gunA = gun.GetComponent<Animator> ();
    }

	void Update()
	{
		// In auto mode the shared count reads 0 whatever brojMetaka holds.
		if (!_TheGame.autoB) 
		{
			_toyInst.BrMetaka=brojMetaka;
		}
		else 
		{
			_toyInst.BrMetaka=0;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.name == magacin.name) 
				{
					magacinBool=!magacinBool;
					metakA.Play ("metakiddle");
					StartCoroutine ("Magacin");
					kocnica.GetComponent<AudioSource> ().Play ();
				}
				if (hit.collider.gameObject.name == okidac.name)
				{
					okidacA.Play ("trigStopanim");
					okidac.GetComponent<AudioSource> ().Play ();
					StartCoroutine ("Pucaj");
				}
				if (hit.collider.gameObject.name == kocnica.name) 
				{
					magacinBool=!magacinBool;
					StartCoroutine ("Magacin");
					kocnicaA.Play ("rotateStart");
					metakA.Play ("metakiddle");
					kocnica.GetComponent<AudioSource> ().Play ();
				}
				if (hit.collider.gameObject.name == metak.name) 
				{
					StartCoroutine ("Puni");
				}
			}
		}
	}

	 /// <summary>
	 /// Auto mode ignores magacinBool and only flicks the magazine left and then right. Manual mode
	 /// follows the flag, playing left when opening and right when closing.
	 /// </summary>
	 IEnumerator Magacin()
	{
		if (_TheGame.autoB) 
		{
			magacin.GetComponent<AudioSource>().Play ();
			magacinA.Play ("left");
			yield return new WaitForSeconds(.1f);
			magacinA.Play("right");
		}
		else if (magacinBool) 
		{
			magacinA.Play ("left");
			reklamaStart ();
		} 
		else
		{
			magacinA.Play ("right");
		}
	}

	IEnumerator Pucaj()
	{
		okidacA.Play ("trigStart");
		yield return new WaitForSeconds (0.1f);
		okidacA.Play ("trigStopanim");
		// A shot comes only after the 0.1-second trigger animation and only with the magazine
		// closed; in auto mode an empty gun still fires.
		if (!magacinBool)
		{
			if (_TheGame.autoB) 
			{
				StartCoroutine ("shootwait");
			} 
			else if (brojMetaka > 0) 
			{
				StartCoroutine ("shootwait");
			}
		}
	}

	IEnumerator shootwait()
	{
		GameObject blow = GameObject.Find("blowPart");
		if(blow != null)
		{
			blow.GetComponent<ParticleSystem>().Emit(1);
		}		
		if (_TheGame.autoB) 
		{
			StartCoroutine ("Magacin");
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
		if (_TheGame.flashB) 
		{
			if (!Application.isEditor) 
			{
				using(AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject _activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						_activity.Call("Flash", string.Empty);
					}
				}
			}
		}
		// The count is set to 0 rather than decremented, so auto-mode shots never drive it
		// negative.
		brojMetaka=0;
		Debug.Log ("minus");
		gunA.Play ("shake");
		shootA.Play ("shoot");
		shoot.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(0.5f);
		shootA.Play ("shootiddle");
		gunA.Play ("shakeiddle");
	}

	IEnumerator Puni()
	{
		// The count becomes 1 before the half-second wait, so a second tap within that window is
		// refused.
		if (brojMetaka < 1 && magacinBool) 
		{
			brojMetaka=1;
			metakA.Play ("metakpuni");
			yield return new WaitForSeconds (0.5f);
			metak.GetComponent<AudioSource>().Play ();
		}
	}
	/// <summary>
	/// Each manual opening adds one. The counter passes 6 on the seventh, which makes the ad call
	/// and restarts the count.
	/// </summary>
	private void reklamaStart()
	{
		countreklama++;
		if (countreklama > 6)
		{
			Debug.Log ("REKLAMA");
			countreklama=0;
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
