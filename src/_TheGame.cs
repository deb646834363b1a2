/*
 * Drives the app's screens from the static MenuInt: MenuWait applies 0 as the splash screen, 1 as
 * the menu and 2 as the play screen by toggling objects, audio and Android activity calls, and by
 * spawning or destroying the ToyInst prefab. Other scripts ask for a screen change by setting
 * MenuInt and the static changeMenu flag, which Update consumes. Escape closes one open panel per
 * press in a fixed priority order. The static flag fields are shared with _toyInst.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class _TheGame : MonoBehaviour
{
	public static bool globalScript;
	bool reklamaBool;
	/// <summary>
	/// Read by _toyInst when the toy spawns to pick which numbered Resources prefab to instantiate.
	/// </summary>
	public static int ToyInt;
	/// <summary>
	/// MenuWait has cases only for 0, 1 and 2; any other value makes it do nothing.
	/// </summary>
	public static int MenuInt;
	public static int menuSlide = 1;
	public static bool changeMenu;
	public static bool flashB, vibrateB, autoB, buildBo;
	/// <summary>
	/// Counts entries into screen 2; it resets in Start and after reaching 3.
	/// </summary>
	int AdCounter;

	public GameObject MoreGames1,MoreGames2,privacy1,privacy2,MiniGames1,MiniGames2;
	Animator splashA;

	public AudioSource audSrc;
	public GameObject ExitPanel, rewardPanel, NoVideoPanel, menuObj, splashObj;

	void Awake()
    {
        if (!Application.isEditor)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

    }

	


	private void OnEnable()
	{	
		MiniGameSceneScript.upaliMGames = 0;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so on a first run the minigame
		// panel stays closed.
		MiniGameSceneScript.upaliMGames = PlayerPrefs.GetInt ("upaliMGames");
		Debug.Log (PlayerPrefs.GetInt ("upaliMGames") + " OnEnable");
		if (MiniGameSceneScript.upaliMGames == 1)
        {
			StartCoroutine (UpaliMGames1 ());
		}

	}

	IEnumerator UpaliMGames1()
    {
		yield return new WaitForSeconds(1f);

		// At MenuInt 0 this opens MiniGames2 and at 1 it opens MiniGames1; other values open
		// neither. Only the static is cleared here, and the stored preference stays 1 until
		// SetujMGnaNulu runs.
		if (MenuInt == 0)
			MiniGames2.SetActive (true);
		else if (MenuInt == 1)
			MiniGames1.SetActive (true);
		
		MiniGameSceneScript.upaliMGames = 0;

		Debug.Log("Jel upalio GO  SetActive");
	}

	/// <summary>
	/// Clears both the static and the stored value, and Save writes the preference out at once.
	/// </summary>
	public void SetujMGnaNulu()
    {
		MiniGameSceneScript.upaliMGames = 0;
		PlayerPrefs.SetInt ("upaliMGames",0);
		PlayerPrefs.Save ();
		Debug.Log (PlayerPrefs.GetInt ("upaliMGames") + " SetujMGnaNulu");
	}

	void Start()
	{
		// MenuInt is static, so it keeps its value across scene loads; this reapplies whatever
		// screen it holds.
		StartCoroutine ("MenuWait");
		AdCounter = 0;	
	}

	public void MenuIntPlus()
	{
		// MenuIntPlus and MenuIntMinus have no bounds, and neither one refreshes the screen
		// itself.
		MenuInt++;
	}
	public void MenuIntMinus()
    {
		MenuInt--;
	}


	void Update ()
	{
		// Only the first matching branch runs. For example, at MenuInt 2 with no panel open,
		// Escape sets MenuInt to 1 and reruns MenuWait, which destroys the toy.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (MoreGames1.activeInHierarchy) {
				MoreGames1.SetActive (false);
				audSrc.Play ();
			} else if (MoreGames2.activeInHierarchy) {
				MoreGames2.SetActive (false);
				audSrc.Play ();
			} else if (privacy1.activeInHierarchy) {
				privacy1.SetActive (false);
				audSrc.Play ();
			} 
			else if (privacy2.activeInHierarchy) {
				privacy2.SetActive (false);
				audSrc.Play ();
			} else if (MiniGames1.activeInHierarchy) {
				MiniGames1.SetActive (false);
				SetujMGnaNulu ();
				audSrc.Play ();
			} else if (MiniGames2.activeInHierarchy) {
				MiniGames2.SetActive (false);
				SetujMGnaNulu ();
				audSrc.Play ();
			} else if (NoVideoPanel.activeInHierarchy) {
				NoVideoPanel.SetActive (false);
				audSrc.Play ();
			} else if (MenuInt > 0) {
				MenuInt--;
				StartCoroutine ("MenuWait");
				audSrc.Play ();
			}else if (rewardPanel.activeInHierarchy) {
				rewardPanel.SetActive (false);
              audSrc.Play ();
				splashObj.SetActive (true);
			} 

			else if (ExitPanel.activeInHierarchy) {
				ExitPanel.SetActive (false);
				audSrc.Play ();
			}
			else  {
				ExitPanel.SetActive (true);
				audSrc.Play ();
			}

		}

		if (changeMenu) {
			// The flag is cleared before starting, so one request runs MenuWait once.
			changeMenu = false;
			StartCoroutine("MenuWait");
		}
	}

	public void ExitGame()
	{	
		Application.Quit ();
		Debug.Log ("Exit Game!");
	}

	void ShowBanner()
	{
		Debug.Log ("ShowBanner");
		if (!Application.isEditor) {
			// The Android bridge is skipped in the editor because it needs the Android runtime.
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("ShowBanner", string.Empty);
			}
		}
	}

	IEnumerator MenuWait()
	{
		switch (MenuInt) {
		case 0:
			menuObj.SetActive (false);
			splashObj.SetActive (true);
			ShowBanner ();
			reklamaBool = false;
			if (!GetComponent<AudioSource> ().isPlaying)
				GetComponent<AudioSource> ().Play ();
			// Instantiate appends "(Clone)" to the name, so this finds the toy that case 2
			// spawned.
			Destroy(GameObject.Find("ToyInst(Clone)"));
		yield return new WaitForSeconds (.22f);
	
			break;
		case 1:
			menuObj.SetActive (true);
			splashObj.SetActive (false);
			if (!GetComponent<AudioSource> ().isPlaying)
				GetComponent<AudioSource> ().Play ();		
			Destroy(GameObject.Find("ToyInst(Clone)"));
			yield return new WaitForSeconds (.22f);
			ShowBanner ();
			yield return new WaitForSeconds (.19f);
			// The search runs again after the waits, so a clone that is present by then is also
			// removed.
			Destroy (GameObject.Find ("ToyInst(Clone)"));
	
			break;
		case 2:
			menuObj.SetActive (false);
			splashObj.SetActive (false);
			// For example, three successive entries give 1, 2 and 3; the third makes the activity
			// call and resets the counter to 0.
			AdCounter++;
            reklamaBool = false;
			GetComponent<AudioSource> ().Stop ();

			if (AdCounter >= 3) 
			{
				if (!Application.isEditor)
				{
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("Eclipse_Reklame", string.Empty);
				}
				}

				AdCounter = 0;
				Debug.Log ("reklama_Home na 3. ulaz");
			}

			yield return new WaitForSeconds (.4f);
			GameObject go;
			go = Instantiate (Resources.Load ("ToyInst")) as GameObject;
			// The toy is parented under this object.
			go.transform.parent = transform;


			if (!Application.isEditor) {
			using (AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject> ("currentActivity")) {
			jo2.Call ("HideBanner", string.Empty);
			}
			}
			Debug.Log ("Dont show" );

			break;


		}
	}


}
