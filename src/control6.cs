/*
 * Drives a clickable gun. Mouse clicks are raycast from the main camera and matched by object name
 * to the repetir, okidac, metak and kocnica parts, which start the matching animation, sound and
 * coroutine. brojMetaka holds a count from 0 to 10, and metak1 to metak10 each show while the
 * count has reached their number. Moon refills all ten, Pucaj fires and hides one, shootwait plays
 * the shot effects, and options and reklamaStart forward calls to the Android activity. Start must
 * run before any click, since it assigns the animators the click handlers use.
 */
using UnityEngine;
using System.Collections;


public class control6 : MonoBehaviour
{

	public bool specEff;

	/// <summary>
	/// Static, so every control6 instance shares one value; outside auto mode Update copies it into
	/// _toyInst.BrMetaka each frame.
	/// </summary>
	public static int brojMetaka;
	/// <summary>
	/// Counts shots fired; reklamaStart resets it once it reaches 30 or more.
	/// </summary>
	private int shootbroj;
	/// <summary>
	/// Set by a repetir click while loaded. In non-auto mode Pucaj fires only while it is true, and
	/// it is cleared when the count reaches zero.
	/// </summary>
	private bool repetirBool;
	/// <summary>
	/// Copied into spustiCyl.chamberDown at Start; Pucaj refuses to fire while that flag is true.
	/// </summary>
	public bool chamberD;

	/// <summary>
	/// Parts are matched by name in Update. okidac, metak, kocnica, repetir and shoot also need an
	/// AudioSource, and every part but shootSprite needs an Animator.
	/// </summary>
	public GameObject okidac;
	public GameObject metak;
	public GameObject shoot;
	public GameObject shootSprite;
	public GameObject gun;
	public GameObject repetir;
	public GameObject kocnica;

	/// <summary>
	/// metakN shows while the count has reached N; each needs a Renderer.
	/// </summary>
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

	/// <summary>
	/// True while kocnica is engaged: Start sets it, each kocnica click flips it, and Pucaj fires
	/// only while it is false.
	/// </summary>
	private bool zakljucano;

	private Animator okidacA;
	private Animator kocnicaA;
	private Animator metakA;
	private Animator gunA;
	private Animator shootA;
	private Animator repetirA;

	private GameObject particleEff;
	/// <summary>
	/// Optional; when assigned, its ParticleSystem plays for a shot and stops after 0.18 s.
	/// </summary>
	public GameObject blow;

	int count = 3;
    int countreklama = 0;
	void OnEnable(){
		// Looked up only once: after Start deactivates the effect, Find would not return it.
		if (specEff && particleEff == null) {
			particleEff = GameObject.Find ("particleEff");
		}
	}

	void Start ()
	{



		_toyInst.otherBullets = false;
		zakljucano=true;

		// Overwrites whatever value the shared flag held before with this gun's setting.
		if (chamberD) {
			spustiCyl.chamberDown = true;
		} else {
			spustiCyl.chamberDown = false;
		}

		// The shot sprite and every metak piece start hidden, and Moon then reveals the pieces one
		// by one.
		shootSprite.GetComponent<SpriteRenderer> ().enabled = false;

		metak1.GetComponent<Renderer> ().enabled = false;
		metak2.GetComponent<Renderer> ().enabled = false;
		metak3.GetComponent<Renderer> ().enabled = false;
		metak4.GetComponent<Renderer> ().enabled = false;
		metak5.GetComponent<Renderer> ().enabled = false;
		metak6.GetComponent<Renderer> ().enabled = false;
		metak7.GetComponent<Renderer> ().enabled = false;
		metak8.GetComponent<Renderer> ().enabled = false;
		metak9.GetComponent<Renderer> ().enabled = false;
		metak10.GetComponent<Renderer> ().enabled = false;

		// StartCoroutine runs Moon up to its first wait immediately, so metak1 shows now. The
		// count of 0 set below then holds until Moon finishes about 0.97 s later and sets 10.
		StartCoroutine ("Moon");
		if (specEff) {
			// Needs the particleEff found in OnEnable, so specEff should only be set when an
			// active object of that name exists.
			particleEff.SetActive (false);
		}
		brojMetaka = 0;
		shootbroj = 0;
	


		okidacA = okidac.GetComponent<Animator> ();
		metakA = metak.GetComponent<Animator> ();
		shootA = shoot.GetComponent<Animator> ();
		kocnicaA = kocnica.GetComponent<Animator> ();
		gunA = gun.GetComponent<Animator> ();
		repetirA = repetir.GetComponent<Animator> ();






	}
	void Update ()
	{

		// In auto mode the shared value is reported as 0 instead of the real count.
		if (!_TheGame.autoB) {
			_toyInst.BrMetaka =brojMetaka;
		} else
			_toyInst.BrMetaka = 0;
		
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Uses 3D physics, so the parts need 3D colliders. The checks below are independent
			// ifs on the name, so any object sharing a part's name triggers that part's action.
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.gameObject.name == repetir.name) { 

					// Racking while empty still plays the slide animation but does not arm
					// repetirBool.
					if (brojMetaka > 0) {
						repetirBool = true;

					}
					StartCoroutine ("repetirwait");
				}

				if (hit.collider.gameObject.name == okidac.name) { 
					okidacA.Play ("trigStopanim");
					okidacA.Play ("trigStart");
					StartCoroutine ("Pucaj");
					okidac.GetComponent<AudioSource>().Play();
				}

				if (hit.collider.gameObject.name == metak.name) { 
					Puni ();
				}
				if (hit.collider.gameObject.name == kocnica.name) { 
					// Unlocking plays rotateStop and locking plays rotateStart.
					if (zakljucano) {

						kocnicaA.Play ("rotateStop");
						zakljucano = false;
					} else {
						kocnicaA.Play("rotateStart");
						zakljucano = true;
					}
					kocnica.GetComponent<AudioSource>().Play();
				}



			}
		}
	}

	IEnumerator teset ()
	{
		yield break;
	}

	/// <summary>
	/// Refills only below 10; at 10 a click does nothing. The count keeps its old value until Moon
	/// completes.
	/// </summary>
	public void Puni ()
	{
		if (brojMetaka < 10) {
			
					StartCoroutine ("Moon");

			metakA.Play ("spriteOff");
			print ("metakA.Play spriteOff");
		}

	}

	IEnumerator metakwait ()
	{
		metakA.Play ("Load");
		metak.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.8f);
		if (_TheGame.vibrateB) {
			print ("vib");
			if (!Application.isEditor) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {

					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {

						jo.Call ("Vibrate", string.Empty);

					}
				}
			}
		}

		metakA.Play ("loadiddle");


		if (brojMetaka == 1) {
			metak1.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 2) {
			metak2.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 3) {
			metak3.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 4) {
			metak4.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 5) {
			metak5.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 6) {
			metak6.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 7) {
			metak7.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 8) {
			metak8.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 9) {
			metak9.GetComponent<Renderer> ().enabled = true;
		}
		if (brojMetaka == 10) {
			metak10.GetComponent<Renderer> ().enabled = true;
		}

	}


	/// <summary>
	/// Fires only while kocnica is unlocked and chamberDown is false; otherwise, or with nothing
	/// loaded, the gun plays shakeEmpty. The piece hidden is the one matching the count before the
	/// decrement: at 10, metak10 hides and the count becomes 9.
	/// </summary>
	IEnumerator Pucaj ()
	{

			
		if (!zakljucano && !spustiCyl.chamberDown) {

			
			// An empty gun fires nothing in auto mode either: it falls to the empty shake below.
			if (_TheGame.autoB && brojMetaka > 0) {
				if (brojMetaka == 1) {
					metak1.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 2) {
					metak2.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 3) {
					metak3.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 4) {
					metak4.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 5) {
					metak5.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 6) {
					metak6.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 7) {
					metak7.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 8) {
					metak8.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 9) {
					metak9.GetComponent<Renderer> ().enabled = false;
				}
				if (brojMetaka == 10) {
					metak10.GetComponent<Renderer> ().enabled = false;
				}
				brojMetaka--;
				shootbroj++;
				// Vibration and flash run before the shot coroutine starts.
				options ();



				
				if (brojMetaka < 0) {

				} else {
					// shootwait starts after the decrement, so it sees the new count; going from 1
					// to 0 clears repetirBool.
					StartCoroutine ("shootwait");


					yield return new WaitForSeconds (0.1f);
					StartCoroutine ("repetirwait");
				}
				
			} else {
				if (brojMetaka > 0) {
					// repetirBool stays true across shots until shootwait sees zero, so one rack
					// arms every later shot until the gun is empty.
					if (repetirBool) {

						options ();
						if (brojMetaka == 1) {
							metak1.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 2) {
							metak2.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 3) {
							metak3.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 4) {
							metak4.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 5) {
							metak5.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 6) {
							metak6.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 7) {
							metak7.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 8) {
							metak8.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 9) {
							metak9.GetComponent<Renderer> ().enabled = false;
						}
						if (brojMetaka == 10) {
							metak10.GetComponent<Renderer> ().enabled = false;
						}
						brojMetaka--;
						shootbroj++;
						StartCoroutine ("shootwait");
					}
					else{
						gunA.Play ("shakeEmpty");
						print ("SjakeEmpty  repetir");}
				} else {
					repetirBool = false;
					gunA.Play ("shakeEmpty");
					print ("SjakeEmpty  metak0");
				}
			} 
		} else {
			gunA.Play ("shakeEmpty");
			print ("SjakeEmpty  magacin");
		}



	}


	/// <summary>
	/// Plays the shot: blow particles, gun shake, particleEff and the flash sprite with sound.
	/// After 0.18 s the sprite hides and the animators return to their idle states.
	/// </summary>
	IEnumerator shootwait ()
	{
		if (blow != null) {
			blow.GetComponent<ParticleSystem> ().Play ();
		}
		print ("minus");
		gunA.Play ("shake");
		if (brojMetaka == 0) {
			repetirBool = false;
		}

		if (specEff) {
			// Turning the effect off and back on in the same frame re-runs its enable, so it
			// restarts on every shot.
			particleEff.SetActive (false);
			particleEff.SetActive (true);
		}
		shootSprite.GetComponent<Renderer> ().enabled = enabled;
		shootA.Play ("shoot");
		shoot.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.18f);
		shootSprite.GetComponent<Renderer> ().enabled = false;
		shootA.Play ("shootiddle");
			gunA.Play ("shakeiddle");
		if (blow != null) {
			blow.GetComponent<ParticleSystem> ().Stop ();
		}
	}

	/// <summary>
	/// Plays left, then after 0.2 s the sound and right.
	/// </summary>
	IEnumerator repetirwait ()
	{
		repetirA.Play ("left");



		yield return new WaitForSeconds (0.2f);

		repetir.GetComponent<AudioSource> ().Play ();
		repetirA.Play("right"); 
	}


	/// <summary>
	/// Runs reklamaStart first, then reveals metak1 to metak10 with staggered waits totalling about
	/// 0.97 s. The count is set to 10 only at the end, followed by vibration if that is enabled.
	/// </summary>
	IEnumerator Moon ()
	{
		reklamaStart ();
		metak.GetComponent<AudioSource> ().Play ();
		metak1.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.05f);
		metak2.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.08f);
		metak3.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.15f);
		metak4.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.08f);
		metak5.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.15f);
		metak6.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.08f);
		metak7.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.15f);
		metak8.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.08f);
		metak9.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds (0.15f);
		metak10.GetComponent<Renderer> ().enabled = true;
		brojMetaka = 10;
		if (_TheGame.vibrateB) {
			print ("vib");
			if (!Application.isEditor) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {

					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {

						jo.Call ("Vibrate", string.Empty);

					}
				}
			}
		}

	}

/// <summary>
/// Runs on each refill. Once shootbroj has reached 30, it resets both counters and, outside the
/// editor, calls a named method on the Android activity.
/// </summary>
void reklamaStart(){

    countreklama++;
		if(shootbroj>=30){
			Debug.Log("Sarzer reklama_Home_NoAdmob pozvana!!!");
			countreklama=0;
			shootbroj=0;
			if (!Application.isEditor) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {

					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {

						jo.Call ("reklama_Home_NoAdmob", string.Empty);

					}
				}

	}
}
}

	/// <summary>
	/// Sends vibration and flash requests to the Android activity when the matching _TheGame flags
	/// are set; in the editor only the log lines run.
	/// </summary>
	void options ()
	{
		if (_TheGame.vibrateB) {
			print ("vib");
			if (!Application.isEditor) {
				// UnityPlayer.currentActivity is the running Android activity. Call invokes the
				// named Java method with an empty string argument, and the using blocks release
				// both Java references.
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {

					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {

						jo.Call ("Vibrate", string.Empty);

					}
				}
			}
		}
		if (_TheGame.flashB) {
			print ("flash");

			if (!Application.isEditor) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {

					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {

						jo.Call ("Flash", string.Empty);

					}
				}
			}
		}

	}




}
