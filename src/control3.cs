/*
 * Drives a touch-controlled toy gun. Each press is raycast from the main camera and dispatched by
 * the hit object's name to the magazine, release button, trigger, safety, loader, slide or handle.
 * A shared round count, brojMetaka, is filled to 14 (9 with DiffNoBull) by the Moon coroutine
 * whenever the magazine goes down, lowered by one per shot in options, and mirrored by the metak1
 * to metak14 renderers and the optional energy display. Firing needs the safety off, and in manual
 * mode also needs the magazine up (magacinBool false), rounds left and the slide cocked
 * (repetirBool), which repetirwait grants. Shot effects, magazine changes and the Android activity
 * calls for vibrate, flash and ads are chained through coroutines and Invoke delays.
 */
using System.Collections;
using UnityEngine;

public class control3 : MonoBehaviour
{
	/// <summary>
	/// Counts magazine drops in reklamaSarzer, which resets it to 1 together with shootbroj.
	/// </summary>
	private int clipcount = 1;

	public bool specEff;

	/// <summary>
	/// When true, successive shots cycle the shoot, shoot2, shoot3 and shoot4 animations, tracked
	/// by first to fourth; otherwise every shot plays shoot.
	/// </summary>
	public bool fourShots;

	/// <summary>
	/// Exactly one of first to fourth is true at a time; it picks the next fourShots animation and
	/// goes back to first on Start and on each magazine drop.
	/// </summary>
	private bool first;

	private bool second;

	private bool third;

	private bool fourth;

	/// <summary>
	/// Full-magazine size captured in Start (14, or 9 with DiffNoBull); reklamaSarzer uses three
	/// times this value as its shot threshold.
	/// </summary>
	private int startbulletno;

	/// <summary>
	/// Rounds left, copied to _toyInst.BrMetaka every frame. In auto mode it can go below zero,
	/// because that path fires without checking it.
	/// </summary>
	public int brojMetaka;

	/// <summary>
	/// True while the magazine is in its "down" state. Manual firing needs it false, and loading
	/// through Puni needs it true.
	/// </summary>
	private bool magacinBool;

	/// <summary>
	/// Slide-cocked flag that manual shots require. repetirwait sets it when the magazine is up and
	/// rounds remain. A magazine drop or the last shot clears it, unless nemaRepetir keeps it true.
	/// </summary>
	private bool repetirBool;

	public bool nemaRepetir;

	private bool ruckaBool;

	/// <summary>
	/// Safety flag: while it is true, Pucaj only shakes the gun. It starts true unless NoLock is
	/// set.
	/// </summary>
	private bool zakljucano;

	public bool NoLock;

	public GameObject magacin;

	private GameObject ReleaseButt;

	public GameObject okidac;

	public GameObject kocnica;

	public GameObject metak;

	public GameObject shoot;

	public GameObject gun;

	public GameObject repetir;

	public GameObject rucka;

	public bool energyDisplay;

	public GameObject metak1;

	public GameObject metak2;

	public GameObject metak3;

	public GameObject metak4;

	public GameObject metak5;

	public GameObject metak6;

	public GameObject metak7;

	public GameObject metak8;

	public GameObject metak9;

	public GameObject metak10;

	public GameObject metak11;

	public GameObject metak12;

	public GameObject metak13;

	public GameObject metak14;

	public GameObject blow;

	private Animator magacinA;

	private Animator ReleaseA;

	private Animator okidacA;

	private Animator kocnicaA;

	private Animator metakA;

	private Animator gunA;

	private Animator shootA;

	private Animator repetirA;

	private Animator ruckaA;

	private GameObject energy1;

	private GameObject energy2;

	private GameObject energy3;

	private GameObject energyRed;

	private GameObject particleEff;

	public bool DiffNoBull;

	public AudioClip clipDown;

	public AudioClip clipUp;

	/// <summary>
	/// Shots since the last reklamaSarzer reset, counted in options.
	/// </summary>
	private int shootbroj;

	private GameObject Lightning;

	private GameObject Lightning2;

	private int countreklama;

	private void OnEnable()
	{
		// Keeps the Lightning2 effect stopped until the magazine is raised in Magacin.
		GameObject lightning2 = GameObject.Find("Lightning2");
		if (lightning2 != null)
		{
			lightning2.GetComponent<ParticleSystem>().Stop();
		}
		// particleEff is looked up here because OnEnable runs before Start, which deactivates it.
		// GameObject.Find does not return inactive objects, so it is looked up only once.
		if (specEff && particleEff == null)
		{
			particleEff = GameObject.Find("particleEff");
		}
	}

	/// <summary>
	/// Sets the starting state: safety on, all rounds hidden and magazine down. Moon then refills
	/// the count and shows the rounds after its delay.
	/// </summary>
	private void Start()
	{
		_toyInst.otherBullets = false;
		first = true;
		second = false;
		third = false;
		fourth = false;
		zakljucano = true;
		if (NoLock)
		{
			zakljucano = false;
		}
		// The three energy bars are shown and the red marker is idled. Pucaj hides the bars at
		// counts 12, 8 and 4 and switches the red marker at 1.
		if (energyDisplay)
		{
			energy1 = GameObject.Find("Energija1");
			energy2 = GameObject.Find("Energija2");
			energy3 = GameObject.Find("Energija3");
			energyRed = GameObject.Find("EnergijaRed");
			energy1.GetComponent<Renderer>().enabled = true;
			energy2.GetComponent<Renderer>().enabled = true;
			energy3.GetComponent<Renderer>().enabled = true;
			energyRed.GetComponent<Animator>().Play("redIdle");
		}
		if (GameObject.Find("ReleaseButt") != null)
		{
			ReleaseButt = GameObject.Find("ReleaseButt");
			ReleaseA = ReleaseButt.GetComponent<Animator>();
			ReleaseA.Play("MagRelease");
		}
		if (specEff)
		{
			// particleEff stays hidden until shootwait toggles it for each shot.
			particleEff.SetActive(false);
		}
		metak1.GetComponent<Renderer>().enabled = false;
		metak2.GetComponent<Renderer>().enabled = false;
		metak3.GetComponent<Renderer>().enabled = false;
		metak4.GetComponent<Renderer>().enabled = false;
		metak5.GetComponent<Renderer>().enabled = false;
		metak6.GetComponent<Renderer>().enabled = false;
		metak7.GetComponent<Renderer>().enabled = false;
		metak8.GetComponent<Renderer>().enabled = false;
		metak9.GetComponent<Renderer>().enabled = false;
		metak10.GetComponent<Renderer>().enabled = false;
		metak11.GetComponent<Renderer>().enabled = false;
		metak12.GetComponent<Renderer>().enabled = false;
		metak13.GetComponent<Renderer>().enabled = false;
		metak14.GetComponent<Renderer>().enabled = false;
		// The count is set here so startbulletno captures the full size; Moon sets the same value
		// again after its delay.
		if (DiffNoBull)
		{
			brojMetaka = 9;
			Debug.Log("brojMetaka je " + brojMetaka);
		}
		else
		{
			brojMetaka = 14;
			Debug.Log("brojMetaka je " + brojMetaka);
		}
		startbulletno = brojMetaka;
		magacinA = magacin.GetComponent<Animator>();
		okidacA = okidac.GetComponent<Animator>();
		kocnicaA = kocnica.GetComponent<Animator>();
		metakA = metak.GetComponent<Animator>();
		shootA = shoot.GetComponent<Animator>();
		gunA = gun.GetComponent<Animator>();
		repetirA = repetir.GetComponent<Animator>();
		ruckaA = rucka.GetComponent<Animator>();
		// With nemaRepetir the slide never needs cocking, so repetirBool starts true and stays
		// true.
		repetirBool = false;
		if (nemaRepetir)
		{
			repetirBool = true;
		}
		// The game begins with the magazine down, so the player must raise it, and cock the slide,
		// before a manual shot.
		magacinA.Play("down");
		magacinBool = true;
		StartCoroutine("Moon");
	}

	private void reklamaStart()
	{
		countreklama++;
		if (countreklama > 2 & shootbroj > 28)
		{
			Debug.Log("Eclipse_Reklame");
			countreklama = 0;
			shootbroj = 0;
			if (!Application.isEditor)
			{
				using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						androidJavaObject.Call("Eclipse_Reklame", string.Empty);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs on every magazine drop. With 14 rounds the threshold is 42 shots (27 with DiffNoBull).
	/// Once shootbroj reaches it, the activity's reklama_Home_NoAdmob method is called outside the
	/// editor and both counters reset.
	/// </summary>
	private void reklamaSarzer()
	{
		clipcount++;
		if (shootbroj >= startbulletno * 3)
		{
			Debug.Log("reklama_Home_NoAdmob pozvana!!!");
			if (!Application.isEditor)
			{
				using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						androidJavaObject.Call("reklama_Home_NoAdmob", string.Empty);
					}
				}
			}
			clipcount = 1;
			shootbroj = 0;
		}
	}

	/// <summary>
	/// Publishes the count first, then acts only on a press frame. The hit object's name is
	/// compared with each part's name in independent ifs, so objects that share a name would all
	/// respond.
	/// </summary>
	private void Update()
	{
		if (!_TheGame.autoB)
		{
			_toyInst.BrMetaka = brojMetaka;
		}
		else
		{
			_toyInst.BrMetaka = brojMetaka;
		}
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		RaycastHit hitInfo;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
		{
			if (hitInfo.collider.gameObject.name == magacin.name)
			{
				magacinBool = !magacinBool;
				Magacin();
			}
			// ReleaseButt is looked up again on each click. It performs the same toggle as
			// clicking the magazine, plus its own sound.
			if (GameObject.Find("ReleaseButt") != null && hitInfo.collider.gameObject.name == ReleaseButt.name)
			{
				ReleaseButt.GetComponent<AudioSource>().Play();
				magacinBool = !magacinBool;
				Debug.Log("KLIKNUTO NA RELEASE");
				Magacin();
			}
			if (hitInfo.collider.gameObject.name == repetir.name)
			{
				StartCoroutine("repetirwait");
			}
			if (hitInfo.collider.gameObject.name == okidac.name)
			{
				// The trigger animation and sound play on every pull; Pucaj decides whether a
				// round actually fires.
				okidacA.Play("trigStart");
				StartCoroutine("Pucaj");
				okidac.GetComponent<AudioSource>().Play();
			}
			if (hitInfo.collider.gameObject.name == kocnica.name)
			{
				// Toggles the safety; rotateStop plays when the safety is released.
				if (zakljucano)
				{
					kocnicaA.Play("rotateStop");
					zakljucano = false;
				}
				else
				{
					kocnicaA.Play("rotateStart");
					zakljucano = true;
				}
				kocnica.GetComponent<AudioSource>().Play();
			}
			if (hitInfo.collider.gameObject.name == metak.name)
			{
				Puni();
			}
			if (hitInfo.collider.gameObject.name == rucka.name)
			{
				// The handle only swaps its animation and sound; ruckaBool is read nowhere else in
				// this class.
				ruckaBool = !ruckaBool;
				if (!ruckaBool)
				{
					ruckaA.Play("ruckalevo");
					rucka.GetComponent<AudioSource>().Play();
				}
				else
				{
					ruckaA.Play("rucka");
					rucka.GetComponent<AudioSource>().Play();
				}
			}
		}
	}

	/// <summary>
	/// Acts on magacinBool after the caller has already toggled it. The down branch plays the drop
	/// sound, a delayed shakeDown, the ad check, the slide reset, the shot-cycle reset and the Moon
	/// refill. The up branch plays the raise sound, a delayed shakeUp, turns Lightning2 on and
	/// restores the energy display.
	/// </summary>
	public void Magacin()
	{
		if (magacinBool)
		{
			magacin.GetComponent<AudioSource>().PlayOneShot(clipDown);
			// Cancelling a pending shakeUp stops a quick up-then-down from playing the raise shake
			// after the drop shake.
			CancelInvoke("shakeUp");
			Invoke("shakeDown", 0.1f);
			reklamaSarzer();
			if (!nemaRepetir)
			{
				repetirBool = false;
			}
			magacinA.Play("down");
			first = true;
			second = false;
			third = false;
			fourth = false;
			StartCoroutine("Moon");
			if (GameObject.Find("ReleaseButt") != null)
			{
				ReleaseA.Play("MagRelease");
			}
			GameObject lightning2 = GameObject.Find("Lightning2");
			if (lightning2 != null)
			{
				lightning2.GetComponent<ParticleSystem>().Stop();
			}
		}
		else
		{
			magacin.GetComponent<AudioSource>().PlayOneShot(clipUp);
			Invoke("shakeUp", 0.4f);
			magacinA.Play("up");
			GameObject lightning2 = GameObject.Find("Lightning2");
			if (lightning2 != null)
			{
				lightning2.GetComponent<ParticleSystem>().Play();
			}
			if (energyDisplay)
			{
				energy1.GetComponent<Renderer>().enabled = true;
				energy2.GetComponent<Renderer>().enabled = true;
				energy3.GetComponent<Renderer>().enabled = true;
				energyRed.GetComponent<Animator>().Play("redIdle");
			}
		}
	}

	private void shakeUp()
	{
		gunA.Play("shakeClipUp");
	}

	private void shakeDown()
	{
		gunA.Play("shakeClipDown");
	}

	/// <summary>
	/// Loads one round only while the magazine is down and fewer than 4 rounds remain. Because
	/// metakwait increments before its wait, rapid clicks each count: starting from 2, two clicks
	/// give 3 and 4, and a third click is refused.
	/// </summary>
	public void Puni()
	{
		if (brojMetaka < 4 && magacinBool)
		{
			StartCoroutine("metakwait");
		}
	}

	private IEnumerator metakwait()
	{
		metakA.Play("metakStart");
		brojMetaka++;
		// After 1.3 s the renderer matching the new count is shown, so only counts 1 to 4 get a
		// visible round here.
		yield return new WaitForSeconds(1.3f);
		if (brojMetaka == 1)
		{
			metak1.GetComponent<Renderer>().enabled = true;
		}
		if (brojMetaka == 2)
		{
			metak2.GetComponent<Renderer>().enabled = true;
		}
		if (brojMetaka == 3)
		{
			metak3.GetComponent<Renderer>().enabled = true;
		}
		if (brojMetaka == 4)
		{
			metak4.GetComponent<Renderer>().enabled = true;
		}
		yield return new WaitForSeconds(0.2f);
		metakA.Play("metakiddle");
	}

	private IEnumerator Pucaj()
	{
		if (!zakljucano)
		{
			// Auto mode skips the magazine, slide and empty checks. It forces the slide cocked,
			// fires, and cycles the slide again 0.3 s later.
			if (_TheGame.autoB)
			{
				repetirBool = true;
				// Each check hides the round that matches the count before options decrements it,
				// so a shot at 14 hides metak14. Energy bars go at 12, 8 and 4, and the red marker
				// switches at 1.
				if (brojMetaka == 14)
				{
					metak14.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 13)
				{
					metak13.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 12)
				{
					metak12.GetComponent<Renderer>().enabled = false;
					if (energyDisplay)
					{
						energy1.GetComponent<Renderer>().enabled = false;
					}
				}
				if (brojMetaka == 11)
				{
					metak11.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 10)
				{
					metak10.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 9)
				{
					metak9.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 8)
				{
					metak8.GetComponent<Renderer>().enabled = false;
					if (energyDisplay)
					{
						energy2.GetComponent<Renderer>().enabled = false;
					}
				}
				if (brojMetaka == 7)
				{
					metak7.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 6)
				{
					metak6.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 5)
				{
					metak5.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 4)
				{
					metak4.GetComponent<Renderer>().enabled = false;
					if (energyDisplay)
					{
						energy3.GetComponent<Renderer>().enabled = false;
					}
				}
				if (brojMetaka == 3)
				{
					metak3.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 2)
				{
					metak2.GetComponent<Renderer>().enabled = false;
				}
				if (brojMetaka == 1)
				{
					metak1.GetComponent<Renderer>().enabled = false;
					if (energyDisplay)
					{
						energyRed.GetComponent<Animator>().Play("redDisplay");
					}
				}
				options();
				// As in manual mode, shootwait sees the count after this shot.
				StartCoroutine("shootwait");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine("repetirwait");
			}
			else if (brojMetaka > 0)
			{
				// A manual shot needs the magazine up and the slide cocked; otherwise the gun only
				// shakes.
				if (!magacinBool)
				{
					if (repetirBool)
					{
						if (brojMetaka == 14)
						{
							metak14.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 13)
						{
							metak13.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 12)
						{
							metak12.GetComponent<Renderer>().enabled = false;
							if (energyDisplay)
							{
								energy1.GetComponent<Renderer>().enabled = false;
							}
						}
						if (brojMetaka == 11)
						{
							metak11.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 10)
						{
							metak10.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 9)
						{
							metak9.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 8)
						{
							metak8.GetComponent<Renderer>().enabled = false;
							if (energyDisplay)
							{
								energy2.GetComponent<Renderer>().enabled = false;
							}
						}
						if (brojMetaka == 7)
						{
							metak7.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 6)
						{
							metak6.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 5)
						{
							metak5.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 4)
						{
							metak4.GetComponent<Renderer>().enabled = false;
							if (energyDisplay)
							{
								energy3.GetComponent<Renderer>().enabled = false;
							}
						}
						if (brojMetaka == 3)
						{
							metak3.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 2)
						{
							metak2.GetComponent<Renderer>().enabled = false;
						}
						if (brojMetaka == 1)
						{
							metak1.GetComponent<Renderer>().enabled = false;
							if (energyDisplay)
							{
								energyRed.GetComponent<Animator>().Play("redDisplay");
							}
						}
						options();
						StartCoroutine("shootwait");
					}
					else
					{
						gunA.Play("shakeEmpty");
					}
				}
				else
				{
					gunA.Play("shakeEmpty");
				}
			}
			else
			{
				gunA.Play("shakeEmpty");
			}
			// Only unlocked pulls reach this trigger reset, 0.1 s after the pull.
			yield return new WaitForSeconds(0.1f);
			okidacA.Play("trigStopanim");
		}
		else
		{
			gunA.Play("shakeEmpty");
		}
	}

	/// <summary>
	/// Applies a shot's bookkeeping: one round fewer and one more on shootbroj. It then runs the
	/// optional vibrate and flash calls on the Android activity, which are skipped in the editor.
	/// </summary>
	private void options()
	{
		brojMetaka--;
		if (brojMetaka == 0)
		{
		}
		shootbroj++;
		if (_TheGame.vibrateB)
		{
			if (!Application.isEditor)
			{
				using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						androidJavaObject.Call("Vibrate", string.Empty);
					}
				}
			}
		}
		if (!_TheGame.flashB)
		{
			return;
		}
		Debug.Log("flash function control3");
		if (!Application.isEditor)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					androidJavaObject.Call("Flash", string.Empty);
				}
			}
		}
	}

	/// <summary>
	/// Plays the shot effects for a count that options has already lowered. Below zero (auto mode
	/// only) it waits 0.5 s and runs Magacin with magacinBool false, which is its raise branch.
	/// With the magazine down it only waits, so no effects play.
	/// </summary>
	private IEnumerator shootwait()
	{
		if (brojMetaka < 0)
		{
			if (_TheGame.autoB)
			{
				yield return new WaitForSeconds(0.5f);
				magacinBool = false;
				Magacin();
			}
		}
		else if (magacinBool)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			GameObject lightning = GameObject.Find("Lightning");
			if (lightning != null)
			{
				lightning.GetComponent<ParticleSystem>().Play();
			}
			if (specEff)
			{
				// Switching the object off and on in one step makes its components go through
				// disable and enable again for each shot.
				particleEff.SetActive(false);
				particleEff.SetActive(true);
			}
			if (blow != null)
			{
				blow.GetComponent<ParticleSystem>().Emit(1);
			}
			shoot.GetComponent<AudioSource>().Play();
			gunA.Play("shake");
			// After the last round the slide must be cocked again, and repetirwait refuses at
			// zero, so no manual shot follows until a refill.
			if (brojMetaka == 0 && !nemaRepetir)
			{
				repetirBool = false;
			}
			// Example: four shots after a fresh drop play shoot, shoot2, shoot3 and shoot4, then
			// the cycle wraps back to shoot.
			if (!fourShots)
			{
				shootA.Play("shoot");
			}
			else if (first)
			{
				shootA.Play("shoot");
				first = false;
				second = true;
			}
			else if (second)
			{
				shootA.Play("shoot2");
				second = false;
				third = true;
			}
			else if (third)
			{
				shootA.Play("shoot3");
				third = false;
				fourth = true;
			}
			else
			{
				shootA.Play("shoot4");
				fourth = false;
				first = true;
			}
			yield return new WaitForSeconds(0.2f);
			shootA.Play("shootiddle");
			gunA.Play("shakeiddle");
			// At zero both lightning effects stop; lightning still holds the lookup made at the
			// start of this branch.
			if (brojMetaka == 0)
			{
				GameObject lightning2 = GameObject.Find("Lightning2");
				if (lightning != null)
				{
					lightning.GetComponent<ParticleSystem>().Stop();
				}
				if (lightning2 != null)
				{
					lightning2.GetComponent<ParticleSystem>().Stop();
				}
			}
		}
	}

	/// <summary>
	/// Plays the slide back and forward 0.18 s apart, and cocks it only when the magazine is up and
	/// rounds remain.
	/// </summary>
	private IEnumerator repetirwait()
	{
		repetirA.Play("right");
		yield return new WaitForSeconds(0.18f);
		repetir.GetComponent<AudioSource>().Play();
		repetirA.Play("left");
		if (!magacinBool && brojMetaka > 0)
		{
			repetirBool = true;
		}
	}

	/// <summary>
	/// Refill coroutine: after 0.5 s it shows all fourteen round renderers, sets the count to 14 (9
	/// with DiffNoBull), then vibrates if that setting is on. The magacin test is Unity's check for
	/// a missing or destroyed object.
	/// </summary>
	private IEnumerator Moon()
	{
		if (magacin)
		{
			magacin.GetComponent<AudioSource>().PlayOneShot(clipDown);
			yield return new WaitForSeconds(0.5f);
			metak1.GetComponent<Renderer>().enabled = true;
			metak2.GetComponent<Renderer>().enabled = true;
			metak3.GetComponent<Renderer>().enabled = true;
			metak4.GetComponent<Renderer>().enabled = true;
			metak5.GetComponent<Renderer>().enabled = true;
			metak6.GetComponent<Renderer>().enabled = true;
			metak7.GetComponent<Renderer>().enabled = true;
			metak8.GetComponent<Renderer>().enabled = true;
			metak9.GetComponent<Renderer>().enabled = true;
			metak10.GetComponent<Renderer>().enabled = true;
			metak11.GetComponent<Renderer>().enabled = true;
			metak12.GetComponent<Renderer>().enabled = true;
			metak13.GetComponent<Renderer>().enabled = true;
			metak14.GetComponent<Renderer>().enabled = true;
			if (DiffNoBull)
			{
				brojMetaka = 9;
			}
			else
			{
				brojMetaka = 14;
			}
			if (_TheGame.vibrateB)
			{
				Debug.Log("vibMoon");
				if (!Application.isEditor)
				{
					using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							androidJavaObject.Call("Vibrate", string.Empty);
						}
					}
				}
			}
		}
	}
}
