/*
 * Runs a Unity menu screen of three swipeable slides holding twenty toy buttons, plus back, share,
 * rate, more and left/right arrow buttons. Start turns on the hex particle emitter, caches each
 * Animator, plays the toy-gun entry animation and starts both coroutines. Update raycasts from the
 * main camera on every mouse press and release. On press it greys the hit button, plays the
 * attached AudioSource and then acts: it calls an Android activity method, cycles the static
 * _TheGame.menuSlide and reruns menuwait, or writes _TheGame.MenuInt, ToyInt and changeMenu. On
 * release it restores the hit button's white tint, and wait pins the two arrow GUI objects to
 * opposite screen corners.
 */
using UnityEngine;
using System.Collections;

public class _menu : MonoBehaviour {

	/// <summary>
	/// Pressing this sets _TheGame.MenuInt to 0 and raises _TheGame.changeMenu.
	/// </summary>
	public GameObject back;
	public GameObject MoreObj;
	public GameObject RateObj;
	public GameObject ShareObj;
	public GameObject RightObj;
	public GameObject LeftObj;
	public GameObject LeftObjGui;
	public GameObject RightObjGui;

	/// <summary>
	/// Each holder is matched by GameObject name in Update; pressing holder N plays its "zoom" clip
	/// and writes N into _TheGame.ToyInt.
	/// </summary>
	public GameObject HolderObj1;
	public GameObject HolderObj2;
	public GameObject HolderObj3;
	public GameObject HolderObj4;
	public GameObject HolderObj5;
	public GameObject HolderObj6;
	public GameObject HolderObj7;
	public GameObject HolderObj8;
	public GameObject HolderObj9;
	public GameObject HolderObj10;
	public GameObject HolderObj11;
	public GameObject HolderObj12;
	public GameObject HolderObj13;
	public GameObject HolderObj14;
	public GameObject HolderObj15;
	public GameObject HolderObj16;
	public GameObject HolderObj17;
	public GameObject HolderObj18;
	public GameObject HolderObj19;
	public GameObject HolderObj20;

	/// <summary>
	/// menuwait keeps only the slide numbered by _TheGame.menuSlide (1 to 3) active and hides the
	/// other two.
	/// </summary>
	public GameObject MenuSlide1;
	public GameObject MenuSlide2;
	public GameObject MenuSlide3;
	public GameObject toyGuns;

	/// <summary>
	/// Direction of the last arrow press, read by menuwait: true after the left arrow (plays
	/// "slideOut"), false after the right arrow or by default (plays "slideIn"). It starts false,
	/// so the call from Start plays "slideIn".
	/// </summary>
	bool left;

	/// <summary>
	/// Plays "EnterA" in Start and "ExitA" only when holders 1 to 11 are pressed.
	/// </summary>
	Animator toyGunsA;
	Animator MenuSlide1A;
	Animator MenuSlide2A;
	Animator MenuSlide3A;

	Animator HolderObj1A;
	Animator HolderObj2A;
	Animator HolderObj3A;
	Animator HolderObj4A;
	Animator HolderObj5A;
	Animator HolderObj6A;
	Animator HolderObj7A;
	Animator HolderObj8A;
	Animator HolderObj9A;
	Animator HolderObj10A;
	Animator HolderObj11A;
	Animator HolderObj12A;
	Animator HolderObj13A;
	Animator HolderObj14A;
	Animator HolderObj15A;
	Animator HolderObj16A;
	Animator HolderObj17A;
	Animator HolderObj18A;
	Animator HolderObj19A;
	Animator HolderObj20A;

	GameObject eff;

	// Use this for initialization
	void Start () {
		// Get the HexParticles GameObject.
		GameObject hexParticles = GameObject.Find ("HexParticle");

		hexParticles.GetComponent<ParticleSystem>().playbackSpeed = 1.0f;
		hexParticles.GetComponent<ParticleSystem>().enableEmission = true;


		        // Every Animator is fetched once here and reused by Update and menuwait; an
		        // unassigned inspector field throws at its line and leaves the later fields null.
		        MenuSlide1A = MenuSlide1.GetComponent<Animator>();
				MenuSlide2A = MenuSlide2.GetComponent<Animator>();
				MenuSlide3A = MenuSlide3.GetComponent<Animator>();

		        toyGunsA = toyGuns.GetComponent<Animator>();

		        HolderObj1A = HolderObj1.GetComponent<Animator>();
		        HolderObj2A = HolderObj2.GetComponent<Animator>();
		        HolderObj3A = HolderObj3.GetComponent<Animator>();
		        HolderObj4A = HolderObj4.GetComponent<Animator>();
		        HolderObj5A = HolderObj5.GetComponent<Animator>();
		        HolderObj6A = HolderObj6.GetComponent<Animator>();
		        HolderObj7A = HolderObj7.GetComponent<Animator>();
		        HolderObj8A = HolderObj8.GetComponent<Animator>();
		        HolderObj9A = HolderObj9.GetComponent<Animator>();
		        HolderObj10A = HolderObj10.GetComponent<Animator>();
		        HolderObj11A = HolderObj11.GetComponent<Animator>();
		        HolderObj12A = HolderObj12.GetComponent<Animator>();
		        HolderObj13A = HolderObj13.GetComponent<Animator>();
		        HolderObj14A = HolderObj14.GetComponent<Animator>();
		        HolderObj15A = HolderObj15.GetComponent<Animator>();
				HolderObj16A = HolderObj16.GetComponent<Animator>();
				HolderObj17A = HolderObj17.GetComponent<Animator>();
				HolderObj18A = HolderObj18.GetComponent<Animator>();
				HolderObj19A = HolderObj19.GetComponent<Animator>();
				HolderObj20A = HolderObj20.GetComponent<Animator>();


				// StartCoroutine runs menuwait up to its first yield at once, so the current slide
				// is shown and animating before Start returns; wait pauses for half a second
				// first.
				toyGunsA.Play ("EnterA");
				StartCoroutine ("menuwait");
				StartCoroutine ("wait");

	}

	// Update is called once per frame
	void Update () {
		
		// Release handling only undoes the grey tint that press handling applies; it triggers no
		// action.
		if (Input.GetMouseButtonUp(0)){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// Physics.Raycast hits only 3D colliders, so each sprite button needs a 3D
				// Collider to be clickable.
				if(Physics.Raycast(ray, out hit)){


					if(hit.collider.gameObject.name == RateObj.name){
						RateObj.GetComponent<SpriteRenderer>().color = Color.white;
					}

					if(hit.collider.gameObject.name == back.name){
						back.GetComponent<SpriteRenderer>().color = Color.white;
					}

					if(hit.collider.gameObject.name == ShareObj.name){
						ShareObj.GetComponent<SpriteRenderer>().color = Color.white;
					}

					if(hit.collider.gameObject.name == MoreObj.name){
						MoreObj.GetComponent<SpriteRenderer>().color = Color.white;
					}

					if(hit.collider.gameObject.name == LeftObj.name){
                        LeftObj.GetComponent<SpriteRenderer>().color = Color.white;
					}

					if(hit.collider.gameObject.name == RightObj.name){
                        RightObj.GetComponent<SpriteRenderer>().color = Color.white;
					}

				}
		}

		// The checks below are separate ifs, not else-ifs, so a hit whose name equals several
		// fields' names runs every matching branch.
		if(Input.GetMouseButtonDown(0)){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)){
					if(hit.collider.gameObject.name == back.name){
						// Only the flags change here; whatever code reads _TheGame switches
						// screens.
						_TheGame.MenuInt = 0;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == ShareObj.name){
						GetComponent<AudioSource>().Play();
						ShareObj.GetComponent<SpriteRenderer>().color = Color.gray;

						// The Android activity exists only on device, so in the editor the button
						// still tints and plays its sound but makes no Java call.
						if (Application.isEditor==false)  {
							
							// The using blocks dispose the Java class and activity references
							// right after the single call, which passes one empty-string argument.
							using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
								using(AndroidJavaObject obj_Activity=cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
									obj_Activity.Call("Share", new object[]{""});
								}
							}
						}
					}

					if(hit.collider.gameObject.name == RateObj.name){
						GetComponent<AudioSource>().Play();
						RateObj.GetComponent<SpriteRenderer>().color = Color.gray;
						if (Application.isEditor==false)  {
							
							using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
								using(AndroidJavaObject obj_Activity=cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
									obj_Activity.Call("Rate", new object[]{""});
								}
							}
						}
					}

					if(hit.collider.gameObject.name == MoreObj.name){
						MoreObj.GetComponent<SpriteRenderer>().color = Color.grey;
						GetComponent<AudioSource>().Play();
						if (Application.isEditor==false)  {
							
							using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
								using(AndroidJavaObject obj_Activity=cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
									obj_Activity.Call("More", new object[]{""});
								}
							}
						}
					}

					if(hit.collider.gameObject.name == LeftObj.name){
						GetComponent<AudioSource>().Play();
						LeftObj.GetComponent<SpriteRenderer>().color = Color.gray;
						// Wraps backward over 1 to 3: slide 2 becomes 1, slide 1 becomes 3.
						if(_TheGame.menuSlide > 1){
							_TheGame.menuSlide--;
						}else{
							_TheGame.menuSlide = 3;
						}
						// left must be set before StartCoroutine, because menuwait reads it
						// synchronously on its first step.
						left = true;
						StartCoroutine("menuwait");
					}

					if(hit.collider.gameObject.name == RightObj.name){
						GetComponent<AudioSource>().Play();
						RightObj.GetComponent<SpriteRenderer>().color = Color.gray;
						// Wraps forward: slide 2 becomes 3, slide 3 becomes 1.
						if(_TheGame.menuSlide < 3){
							_TheGame.menuSlide++;
						}else{
							_TheGame.menuSlide = 1;
						}
						left = false;

						// menuwait hides all three slides as well before activating the chosen
						// one.
						MenuSlide1.SetActive(false);
						MenuSlide2.SetActive(false);
						MenuSlide3.SetActive(false);

						StartCoroutine("menuwait");
					}

					// Every holder press sets MenuInt to 2 and raises changeMenu; holders 20 down
					// to 12 leave toyGuns alone, while 11 down to 1 also play its "ExitA".
					if(hit.collider.gameObject.name == HolderObj20.name){
						HolderObj20A.Play("zoom");
						_TheGame.ToyInt = 20;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj19.name){
						HolderObj19A.Play("zoom");
						_TheGame.ToyInt = 19;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj18.name){
						HolderObj18A.Play("zoom");
						_TheGame.ToyInt = 18;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj17.name){
						HolderObj17A.Play("zoom");
						_TheGame.ToyInt = 17;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj16.name){
						HolderObj16A.Play("zoom");
						_TheGame.ToyInt = 16;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj15.name){
						HolderObj15A.Play("zoom");
						_TheGame.ToyInt = 15;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj14.name){
						HolderObj14A.Play("zoom");
						_TheGame.ToyInt = 14;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj13.name){
						HolderObj13A .Play("zoom");
						_TheGame.ToyInt = 13;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj12.name){
						HolderObj12A.Play("zoom");
						_TheGame.ToyInt = 12;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
					}

					if(hit.collider.gameObject.name == HolderObj11.name){
						HolderObj11A .Play("zoom");
						_TheGame.ToyInt = 11;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						// From holder 11 downward, a toy press also plays the toy-gun exit
						// animation.
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj10.name){
						HolderObj10A.Play("zoom");
						_TheGame.ToyInt = 10;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj9.name){
						HolderObj9A.Play("zoom");
						_TheGame.ToyInt = 9;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj8.name){
						HolderObj8A .Play("zoom");
						_TheGame.ToyInt = 8;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj7.name){
						HolderObj7A .Play("zoom");
						_TheGame.ToyInt = 7;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj6.name){
						HolderObj6A.Play("zoom");
						_TheGame.ToyInt = 6;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj5.name){
						HolderObj5A.Play("zoom");
						_TheGame.ToyInt = 5;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj4.name){
						HolderObj4A.Play("zoom");
						_TheGame.ToyInt = 4;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj3.name){
						  HolderObj3A.Play("zoom");
						_TheGame.ToyInt = 3;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj2.name){
						 HolderObj2A.Play("zoom");
						_TheGame.ToyInt = 2;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}

					if(hit.collider.gameObject.name == HolderObj1.name){
						HolderObj1A.Play("zoom");
						_TheGame.ToyInt = 1;
						_TheGame.MenuInt = 2;
						_TheGame.changeMenu = true;
						toyGunsA.Play("ExitA");
					}


				}
		}

	}


		/// <summary>
		/// Despite being a coroutine, menuwait never waits: it runs to a yield break within its
		/// first step. A menuSlide outside 1 to 3 matches no case and leaves all three slides
		/// hidden.
		/// </summary>
		IEnumerator menuwait () {

				MenuSlide1.SetActive(false);
				MenuSlide2.SetActive(false);
				MenuSlide3.SetActive(false);
					
				// Example: menuSlide 2 with left true activates MenuSlide2 and plays "slideOut";
				// with left false it plays "slideIn".
				switch(_TheGame.menuSlide){
					case 1:
						MenuSlide1.SetActive(true);
						if(left == true){
							MenuSlide1A.Play("slideOut");
							yield break;
						}

						if(left == false){
							MenuSlide1A.Play("slideIn");
							yield break;
						}

				
						break;

					case 2:
						MenuSlide2.SetActive(true);
						if(left == true){
							MenuSlide2A.Play("slideOut");
							yield break;
						}

						if(left == false){
							MenuSlide2A.Play("slideIn");
							yield break;
						}

						break;

					case 3:
						MenuSlide3.SetActive(true);
						if(left == true){
							MenuSlide3A.Play("slideOut");
							yield break;
						}

						if(left == false){
							MenuSlide3A.Play("slideIn");
							yield break;
						}
	
						break;
				}

				

		}

			/// <summary>
			/// After a 0.5 second delay, wait converts screen corners to world space with the main
			/// camera. Screen (0,0) is the bottom-left corner and (Screen.width, Screen.height) the
			/// top-right, so on a 1920x1080 screen the second point is (1920,1080).
			/// </summary>
			IEnumerator wait () {
				yield return new WaitForSeconds (0.5f);
				// The z passed in is the distance from the camera; the result's z is overwritten
				// with -1 before it is assigned.
				Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -1));
				p.z = -1;
				LeftObjGui.transform.position = p;

				// Puts RightObjGui at the top-right corner, opposite LeftObjGui at the
				// bottom-left.
				Vector3 p1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -1));
				p1.z = -1;
				RightObjGui.transform.position = p1;
			}


}
