/*
 * Runs a pistol-style gun from taps. Each press raycasts and, by object name, lowers or raises the
 * magazine, works the slide, pulls the trigger, loads one round, or fills the gun through the moon
 * object. brojMetaka holds the rounds, is mirrored into _toyInst.BrMetaka every frame, and is
 * shown by four icon renderers. Loading needs the magazine lowered, and firing needs it raised
 * with at least one round. Each shot spends a round in options and runs shootwait, which counts
 * the shots that reklamaStart checks the next time the magazine is lowered.
 */
using UnityEngine;
using System.Collections;
 

public class control : MonoBehaviour {

	/// <summary>
	/// Rounds in the gun, kept between 0 and 4: Puni stops at 4, Moon sets exactly 4, and options
	/// lowers the count only when it is above 0.
	/// </summary>
	public int brojMetaka;
	/// <summary>
	/// Shots counted 0.1 seconds into shootwait, reset when an ad call is made.
	/// </summary>
	private int shootbroj = 0;
	/// <summary>
	/// True while the magazine is lowered; tapping either the magazine or kocnica toggles it.
	/// </summary>
	private bool magacinBool;
	/// <summary>
	/// Manual-mode permission to fire, set by a slide tap and cleared when the magazine is lowered.
	/// </summary>
	private bool repetirBool;

	public GameObject magacin;
	public GameObject repetir;
	public GameObject okidac;
	public GameObject kocnica;
	public GameObject metak;
	public GameObject shoot;
	public GameObject metakD1;
	public GameObject metakD2;
	public GameObject metakD3;
	public GameObject metakD4;
	public GameObject moon;
	public GameObject gun;

	private Animator magacinA;
	private Animator repetirA;
	private Animator okidacA;
	private Animator kocnicaA;
	private Animator metakA;
	private Animator shootA;
	private Animator gunA;
	private Animator moonA;
	private int count = 4;
	private int countreklama=0;

    void Start()
	{
		_toyInst.otherBullets = false;
		shootbroj = 0;
		metakD1.GetComponent<Renderer> ().enabled = false;
		metakD2.GetComponent<Renderer> ().enabled = false;
		metakD3.GetComponent<Renderer> ().enabled = false;
		metakD4.GetComponent<Renderer> ().enabled = false;
		magacinA = magacin.GetComponent<Animator>();
		repetirA = repetir.GetComponent<Animator>();
		okidacA = okidac.GetComponent<Animator>();
		kocnicaA = kocnica.GetComponent<Animator>();
		metakA = metak.GetComponent<Animator>();
		shootA = shoot.GetComponent<Animator>();
		moonA = moon.GetComponent<Animator> ();
		gunA = gun.GetComponent<Animator> ();
    }

	void Update()
	{
		if (!_TheGame.autoB) 
		{
			_toyInst.BrMetaka=brojMetaka;
		}
		else 
		{
			_toyInst.BrMetaka=brojMetaka;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) 
			{
				if (hit.collider.gameObject.name == magacin.name) 
				{
					magacinBool=!magacinBool;
					Magacin ();
				}
				if (hit.collider.gameObject.name == repetir.name) 
				{					
					repetirBool = true;
					StartCoroutine ("repetirwait");
				}
				if (hit.collider.gameObject.name == okidac.name)
				{
					// Stopping by name ends every running copy of these coroutines, so a quick
					// second pull restarts the shot effects from the beginning.
					StopCoroutine ("shootwait");
					StopCoroutine ("metakstart");
					StartCoroutine ("Pucaj");
				}
				if (hit.collider.gameObject.name == kocnica.name) 
				{	
					magacinBool=!magacinBool;
					kocnica.GetComponent<AudioSource> ().Play ();
					Magacin ();
					kocnicaA.Play ("rotateStart");
				}
				if (hit.collider.gameObject.name == metak.name) 
				{
					Puni ();
				}
				if (hit.collider.gameObject.name == moon.name) 
				{
					StartCoroutine ("Moon");
				}
			}
		}
	}

	public void Magacin()
	{
		if (magacinBool) 
		{	
			magacin.GetComponent<AudioSource>().Play ();
			magacinA.Play ("down");
			repetirBool = false;
			reklamaStart ();
		} 
		else 
		{
			kocnica.GetComponent<AudioSource> ().Play ();
			magacinA.Play ("up");
		}
	}
	public void Puni()
	{
		// metakwait raises the count before its first wait, so rapid taps see the new value and
		// cannot push the count past 4.
		if (brojMetaka < 4 && magacinBool) 
		{
			metak.GetComponent<AudioSource>().Play ();
			StartCoroutine ("metakwait");
		}
	}

	IEnumerator metakwait()
	{
		metakA.Play ("metakStart");
		brojMetaka++;
		yield return new WaitForSeconds(.5f);
		// The icon for the new count appears after half a second; for example, going from 2 to 3
		// rounds shows metakD3.
		if (brojMetaka == 1) 
		{
			metakD1.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 2) 
		{
			metakD2.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 3) 
		{ 
			metakD3.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 4) 
		{
			metakD4.GetComponent<Renderer> ().enabled = true;
		}
		yield return new WaitForSeconds(.2f);
		metakA.Play ("metakiddle");
	}

	IEnumerator Pucaj()
	{
		okidac.GetComponent<AudioSource> ().Play ();
		okidacA.Play ("trigStart");
		if (_TheGame.autoB) 
		{
			// Auto mode needs no slide tap; the slide animation runs by itself 0.4 seconds after
			// the shot.
			if (!magacinBool && brojMetaka > 0) 
			{
				StartCoroutine ("shootwait");

				// The icon is hidden for the current count before options() lowers it, so the
				// matching icon goes out. The round is spent at the shot, so a second tap within
				// the slide's cycle finds it gone.
				if (brojMetaka == 1) 
				{
					metakD1.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 2) 
				{
					metakD2.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 3) 
				{
					metakD3.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 4) 
				{
					metakD4.GetComponent<Renderer> ().enabled = false;
				}
				options ();
				yield return new WaitForSeconds (0.4f);
				StartCoroutine ("repetirwait");
				okidacA.Play ("trigStopanim");
			}
		}
		else if(brojMetaka > 0 && !magacinBool && repetirBool)
		{
			StartCoroutine ("shootwait");
			if (brojMetaka == 1) 
			{
				metakD1.GetComponent<Renderer> ().enabled = false;
			}
			if (brojMetaka == 2) 
			{
				metakD2.GetComponent<Renderer> ().enabled = false;
			}
			if (brojMetaka == 3) 
			{
				metakD3.GetComponent<Renderer> ().enabled = false;
			}
			if (brojMetaka == 4) 
			{
				metakD4.GetComponent<Renderer> ().enabled = false;
			}
			options ();
		}
		yield return new WaitForSeconds(0.1f);
		okidacA.Play ("trigStopanim");
	}

	IEnumerator shootwait()
	{
		// blowPart is looked up by name on each shot, and the particle burst is skipped if it is
		// absent.
		GameObject blow = GameObject.Find("blowPart");
		if(blow != null)
		{
			blow.GetComponent<ParticleSystem>().Emit(1);
		}
		gunA.Play ("shake");
		yield return new WaitForSeconds(.1f);
		shoot.GetComponent<AudioSource>().Play();
		shootbroj++;
		shootA.Play ("shoot");
		yield return new WaitForSeconds(0.2f);
		shootA.Play ("shootiddle");
		gunA.Play ("shakeiddle");
	}

	//ova coroutine sluzi i za AutoReload, tako da je povezana sa:
		//pucanjem->shootwait->repetirwait
	IEnumerator repetirwait()
	{
		repetir.GetComponent<AudioSource>().Play();
		repetirA.Play ("left");
		yield return new WaitForSeconds(.15f);
		repetirA.Play ("right");
	}

	IEnumerator Moon()
	{
		// Refills only an empty gun with the magazine lowered. The count is set after 0.95
		// seconds, so until then further moon taps still pass this check.
		if (brojMetaka < 1 && magacinBool) 
		{
			moonA.Play ("metkovi");
			moon.GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (0.95f);
			metakD1.GetComponent<Renderer> ().enabled = true;
			metakD2.GetComponent<Renderer> ().enabled = true;
			metakD3.GetComponent<Renderer> ().enabled = true;
			metakD4.GetComponent<Renderer> ().enabled = true;
			brojMetaka = 4;
			moonA.Play ("metkoviiddle");
		}
	}
	/// <summary>
	/// Spends one round and, outside the editor, calls the activity's Vibrate and Flash methods
	/// when those settings are on.
	/// </summary>
	private void options()
	{
		brojMetaka--;
		countreklama++;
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
			Debug.Log ("flash");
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
	}

	private void reklamaStart()
	{
		// Ads depend on shots fired and are checked only when the magazine is lowered; shootbroj
		// starts again from 0, so one lowering after every 8 shots shows one.
		if (shootbroj >= 8)
		{
			Debug.Log ("REKLAMA HOME");
			shootbroj = 0;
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
