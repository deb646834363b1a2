/*
 * Runs the play screen that _TheGame spawns. On enable it anchors the GUI and the collision
 * detector to the screen's aspect ratio, instantiates the prefab chosen by _TheGame.ToyInt, and
 * later sets the flash state. Update copies the static counters into text meshes and the static
 * toggles into sprite visibility, and handles clicks by raycasting against buttons matched by
 * name. The flash state is kept in four places at once: FlashTurnedOn, the "FlashUkljucen"
 * preference, _TheGame.flashB and the flash sprite's renderer. Every method that changes one of
 * them sets the others to match.
 */
using UnityEngine;

using System.Collections;
using UnityEngine.UI;

public class _toyInst : MonoBehaviour
{

	public GameObject pointObject, buildObj, buildOpt, back, auto, vibrate, flash, build, collidingDetector;


	/// <summary>
	/// When false, the second counter is left blank whatever BrGranata holds.
	/// </summary>
	public static bool otherBullets;

	public GameObject text, textOthBullets, guiObj;

	/// <summary>
	/// Each counter shows as text only while it is positive.
	/// </summary>
	public static int BrMetaka, BrGranata;
	/// <summary>
	/// Holds 0 or 1, mirrored in the "FlashUkljucen" preference.
	/// </summary>
	public static int FlashTurnedOn;




	/// <summary>
	/// Static, and set by the Java query only outside the editor, so in the editor it keeps
	/// whatever value it was last given.
	/// </summary>
	public static bool hasCameraPremission;
	GameObject test;
	/// <summary>
	/// These three values are used only by testada3.
	/// </summary>
	int spiralNumber = 10;
	float pointDistance = 0.5f;
	private float spiralLength = 25.0f;



	/// <summary>
	/// Each Awake overwrites this, so it points to the most recently awakened instance.
	/// </summary>
	public static _toyInst Instance = null;


	private void Awake()
	{
		Instance = this;
	}
	private void OnEnable()
	{

		// Defaults to 0 when the preference has never been stored.
		FlashTurnedOn = PlayerPrefs.GetInt ("FlashUkljucen", 0);

		// GameObject.Find only returns active objects, so an active object named HexParticle must
		// exist here. Its particles are sped up fivefold and emission is turned off.
		GameObject HexparticleGO = GameObject.Find ("HexParticle");
		HexparticleGO.GetComponent<ParticleSystem> ().playbackSpeed = 5;
		HexparticleGO.GetComponent<ParticleSystem> ().enableEmission = false;
		StartCoroutine ("waitload");

		// Runs 0.3 s later, so until then the flash sprite keeps its state from the scene.
		Invoke ("provereZaFlash", 0.3f);
	}
		
	/// <summary>
	/// With camera permission, the sprite and flashB follow the stored preference (0 means off, 1
	/// means on). Without permission, flash is forced off and 0 is stored, so a later permission
	/// grant starts from off.
	/// </summary>
	void provereZaFlash(){

		FlashTurnedOn = PlayerPrefs.GetInt ("FlashUkljucen", 0);

		if (!Application.isEditor) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				// Calls a Java method on the current activity and takes its boolean return value.
				hasCameraPremission = jo.Call<bool> ("HasCameraaPremission");
			}
		}

		if (hasCameraPremission) {
			if (FlashTurnedOn == 0) {
				flash.GetComponent<SpriteRenderer> ().enabled = false;
				_TheGame.flashB = false;

			} else if (FlashTurnedOn == 1) {
				flash.GetComponent<SpriteRenderer> ().enabled = true;
				_TheGame.flashB = true;
			}

		} else {
			_TheGame.flashB = false;
			flash.GetComponent<SpriteRenderer> ().enabled = false;
			FlashTurnedOn = 0;
			PlayerPrefs.SetInt ("FlashUkljucen", 0);
			PlayerPrefs.Save ();
		}

	}

	/// <summary>
	/// Without permission, this only asks the Java side and does not change the flash state. With
	/// permission, it toggles the flash: a stored 1 becomes 0, and any other value becomes 1 with
	/// the sprite turned on.
	/// </summary>
	public void AskForCameraPremission()
    {
		FlashTurnedOn = PlayerPrefs.GetInt ("FlashUkljucen", 0);

		if (!hasCameraPremission) {
			if (!Application.isEditor) {
				try{
					using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						jo.Call("RequestCameraPremission");
					}
				}catch(System.Exception){
					// A failed call leaves the permission recorded as false. In the editor the
					// no-permission branch does nothing.
					hasCameraPremission = false;
				}


			}
		} else {

			if (FlashTurnedOn == 1) {
				flash.GetComponent<SpriteRenderer> ().enabled = false;
				_TheGame.flashB = false;
				FlashTurnedOn = 0;
				PlayerPrefs.SetInt ("FlashUkljucen", 0);
				PlayerPrefs.Save ();


			}else {
				flash.GetComponent<SpriteRenderer> ().enabled = true;
				FlashTurnedOn = 1;
				_TheGame.flashB = true;
				PlayerPrefs.SetInt ("FlashUkljucen", 1);
				PlayerPrefs.Save ();
			}
		}
		
    }

	/// <summary>
	/// bool.Parse accepts "true" or "false" in any letter case and throws on other text. A true
	/// value turns the flash on and stores 1. A false value turns it off but leaves the stored
	/// preference unchanged.
	/// </summary>
	public void GivePremissionToCameraFromAS(string itsBool){

		if (bool.Parse (itsBool)) {

			hasCameraPremission = true;
			_TheGame.flashB = true;
			FlashTurnedOn = 1;
			PlayerPrefs.SetInt ("FlashUkljucen", 1);
			PlayerPrefs.Save ();
			flash.GetComponent<SpriteRenderer> ().enabled = true;
		} else {
			hasCameraPremission = false;
			flash.GetComponent<SpriteRenderer> ().enabled = false;
			_TheGame.flashB = false;
		}
	}

	void Update()
	{
		if (BrMetaka > 0) {
			// For example, BrMetaka 12 shows "12", while 0 or a negative value shows an empty
			// string.
			text.GetComponent<TextMesh> ().text = BrMetaka + "";
		} else
			text.GetComponent<TextMesh> ().text = "";

		if (otherBullets) {
			if (BrGranata > 0) {
				textOthBullets.GetComponent<TextMesh> ().text = BrGranata + "";
			} else
				textOthBullets.GetComponent<TextMesh> ().text = "";
		} else
			textOthBullets.GetComponent<TextMesh> ().text = "";



		// These sprites are re-synced every frame, so a flag change made anywhere shows on the
		// next frame.
		if (!_TheGame.vibrateB)
		{
			vibrate.GetComponent<SpriteRenderer>().enabled = false;
		}
		else
			vibrate.GetComponent<SpriteRenderer>().enabled = true;
		if (!_TheGame.autoB)
		{
			auto.GetComponent<SpriteRenderer>().enabled = false;
		}
		else
			auto.GetComponent<SpriteRenderer>().enabled = true;

		// Clicks are tested with 3D physics, so the buttons need 3D colliders. The hit object is
		// compared with each button by name, not by reference. The checks are separate ifs rather
		// than else-ifs, so every button whose name matches reacts.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.name == back.name)
				{
					back.GetComponent<SpriteRenderer>().color = Color.gray;
					// Setting MenuInt to 1 and raising changeMenu makes _TheGame.Update run
					// MenuWait, which destroys this ToyInst clone.
					_TheGame.MenuInt = 1;
					_TheGame.changeMenu = true;
                    menuHolderS.DaLiImaVideo();
                    GetComponent<AudioSource>().Play();

					// FindObjectsOfType returns only active objects, so inactive objects with
					// "Effect" in their name survive.
					foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
					{		
						if (obj.name.Contains("Effect"))
						{
							Destroy(obj);
						}
					}
				}

				if (hit.collider.gameObject.name == vibrate.name)
				{
					// Each button sets its own pitch before playing the shared click sound.
					GetComponent<AudioSource>().pitch = 1.8f;
					GetComponent<AudioSource>().Play();
					_TheGame.vibrateB = !_TheGame.vibrateB;
				}
				if (hit.collider.gameObject.name == auto.name)
				{
					GetComponent<AudioSource>().pitch = 1.2f;
					GetComponent<AudioSource>().Play();
					_TheGame.autoB = !_TheGame.autoB;
				}
				if (hit.collider.gameObject.name == flash.name)
				{
					GetComponent<AudioSource>().pitch = 2.16f;
					GetComponent<AudioSource>().Play();
					AskForCameraPremission ();

					Debug.Log ("Ovde trazi permisiju na dugme");
				}
				if (hit.collider.gameObject.name == build.name)
				{
					GetComponent<AudioSource>().pitch = 3;
					GetComponent<AudioSource>().Play();
					// The flag is toggled first and then applied to the visuals.
					_TheGame.buildBo = !_TheGame.buildBo;
					buildFunc();
				}
			}
		}
	}

	void buildFunc()
	{
		// buildOpt and buildObj may still be null if the spawned prefab has no Lamp or Optika
		// object, hence the checks.
		if (_TheGame.buildBo)
		{
			build.GetComponent<SpriteRenderer>().enabled = true;
			if (buildOpt != null){buildOpt.gameObject.SetActive(true);}
			if (buildObj != null){buildObj.gameObject.SetActive(true);}
		}	
		else
		{
			build.GetComponent<SpriteRenderer>().enabled = false;
			if (buildOpt != null){buildOpt.gameObject.SetActive(false);}
			if (buildObj != null){buildObj.gameObject.SetActive(false);}
		}
	}

	IEnumerator waitload()
	{

		// Screen point (0,0) is the bottom-left corner, so the GUI is anchored there, with z
		// forced to -1.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -1f));
		worldPos.z = -1;
		guiObj.transform.position = worldPos;

        // The bands are checked in order, and the first match wins. For example, an aspect of 2.0
        // gives 12.91, 16:9 (1.78) gives 11.8 and 4:3 (1.33) gives 9. An aspect of exactly 1.7
        // falls in the 11.8 band, and exactly 1.55 in the 10.63 band. Aspects between 1.9 and
        // 1.91, or below 1.28, fall through to 11.8.
        if (Camera.main.aspect >1.91)
        {
			collidingDetector.transform.localPosition = new Vector3(12.91f, 0.0f, -0.0f);
        }
        else
        if (Camera.main.aspect >=1.7 && Camera.main.aspect <=1.9f)
        {
			collidingDetector.transform.localPosition = new Vector3(11.8f, 0.0f,  0.0f);
		}

        else if (Camera.main.aspect >= 1.55 && Camera.main.aspect <= 1.7f)
        {
			collidingDetector.transform.localPosition = new Vector3(10.63f, 0.0f, 0.0f);
		}

        else if (Camera.main.aspect >= 1.28 && Camera.main.aspect <= 1.55f)
        {
			collidingDetector.transform.localPosition = new Vector3(9f, 0f, 0f);
		}

        else
        {
			collidingDetector.transform.localPosition = new Vector3(11.8f, 0.0f, 0.0f);
		}
        



		// Each ToyInt from 1 to 20 loads the Resources prefab with the same number; any other
		// value spawns nothing. The prefab keeps full scale (0.95 for 7, 0.9 for 5) at aspect 1.55
		// or more, and a smaller per-prefab scale otherwise. For example, ToyInt 4 at 4:3 gets
		// 0.65.
		switch (_TheGame.ToyInt)
		{
			case 20:
				{
					GameObject karabin;
					karabin = Instantiate(Resources.Load("20")) as GameObject;
					karabin.transform.parent = transform;

					if (Camera.main.aspect >= 1.55)
					{
						karabin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					}
					else
						karabin.transform.localScale = new Vector3(0.63f, 0.64f, 1.0f);
				}
				break;

			case 19:
				{
					GameObject karabin;
					karabin = Instantiate(Resources.Load("19")) as GameObject;
					karabin.transform.parent = transform;

					if (Camera.main.aspect >= 1.55)
					{
						karabin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					}
					else
						karabin.transform.localScale = new Vector3(0.72f, 0.73f, 1.0f);
				}
				break;

			case 18:
				{
					GameObject danka;
					danka = Instantiate(Resources.Load("18")) as GameObject;
					danka.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						danka.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						danka.transform.localScale = new Vector3(0.72f, 0.73f, 1.0f);
				}
				break;

			case 17:
				{
					GameObject bazuka;
					bazuka = Instantiate(Resources.Load("17")) as GameObject;
					bazuka.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						bazuka.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						bazuka.transform.localScale = new Vector3(0.72f, 0.73f, 1.0f);
				}
				break;

			case 16:
				{
					GameObject a47;
					a47 = Instantiate(Resources.Load("16")) as GameObject;
					a47.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						a47.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						a47.transform.localScale = new Vector3(0.72f, 0.73f, 1.0f);
				}
				break;

			case 15:
				{
					GameObject Uzi;
					Uzi = Instantiate(Resources.Load("15")) as GameObject;
					Uzi.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						Uzi.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						Uzi.transform.localScale = new Vector3(0.72f, 0.73f, 1.0f);
				}
				break;

			case 14:
				{
					GameObject nuke;
					nuke = Instantiate(Resources.Load("14")) as GameObject;
					nuke.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						nuke.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						nuke.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 13:
				{
					GameObject scar;
					scar = Instantiate(Resources.Load("13")) as GameObject;
					scar.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						scar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						scar.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 12:
				{
					GameObject pc;
					pc = Instantiate(Resources.Load("12")) as GameObject;
					pc.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						pc.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						pc.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 11:
				{
					GameObject cr;
					cr = Instantiate(Resources.Load("11")) as GameObject;
					cr.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						cr.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						cr.transform.localScale = new Vector3(0.69f, 0.7f, 1.0f);
				}
				break;

			case 10:
				{
					GameObject t95;
					t95 = Instantiate(Resources.Load("10")) as GameObject;
					t95.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						t95.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						t95.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 9:
				{
					GameObject b94;
					b94 = Instantiate(Resources.Load("9")) as GameObject;
					b94.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						b94.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						b94.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 8:
				{
					GameObject a91;
					a91 = Instantiate(Resources.Load("8")) as GameObject;
					a91.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						a91.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						a91.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 7:
				{
					GameObject mg42;
					mg42 = Instantiate(Resources.Load("7")) as GameObject;
					mg42.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						mg42.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
					else
						mg42.transform.localScale = new Vector3(0.64f, 0.64f, 1.0f);
				}
				break;

			case 6:
				{
					GameObject awm;
					awm = Instantiate(Resources.Load("6")) as GameObject;
					awm.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						awm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						awm.transform.localScale = new Vector3(0.72f, 0.72f, 1.0f);
				}
				break;

			case 5:
				{
					GameObject barret;
					barret = Instantiate(Resources.Load("5")) as GameObject;
					barret.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						barret.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
					else
						barret.transform.localScale = new Vector3(0.63f, 0.63f, 1.0f);
				}
				break;

			case 4:
				{
					GameObject ak47;
					ak47 = Instantiate(Resources.Load("4")) as GameObject;
					ak47.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						ak47.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						ak47.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);
				}
				break;

			case 3:
				{
					GameObject mp5;
					mp5 = Instantiate(Resources.Load("3")) as GameObject;
					mp5.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						mp5.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						mp5.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 2:
				{
					GameObject uzi;
					uzi = Instantiate(Resources.Load("2")) as GameObject;
					uzi.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						uzi.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					else
						uzi.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;

			case 1:
				{
					GameObject pistol;
					pistol = Instantiate(Resources.Load("1")) as GameObject;
					pistol.transform.parent = transform;
					if (Camera.main.aspect >= 1.55)
						pistol.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					else
						pistol.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				}
				break;
		}

		// The prefab instantiated above is already in the scene, so Find can reach its Lamp and
		// Optika objects. The fields are overwritten only when a match is found, so inspector
		// values stay otherwise.
		if (GameObject.Find("Lamp") != null)
		{
			buildObj = GameObject.Find("Lamp");
		}
		if (GameObject.Find("Optika") != null)
		{
			buildOpt = GameObject.Find("Optika");
		}
		if (buildOpt && buildObj == null)
		{
			Debug.Log("to");
		}

		// Every newly spawned toy starts with build mode off.
		_TheGame.buildBo = false;
		buildFunc();
		yield return new WaitForSeconds(.05f);
	}

	/// <summary>
	/// Builds spiralNumber arms of 25 points each (i from 0 to 24) and places one arm per 0.02 s.
	/// Along an arm the radius grows by 0.5 per point from 0 up to 12, and the angle is the radius
	/// plus armAngle. Each arm's armAngle is offset by 2π/10, about 0.63 rad, from the previous
	/// one.
	/// </summary>
	IEnumerator testada3() {
		float armAngle = 360.0f;
		for (int arm = 0; arm < spiralNumber; arm++)
		{
			pointDistance= 0.0f;
			for (int i = 0; i < spiralLength; i++) {
				
				Vector2 p;
				p.x = (pointDistance * Mathf.Cos (pointDistance + armAngle));
				p.y = (pointDistance * Mathf.Sin (pointDistance + armAngle));
				Instantiate (pointObject, new Vector3 (p.x, p.y, 0), Quaternion.identity);
				pointDistance += 0.5f;
			}
			armAngle += (2.0f / spiralNumber) * Mathf.PI;
			pointDistance = 5.5f;
			yield return new WaitForSeconds (.02f);

		}
	}

}
