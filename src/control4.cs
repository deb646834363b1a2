/*
 * Drives an interactive gun model in which each left click is raycast from the main camera and the
 * name of the object hit picks an action: dropping or raising the magazine, cocking, pulling a
 * trigger, toggling the lock, loading rounds or grenades, or turning the handle. Firing goes
 * through shared flags: zakljucano must be false, magacinBool must be false, and a round must be
 * chambered (repetirBool, set by repetirwait) unless _TheGame.autoB is set. The counters
 * brojMetaka and brojGranata decide which round renderers are hidden, and they are copied into
 * _toyInst every frame. Calls to the Android current activity run only outside the editor.
 */
using UnityEngine;
using System.Collections;

public class control4 : MonoBehaviour {
	
	/// <summary>
	/// When set, particleEff and particleEff2 are looked up in OnEnable, hidden in Start, and
	/// switched off and on for each shot so that they restart.
	/// </summary>
	public bool specEff;
	/// <summary>
	/// When set, shots cycle through four shoot animations using the flags first to fourth;
	/// otherwise every shot plays "shoot".
	/// </summary>
	public bool fourShots;
	/// <summary>
	/// These flags track the fire-animation rotation. Start and Magacin reset it to first.
	/// </summary>
	bool first;
	bool second;
	bool third;
	bool fourth;
	/// <summary>
	/// Holds the magazine size captured in Start (9 or 14). reklamaSarzer multiplies it by 3 to get
	/// its shot threshold.
	/// </summary>
	int startbulletno;
	/// <summary>
	/// Holds the current round count. Start and Moon set it to 9 or 14, metakwait adds one, and
	/// options subtracts one per shot.
	/// </summary>
	public int brojMetaka;
	public int brojGranata;
	/// <summary>
	/// True in the "down" state that Start sets. While it is true, Pucaj and shootwait refuse to
	/// fire and Puni may load a round.
	/// </summary>
	bool magacinBool;
	/// <summary>
	/// Marks a chambered round. repetirwait sets it only when the magazine is up and rounds remain;
	/// shootwait clears it once the count reaches 0, and Magacin clears it on the down branch.
	/// </summary>
	bool repetirBool;
	/// <summary>
	/// The grenade counterpart of repetirBool. repetirwaitGren sets it, and PuniGranate,
	/// _puniGranate and an empty grenade count clear it.
	/// </summary>
	bool reloadGrenadeBool;
	bool ruckaBool;
	/// <summary>
	/// Lock flag. It is true after Start unless noLock is set, and clicks on kocnica toggle it.
	/// Pucaj fires only while it is false.
	/// </summary>
	bool zakljucano;
	
	public GameObject magacin;
	GameObject ReleaseButt;
	public GameObject okidac;
	GameObject grenadeTrigger;
	public GameObject kocnica;
	public GameObject metak;
	public GameObject shoot;
	public GameObject gun;
	public GameObject repetir;
	GameObject repetirGrenade;
	public GameObject rucka;
	GameObject granate;
	GameObject grenadeShoot;
	
	
	/// <summary>
	/// One renderer per round. On a shot, Pucaj hides metakN where N is the count before the
	/// decrement, so a full 14-round load loses metak14 first.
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
	public GameObject metak11;
	public GameObject metak12;
	public GameObject metak13;
	public GameObject metak14;
	
	/// <summary>
	/// Found by name only when otherBullets is set; granataN is hidden when a grenade is fired with
	/// count N.
	/// </summary>
	GameObject granata1;
	GameObject granata2;
	GameObject granata3;

	public GameObject blow;
	private Animator magacinA;
	private Animator ReleaseA;
	private Animator okidacA;
	private Animator grenadeTriggerA;
	private Animator kocnicaA;
	private Animator metakA;
	private Animator granateA;
	private Animator gunA;
	private Animator shootA;
	private Animator repetirA;
	private Animator repetirGrenadeA;
	private Animator ruckaA;
	private Animator grenadeShootA;
	public  bool noLock;
	public bool DiffNoBull;
	public bool otherBullets;
	GameObject particleEff;
	GameObject particleEff2;
	public AudioClip clipDown;
	public AudioClip clipUp;
	/// <summary>
	/// Counts pistol shots since the last reset (grenades are not counted). reklamaStart compares
	/// it with 28, and reklamaSarzer compares it with startbulletno*3.
	/// </summary>
	int shootbroj;
	int countreklama;

	GameObject Lightning;
	GameObject Lightning2;

	/// <summary>
	/// Counts reklamaSarzer calls and is set back to 1 when its threshold fires.
	/// </summary>
	int	clipcount = 1;

	public AudioClip metakSndShoot;
	public AudioClip grenadeSndShoot;

	void  OnEnable(){ 
		// Stops "Lightning2" each time the component is enabled; shootwait plays the system named
		// "Lightning" instead.
		GameObject go = GameObject.Find("Lightning2");
		if(go!= null) {
			go.GetComponent<ParticleSystem>().Stop();
		}

		// Looked up only once: after Start deactivates the effects, Find would not return them.
		if(specEff && particleEff == null){
			particleEff = GameObject.Find("particleEff");
			particleEff2 = GameObject.Find("particleEff2");
		}
	}

	// Use this for initialization
	void Start () {
		// The rotation starts on the first clip; second, third and fourth begin false.
		first = true;
		second = false;
		third = false;
		fourth = false;
		zakljucano = true;
		if(noLock){zakljucano = false;}
		
		// ReleaseButt is optional. When it is found, its animator is cached here and reused by
		// Magacin, and clicks on it act like clicks on the magazine.
		if(GameObject.Find("ReleaseButt") != null){
			ReleaseButt = GameObject.Find("ReleaseButt");
			ReleaseA = ReleaseButt.GetComponent<Animator>();
			ReleaseA.Play("MagRelease");
		}
		// Every round starts hidden. Moon shows them 0.5 s after Start.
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
		
		// All grenade parts must exist by these names; GameObject.Find returns null for a missing
		// one and the following GetComponent call throws.
		if(otherBullets){ 
			_toyInst.otherBullets=true;

			granata1 = GameObject.Find("granata1");
			granata2 = GameObject.Find("granata2");
			granata3 = GameObject.Find("granata3");			
			granata1.GetComponent<Renderer>().enabled = false;
			granata2.GetComponent<Renderer>().enabled = false;
			granata3.GetComponent<Renderer>().enabled = false;
			
			granate = GameObject.Find("grenadeobj");
			granateA = granate.GetComponent<Animator>();
			grenadeTrigger = GameObject.Find("grenadeTrigger");
			grenadeTriggerA = grenadeTrigger.GetComponent<Animator>();
			repetirGrenade = GameObject.Find("RepetirGrenade");
			repetirGrenadeA = repetirGrenade.GetComponent<Animator>();
			
			
			brojGranata = 3;
			reloadGrenadeBool = false;
			// Shows the three grenades and sets the count to 3 after 0.5 s, leaving the grenade
			// chamber empty.
			StartCoroutine("_puniGranate");
			
			
			grenadeShoot = GameObject.Find("grenadeShoot");
			grenadeShootA = grenadeShoot.GetComponent<Animator>();
			
		}
		// particleEff and particleEff2 were found in OnEnable, which Unity runs before Start, so
		// they are set by this point.
		if(specEff){
			particleEff.SetActive(false);
			particleEff2.SetActive(false);
		}
		
		// The load is 9 rounds with DiffNoBull and 14 otherwise; Moon repeats the same choice on
		// every refill.
		if(DiffNoBull){
			brojMetaka = 9;
		}else{
			
			brojMetaka = 14;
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
		repetirBool= false;
		
		// The component begins with the magazine down (magacinBool true), so Moon refills and
		// firing stays blocked until the magazine is clicked up.
		magacinA.Play("down");
		magacin.GetComponent<AudioSource>().PlayOneShot(clipDown);
		magacinBool = true;
		
		StartCoroutine("Moon");
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		
		// The counters are published every frame, in either mode.
		if(!_TheGame.autoB){
			_toyInst.BrMetaka  = brojMetaka;}else{
				_toyInst.BrMetaka  = brojMetaka;}
		
		
		if(otherBullets){
			if(!_TheGame.autoB){
				_toyInst.BrGranata = brojGranata;
				
			}else{
				_toyInst.BrGranata = brojGranata;
			}
		}
		
				// Casts one ray per click and compares the hit object's name against each control
				// in turn; every matching branch runs, not just the first.
				if(Input.GetMouseButtonDown(0)){
			Ray KameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit Hit;
			if(Physics.Raycast(KameraRay, out Hit)){
				if(Hit.collider.gameObject.name == magacin.name){
					magacinBool = !magacinBool;
					Magacin();}
				// A click on the release button plays the kocnica sound and flips the magazine
				// exactly as a direct click on the magazine does.
				if(GameObject.Find("ReleaseButt") != null){
					if(Hit.collider.gameObject.name == ReleaseButt.name){
						kocnica.GetComponent<AudioSource>().Play();
						magacinBool = !magacinBool;
						Magacin();}
				}
					if(Hit.collider.gameObject.name == repetir.name){ 
					
					StartCoroutine("repetirwait");
				}

					// The grenade parts exist only with otherBullets.
					if(otherBullets && Hit.collider.gameObject.name == repetirGrenade.name){
					
					StartCoroutine("repetirwaitGren");
				}
					if(Hit.collider.gameObject.name == okidac.name){
					okidacA.Play("trigStart");
					
					StartCoroutine("Pucaj");
					
					okidac.GetComponent<AudioSource>().Play();
				}
					if(otherBullets && Hit.collider.gameObject.name == grenadeTrigger.name){
					
					grenadeTriggerA.Play("trigStart");
					
					
					Debug.Log("Puca granate  1");
					StartCoroutine("PucajGranate");
					grenadeTrigger.GetComponent<AudioSource>().Play();
				}
					// Toggles the lock. rotateStop clears zakljucano, which allows firing, and
					// rotateStart sets it again.
					if(Hit.collider.gameObject.name == kocnica.name){
					if(zakljucano){
						kocnicaA.Play("rotateStop"); zakljucano = false;}else{kocnicaA.Play("rotateStart");zakljucano = true;
					}
					kocnica.GetComponent<AudioSource>().Play();
				}
				if (Hit.collider.gameObject.name == metak.name)
				{
					Puni();
				}
					if (otherBullets && Hit.collider.gameObject.name == granate.name)
				{
					PuniGranate();
				}
				// The handle only alternates between two animations and a sound; no firing flag
				// depends on it.
				if(Hit.collider.gameObject.name == rucka.name){
					ruckaBool = !ruckaBool;
					if(ruckaBool){    
						ruckaA.Play("ruckalevo");
						kocnica.GetComponent<AudioSource>().Play();}else{
						ruckaA.Play("rucka");
						kocnica.GetComponent<AudioSource>().Play();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Expects magacinBool to have been flipped already. The true branch drops the magazine, clears
	/// the chamber, resets the rotation and starts Moon to refill after 0.5 s. The false branch
	/// raises it. CancelInvoke stops a pending shakeUp from a quick up-then-down from playing after
	/// shakeDown.
	/// </summary>
	public void Magacin(){
		if(magacinBool){
			
			magacin.GetComponent<AudioSource>().PlayOneShot(clipDown);
			CancelInvoke("shakeUp");
			Invoke("shakeDown",0.1f);
			reklamaSarzer();
			repetirBool= false;
			magacinA.Play ("down");
			
			first = true;
			second = false;
			third = false;
			fourth = false;
			
			StartCoroutine("Moon");
			if(GameObject.Find("ReleaseButt") != null){
				ReleaseA.Play ("MagRelease");
			}
		}else{
			magacin.GetComponent<AudioSource>().PlayOneShot(clipUp);
			Invoke  ("shakeUp",0.4f);
			magacinA.Play ("up"); 
		}
	}
	void shakeUp(){gunA.Play("shakeClipUp");}
	void shakeDown(){gunA.Play("shakeClipDown");}
	
	/// <summary>
	/// Loads one round only with fewer than 4 rounds while the magazine is down. For example, a
	/// count of 2 becomes 3 at once, and metak3 appears 1.3 s later.
	/// </summary>
	public void Puni(){
		if (brojMetaka<4&magacinBool){
			StartCoroutine("metakwait");
		}
	}
	
	/// <summary>
	/// Refills straight to 3 whenever fewer remain, and empties the grenade chamber so that
	/// repetirWaitGren must run before the next grenade shot.
	/// </summary>
	public void PuniGranate(){
		Debug.Log("PuniGranate"); 
		if (brojGranata < 3){
			granate.GetComponent<AudioSource>().Play();
			reloadGrenadeBool = false;
			StartCoroutine("granatewait");
			Debug.Log("granatewait"); 
		}
	}
	
	IEnumerator metakwait(){
		metakA.Play("metakStart");
		// The count rises before the wait, so a second click within 1.3 s sees the new value in
		// Puni's limit.
		brojMetaka++;
		
		yield return new WaitForSeconds(1.3f);
		// Only metak1 to metak4 can appear here, which matches Puni's limit of 4.
		if(brojMetaka == 1){metak1.GetComponent<Renderer>().enabled = true;}
		if(brojMetaka == 2){metak2.GetComponent<Renderer>().enabled = true;}
		if(brojMetaka == 3){metak3.GetComponent<Renderer>().enabled = true;}
		if(brojMetaka == 4){metak4.GetComponent<Renderer>().enabled = true;}
		yield return new WaitForSeconds(0.2f);
		metakA.Play("metakiddle");
		
		
	}
	
	IEnumerator granatewait(){
		granateA.Play("metakStart");
		// The count becomes 3 at once; the renderers follow 0.13 s later.
		brojGranata = 3;
		
		yield return new WaitForSeconds(0.13f);
		granata1.GetComponent<Renderer>().enabled = true;
		granata2.GetComponent<Renderer>().enabled = true;
		granata3.GetComponent<Renderer>().enabled = true;

		yield return new WaitForSeconds(0.2f);
		granateA.Play("metakiddle");
	}
	
	/// <summary>
	/// Trigger path. The lock is checked first. In auto mode there is no chamber or count check:
	/// shootwait starts before options decrements, so it sees the count from before this shot, and
	/// repetirwait re-cocks 0.3 s later. In manual mode, 5 rounds with the magazine up and a round
	/// chambered hides metak5, drops the count to 4 and fires; repetirBool stays true, so later
	/// pulls fire without cocking until the count reaches 0.
	/// </summary>
	IEnumerator Pucaj(){
		
		if(!zakljucano){
			if(_TheGame.autoB){ 
				
				StartCoroutine("shootwait");
				repetirBool = true;
				if(brojMetaka == 14){metak14.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 13){metak13.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 12){metak12.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 11){metak11.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 10){metak10.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 9){metak9.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 8){metak8.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 7){metak7.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 6){metak6.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 5){metak5.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 4){metak4.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 3){metak3.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 2){metak2.GetComponent<Renderer>().enabled = false;}
				if(brojMetaka == 1){metak1.GetComponent<Renderer>().enabled = false;}
				options();
				yield return new WaitForSeconds(0.3f);
				StartCoroutine("repetirwait");
			} else if(brojMetaka>0){
				if(!magacinBool){
					if(repetirBool){ 
						if(brojMetaka == 14){metak14.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 13){metak13.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 12){metak12.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 11){metak11.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 10){metak10.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 9){metak9.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 8){metak8.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 7){metak7.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 6){metak6.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 5){metak5.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 4){metak4.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 3){metak3.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 2){metak2.GetComponent<Renderer>().enabled = false;}
						if(brojMetaka == 1){metak1.GetComponent<Renderer>().enabled = false;}
						options();
						StartCoroutine("shootwait");
						
					}else{
						gunA.Play("shakeEmpty");
					}
				}else{
					gunA.Play("shakeEmpty");
				}
			}else{ 
				gunA.Play("shakeEmpty");
			}
			
			// The trigger returns to rest 0.1 s later in every unlocked case, including a refused
			// shot.
			yield return new WaitForSeconds(0.1f);
			okidacA.Play("trigStopanim");		
		}else{ 
			gunA.Play("shakeEmpty");
		}
	}
	
	/// <summary>
	/// Needs a positive count and a chambered grenade. With 3 grenades, granata3 is hidden,
	/// optionsGrenades drops the count to 2, and shootwait2 plays the effects.
	/// </summary>
	IEnumerator PucajGranate(){
		
		Debug.Log("Puca granate  2");
		if(brojGranata>0){ 
			Debug.Log("Puca granate  3");
			
			if(reloadGrenadeBool){
				
 				
				if(brojGranata == 1){granata1.GetComponent<Renderer>().enabled = false;}
				if(brojGranata == 2){granata2.GetComponent<Renderer>().enabled = false;}
				if(brojGranata == 3){granata3.GetComponent<Renderer>().enabled = false;}
				
				optionsGrenades();
				StartCoroutine("shootwait2");
			}else{
				
				gunA.Play("shakeEmpty");
				Debug.Log("SjakeEmpty  repetir");
			}
		}else{ 
			
			gunA.Play("shakeEmpty");
			Debug.Log("SjakeEmpty  metak0");
		}
		
		yield return new WaitForSeconds(0.1f);
		grenadeTriggerA.Play("trigStopanim");
	}
	
	/// <summary>
	/// Runs up to its first yield inside the caller's StartCoroutine call. A negative count shakes
	/// empty, and in auto mode it then raises the magazine through Magacin after 0.5 s. A magazine
	/// in the down state also shakes empty. Otherwise it plays the effects, sound and recoil.
	/// </summary>
	IEnumerator shootwait(){
		if(brojMetaka<0){
			gunA.Play("shakeEmpty");
			if(_TheGame.autoB){
				yield return new WaitForSeconds(0.5f);
				magacinBool = false;
				Magacin();
			}
		}else if(magacinBool){
			gunA.Play("shakeEmpty");
			Debug.Log("SjakeEmpty  magacin");
			yield return new WaitForSeconds(0.5f);
			
		}else{   

			GameObject Lightning = GameObject.Find("Lightning"); 
			if(Lightning != null){
				Lightning.GetComponent<ParticleSystem>().Play();
			}
			if(specEff){
				// Switching the effect off and then on restarts it for this shot.
				particleEff.SetActive(false);
				particleEff.SetActive(true);
			}
			if(blow != null){
				blow.GetComponent<ParticleSystem>().Emit(1);
			}
			shoot.GetComponent<AudioSource>().PlayOneShot(metakSndShoot);
			Debug.Log ("minus");
			gunA.Play("shake");
			
			// This sees the count from before options in auto mode, but the count after the shot
			// in manual mode, where Pucaj decrements first.
			if(brojMetaka == 0){
				repetirBool = false;
			}
			
			// fourShots order: first plays shoot, second plays shoot2, third plays shoot3, and any
			// other state plays shoot4 and returns to first.
			if(!fourShots){
				shootA.Play("shoot");
			}
			else if (first == true) {
				shootA.Play ("shoot"); 
				first = false;
				second = true;
			} else if (second == true) {
				shootA.Play ("shoot2");
				second = false;
				third = true;
			} else if (third == true) {
				shootA.Play ("shoot3");
				third = false;
				fourth = true;
			} else {
				shootA.Play ("shoot4");
				fourth = false;
				first = true;
			}
			yield return new WaitForSeconds(0.2f);
			shootA.Play("shootiddle");
			gunA.Play("shakeiddle");
			
		}
		
		
	}

	
	IEnumerator shootwait2(){
		
		
		Debug.Log("Puca granate  4");
		// A negative grenade count only logs; every other count plays the grenade recoil, the shot
		// animation, the optional effect and the sound over about 0.28 s.
		if(brojGranata<0){
			Debug.Log("Puca granate  5");
			
			if(_TheGame.autoB){  
				Debug.Log("Puca granate  6");
				
			}
		}else{
			
			
			
			Debug.Log("Puca granate  9");
			
			gunA.Play("shakeGrenade");
			
			yield return new WaitForSeconds(0.08f);
			Debug.Log("Puca granate  10");
			
			// After the last grenade the chamber is cleared, so PucajGranate refuses until a
			// reload.
			if(brojGranata == 0){
				reloadGrenadeBool = false;
			}
			
			grenadeShootA.Play("shootgr");
			if(specEff){
				particleEff2.SetActive(false);
				particleEff2.SetActive(true);
				
			}
			shoot.GetComponent<AudioSource>().PlayOneShot(grenadeSndShoot);
			Debug.Log ("minusGranate");
			
			yield return new WaitForSeconds(0.1f);
			gunA.Play("shakeiddleGr");
			
			yield return new WaitForSeconds(0.1f);
			grenadeShootA.Play("shootiddle");
			
			Debug.Log("Puca granate  11");	
		}
		
		
	}
	
	/// <summary>
	/// Cocks in 0.18 s. The chamber is set only after the delay, and only when the magazine is up
	/// and rounds remain, so a pull during the delay is still refused in manual mode.
	/// </summary>
	IEnumerator repetirwait(){
		Debug.Log("      repetirwait  11"); 
		repetirA.Play("right");
		yield return new WaitForSeconds(0.18f);
		repetir.GetComponent<AudioSource>().Play();
		repetirA.Play("left");
		if(!magacinBool&brojMetaka>0){
			repetirBool = true;}
	}
	IEnumerator repetirwaitGren(){
		repetirGrenadeA.Play("right");
		yield return new WaitForSeconds(0.18f);
		repetirGrenade.GetComponent<AudioSource>().Play();
		repetirGrenadeA.Play("left");
		// Chambers a grenade only with the magazine up and grenades left.
		if(!magacinBool & brojGranata>0){
			reloadGrenadeBool = true;}
	}
	
	/// <summary>
	/// Initial grenade fill, started only from Start when otherBullets is set.
	/// </summary>
	IEnumerator _puniGranate(){
		reloadGrenadeBool = false;
		yield return new WaitForSeconds(0.5f);
		Debug.Log("_puniGranate");
		granata1.GetComponent<Renderer>().enabled = true;
		granata2.GetComponent<Renderer>().enabled = true;
		granata3.GetComponent<Renderer>().enabled = true;
		brojGranata = 3;
		
		if(_TheGame.vibrateB){
			Debug.Log ("vibGrenade");
			// AndroidJavaClass reaches the Java side only on an Android player, so editor runs
			// skip the "Vibrate" call.
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Vibrate", string.Empty);
					}
		}
	}
	
	IEnumerator Moon(){
		// Unity's object-to-bool conversion makes this false when magacin is unassigned or
		// destroyed, and then nothing refills.
		if(magacin){
			magacin.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.5f);
			
			// Each refill shows every round renderer and resets the count to 9 or 14, whatever was
			// left before.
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
			if(DiffNoBull){
				brojMetaka = 9;
			}else{
				brojMetaka = 14;
			}
			
			if(_TheGame.vibrateB){
				Debug.Log ("vibMoon");
				if(!Application.isEditor)
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Vibrate", string.Empty);
					}
			}
		}
	}
	
	/// <summary>
	/// Runs once per pistol shot: it removes a round, counts the shot for reklamaSarzer and
	/// reklamaStart, then calls the activity's "Vibrate" and "Flash" methods when the matching
	/// _TheGame flags are set.
	/// </summary>
	void options(){
		brojMetaka--;
		
		shootbroj++;
		
		if(_TheGame.vibrateB){
			Debug.Log("vib");
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Vibrate", string.Empty);
					}
		}
		
		if(_TheGame.flashB){
			Debug.Log("flash function control4");
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Flash", string.Empty);
					}
		}
	}
	
	/// <summary>
	/// Removes a grenade and makes the same optional "Vibrate" and "Flash" calls, but does not add
	/// to shootbroj.
	/// </summary>
	void optionsGrenades(){
		brojGranata--;
		
		Debug.Log ("Ovde puca granate");
		Debug.Log ("brojGranata je "+brojGranata);
		
		
		
		
		
		if(_TheGame.vibrateB){
			Debug.Log("vib");
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Vibrate", string.Empty);
					}
		}
		
		if(_TheGame.flashB){
			Debug.Log("flash");
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Flash", string.Empty);
					}
		}
	}
	
	/// <summary>
	/// Calls "Eclipse_Reklame" on the activity only when both counters are past their limits. For
	/// example, a third call after 29 shots fires, and both counters then restart at zero.
	/// </summary>
	void reklamaStart(){
		countreklama++;
		if(countreklama > 2 & shootbroj>28){
			Debug.Log("Eclipse_Reklame");
			
			countreklama = 0;
			shootbroj = 0;
			
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("Eclipse_Reklame", string.Empty);
					}	
		}
		
	}
	
	/// <summary>
	/// Called from Magacin on each magazine drop. With 14-round loads, the first drop after 42 or
	/// more shots calls "reklama_Home_NoAdmob" and resets the shot count.
	/// </summary>
	void reklamaSarzer(){
		clipcount++;
		if(shootbroj >= startbulletno*3){
			Debug.Log("reklama_Home_NoAdmob pozvana!!!");
			if(!Application.isEditor)
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("reklama_Home_NoAdmob", string.Empty);
					}
			
			
			
			clipcount = 1;
			shootbroj = 0;
		}
	}
	
}
