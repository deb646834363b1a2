using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class StickHeroScript : MonoBehaviour {

	public static StickHeroScript Instance;
	public AudioSource effectsAsrc;
	public AudioSource musicAsrc;
	public AudioClip clickSound;
	public AudioClip stickFalling;
	public AudioClip stickFallen;
	public AudioClip diamondWon;
	public AudioClip bonusPoint;
	public AudioClip gameOver;
	public AudioClip dropIntheWater;

	public Transform[] platforms;
	public Transform stick;
	public Transform player;
	public static Rigidbody2D playerRB;
	Vector3 camStartPos;

	Vector3 playerStartPos;

	public static Animator playerAnimator;

	public GameObject Pozadina;

	bool gameOn;

	public float minXplatformDistance;
	public float maxXplatformDistance;

	public float platformYpos;

	public float minPlatformScale;
	public float maxPlatformScale;

	public Transform collectableDiamond;
	static Transform  s_collectableDiamond;

	public GameObject startMenu;
	public GameObject gameMenu;
	public GameObject exitMenu;

	public static int score;
	public Text scoreDisplay;
	public static int diamonds;
	public Text diamondDisplay;

	[Header ("GameOver")]
	public  GameObject gameOverMenu;
	public  Text gameOverCoindDispay;
	public  Text gameOverDiamondDispay;
	public  Transform bonus;
	public  ParticleSystem waterParticle;

	int numberOfReplays;
	int platformCtrl;

	public GameObject watchVideoButton;
	public GameObject watchVideoText;

	void Awake () {
		Pozadina.SetActive (true);

		Screen.orientation = ScreenOrientation.Portrait;

		Instance = this;

		_prevPlatform = platforms [0];
		_nextPlatform = platforms [1];

		if (PlayerPrefs.GetInt("musicOn")==0) {
				musicAsrc.Play ();
		} else {
				musicAsrc.Stop ();
		}


	    if (PlayerPrefs.GetInt ("effectsOn") == 0) {
			StartCoroutine (WindDelaySound ());
			effectsAsrc.mute = false;
		} else {
			effectsAsrc.mute = true;
		}

		s_collectableDiamond = collectableDiamond;
	}

	IEnumerator WindDelaySound (){
		yield return new WaitForSeconds (0.2f);
		effectsAsrc.PlayOneShot (stickFalling);
	}

	public void PlayClickSound(){
		effectsAsrc.PlayOneShot (clickSound);
	}

	public void PlayBonusPoint(){
		effectsAsrc.PlayOneShot (bonusPoint);
	}

	IEnumerator Start () {
		yield return new WaitForSeconds(0.15f);
		Pozadina.SetActive (false);
		playerRB = player.GetComponent<Rigidbody2D> ();
		playerRB.gravityScale = 0;
		camStartPos = transform.position;
		playerStartPos = player.position;

		startStickSize = stick.localScale.y;

		rotateStick = false;
		isSurvival = false;
		isDead = false;
		movePlayer = false;

		playerCamXoffset = transform.position.x - player.position.x;

		playerAnimator = player.GetComponent<Animator> ();
		playerAnimator.enabled = false;

		startMenu.SetActive (true);
		gameMenu.SetActive (false);
		gameOverMenu.SetActive (false);
		exitMenu.SetActive (false);

		score = 0;
		diamonds = 0;

		scoreDisplay.text = "0";
		diamondDisplay.text = "0";

		numberOfReplays = -1;

	}

	public void StartGame(){
		startMenu.SetActive (false);
		gameMenu.SetActive (true);
		gameOverMenu.SetActive (false);
		exitMenu.SetActive(false);

		s_stick = stick;
		s_player = player;


		playerRB.gravityScale = 0;

		transform.position = camStartPos;
		player.position = playerStartPos;
		stickInDeadPos = false;
		rotateStick = false;
		isSurvival = false;
		isDead = false;
		movePlayer = false;
		stickSize = 0;
		activePlatformId = 0;

		playerRotated = false;
		player.eulerAngles = Vector3.zero;
		moveCam = false;

		score = 0;
		diamonds = 0;
		scoreDisplay.text = "0";
		diamondDisplay.text = "0";

		Invoke ("StartGameDelayed", 0.5f);

		playerAnimator.enabled = false;

		InitStartingPlatforms ();

		RepositionStick ();

		numberOfReplays++;

		if (numberOfReplays >= 3) {
			numberOfReplays = 0;
			AdManager.ShowInterstitial ();
			AdManager.FlurryStackedEvent ("MG_All_Starts", "StickHero");
		}

		#if UNITY_ANDROID
		if (!Application.isEditor) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call ("callFlurry_single", "MiniGameStarted: StickHero");
				}
			}
		}
		#endif
	}

	void StartGameDelayed(){
		gameOn = true;
	}

	void InitStartingPlatforms(){
		for (int i = 0; i < platforms.Length; i++) {
			platforms [i].gameObject.SetActive (false);
		}

		_prevPlatform = platforms [0];

		stick.localScale = new Vector3 (stick.localScale.x, startStickSize, stick.localScale.z);
		stick.eulerAngles = Vector3.zero;


		platforms [0].gameObject.SetActive (true);
		platforms [0].localPosition = new Vector3 (-3, platformYpos, 0);
		platforms [0].localScale = new Vector3 (200, platforms [0].localScale.y, platforms [0].localScale.z);

		_nextPlatform = platforms [1];

		platforms [1].gameObject.SetActive (true);
		platforms [1].localScale = new Vector3 (Random.Range (minPlatformScale, maxPlatformScale), platforms [1].localScale.y, platforms [1].localScale.z);
		platforms [1].localPosition = new Vector3 (platforms [0].localPosition.x + Random.Range (minXplatformDistance, maxXplatformDistance), platformYpos, 0);
		platforms [1].GetChild (1).gameObject.SetActive (true);

		platformCtrl = 1;

	}

	static float stickSize;
	static float startStickSize;
	static bool rotateStick;
	float rotCtrl;
	public static bool movePlayer;
	public static bool isSurvival;
	public static bool isDead;
	bool stickInDeadPos;
	int activePlatformId;
	bool playerRotated;

	Transform _nextPlatform;
	Transform _prevPlatform;


	bool incStick;

	static Transform s_stick;
	static Transform s_player;

	public static bool moveCam;
	float playerCamXoffset;
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (startMenu.activeSelf) {
				GoHome ();
			} else if (gameMenu.activeSelf && !exitMenu.activeSelf) {
				Time.timeScale = 0;
				exitMenu.SetActive (true);
			} else if (exitMenu.activeSelf) {
				ResumeGame ();
			} else if (gameOverMenu.activeSelf) {
				exitMenu.SetActive (true);
			}
			effectsAsrc.PlayOneShot (clickSound);
		}

		if (gameOn) {
			if (movePlayer && !isDead) {

				if (Input.GetMouseButtonDown (0) && !exitMenu.activeSelf) {
					if (playerRotated == false) {
						player.eulerAngles = new Vector3 (180, 0, 0);
						playerRotated = true;
					} else {
						playerRotated = false;
						player.eulerAngles = Vector3.zero;
					}
				}


				playerRB.MovePosition (playerRB.transform.position + (Vector3)Vector2.right * Time.deltaTime * 3f);

				if (moveCam) {
					transform.position = new Vector3 (player.position.x + playerCamXoffset, transform.position.y, transform.position.z);
				}

				stickSize = startStickSize;
			}
		}
		// The stick runs every frame, so no single-frame tap or release is missed, and a tap on
		// the exit menu's buttons does not reach it.
		if (!exitMenu.activeSelf) {
			UpdateStick ();
		}
	}

	void UpdateStick(){

		if (gameOn) {
			if (!rotateStick && !movePlayer && !isDead) {
				if (Input.GetMouseButtonDown (0)) {
					stickSize = startStickSize;
					isSurvival = false;
					incStick = true;
				}else if (Input.GetMouseButton(0) && incStick){
					collectableDiamond.gameObject.SetActive (false);
					stickSize += Time.deltaTime * 400;
					stick.localScale = new Vector3 (stick.localScale.x, stickSize, stick.localScale.z);
				} else if (Input.GetMouseButtonUp (0)) {
					if (stick.localScale.y > startStickSize) {
						rotateStick = true;
						rotCtrl = 0;

						platforms [activePlatformId].GetChild (1).gameObject.SetActive (false);
						activePlatformId++;
						stick.GetChild (0).gameObject.SetActive (true);

						if (activePlatformId == platforms.Length) {
							activePlatformId = 0;
						}

						effectsAsrc.PlayOneShot (stickFalling);

						incStick = false;
					}
				}
			} else if (rotateStick && !movePlayer && !isDead) {
				rotCtrl -= Time.deltaTime * 125;
				stick.eulerAngles = new Vector3 (0, 0, rotCtrl);

				if (rotCtrl < -90) {
					stick.eulerAngles = new Vector3 (0, 0, -90);
					rotateStick = false;
					movePlayer = true;
					playerAnimator.enabled = true;
					StickHeroPlayerScript.gotToTip = false;
					stickInDeadPos = false;

					if(Random.Range(0, 100) < 10){
						collectableDiamond.gameObject.SetActive (true);
					}

					CancelInvoke("GenerateNextPlatform");
					Invoke ("GenerateNextPlatform", 1);
					StartCoroutine (CheckIfAlive ());
				}

			} else if (isDead && !stickInDeadPos) {
				rotCtrl -= Time.deltaTime * 125;
				stick.eulerAngles = new Vector3 (0, 0, rotCtrl);
				if (rotCtrl < -180) {
					stickInDeadPos = true;
					stick.eulerAngles = new Vector3 (0, 0, -180);
				}
			}
		}
	}

	public void ResumeGame(){
		exitMenu.SetActive (false);
		Time.timeScale = 1;
	}

	void LateUpdate(){
		if(gameOn){
			if(player.GetComponent<SpriteRenderer>().bounds.Intersects(_prevPlatform.GetComponent<SpriteRenderer>().bounds) || player.GetComponent<SpriteRenderer>().bounds.Intersects(_nextPlatform.GetComponent<SpriteRenderer>().bounds)){
				player.eulerAngles = Vector3.zero;

			
			}
		}
	}

	public void GenerateNextPlatform(){
		if (isSurvival == true) {
			Transform prevPlatform = platforms [platformCtrl];
			platformCtrl++;
			if (platformCtrl == platforms.Length) {
				platformCtrl = 0;
			}
			StartCoroutine (MoveInNextPlatform (platforms [platformCtrl], prevPlatform));
		}
	}

	IEnumerator MoveInNextPlatform(Transform nextPlatform, Transform previousPlatform){
		_nextPlatform = nextPlatform;
		_prevPlatform = previousPlatform;

		nextPlatform.gameObject.SetActive (true);
		nextPlatform.GetChild (1).gameObject.SetActive (true);
		nextPlatform.localScale = new Vector3 (Random.Range (minPlatformScale, maxPlatformScale), platforms [1].localScale.y, platforms [1].localScale.z);
		nextPlatform.position = previousPlatform.position + Vector3.right * 7;

		Vector3 nextPlatformFinalPos = new Vector3 (previousPlatform.localPosition.x + Random.Range (minXplatformDistance, maxXplatformDistance), nextPlatform.localPosition.y, nextPlatform.localPosition.z);

		collectableDiamond.localPosition = new Vector2 ((nextPlatformFinalPos.x + previousPlatform.position.x) * 0.5f, -1.75f);
		collectableDiamond.localRotation = Quaternion.identity;

		while (nextPlatform.localPosition.x > nextPlatformFinalPos.x) {
			nextPlatform.localPosition = Vector3.MoveTowards (nextPlatform.localPosition, nextPlatformFinalPos, 5 * Time.deltaTime);
			yield return null;
		}
	}

	public void AddOneDiamond(){
		diamonds++;
		diamondDisplay.text = diamonds.ToString ();
		effectsAsrc.PlayOneShot (diamondWon);
	}

	public void AddOneScore(){
		score++;
		scoreDisplay.text = score.ToString ();
	}

	public static void RepositionStick(){
		StickHeroPlayerScript.gotToTip = false;
		s_collectableDiamond.gameObject.SetActive (false);
		s_stick.position = (Vector2)s_player.position + Vector2.right * 0.25f;
		s_stick.localScale = new Vector3(s_stick.localScale.x, startStickSize, s_stick.localScale.z);
		s_stick.eulerAngles = Vector3.zero;
	}

	IEnumerator CheckIfAlive(){
		yield return new WaitForEndOfFrame ();
		if (isSurvival == false) {
			moveCam = false;
		} else {
			moveCam = true;
			effectsAsrc.PlayOneShot (stickFallen);
		}
	}

	public void GameOver(){
		effectsAsrc.PlayOneShot (gameOver);
		Invoke("Vibrate", 0.65f);
		StartCoroutine (SndandEff());
		Invoke ("GameOverDelayed", 1.5f);

	}
	int brojka = 30;
	IEnumerator SndandEff(){
		yield return new WaitForSeconds (0.7f);
		waterParticle.transform.position = player.position;
		effectsAsrc.PlayOneShot (dropIntheWater);
		yield return new WaitForSeconds (0.2f);
		var emission = waterParticle.emission;
		emission.enabled = true;
		waterParticle.Emit(brojka);
		yield return new WaitForSeconds (0.5f);
		emission.enabled = false;
	}

	void Vibrate(){
		CameraFollow.Instance.Vibrate ();
	}

	void GameOverDelayed(){
		playerRB.gravityScale = 0;
		playerRB.velocity = Vector2.zero;
		gameOn = false;
		startMenu.SetActive (false);
		gameMenu.SetActive (false);
		gameOverMenu.SetActive (true);
		exitMenu.SetActive (false);

		gameOverCoindDispay.text = score.ToString ();
		gameOverDiamondDispay.text = diamonds.ToString ();
		StartCoroutine (WindDelaySound ());
	}

	public void WatchVideo(){

	}

	public void GoHome(){
		MiniGameSceneScript.upaliMGames = 1;
		PlayerPrefs.SetInt("upaliMGames",1  );
		PlayerPrefs.Save ();
		Debug.Log (PlayerPrefs.GetInt("upaliMGames") + " GoHome");


		if (numberOfReplays > 1) {
			AdManager.ShowInterstitial ();
		}

		SceneManager.LoadScene("mainScene");	
		if(numberOfReplays>=1)
		{
			AdManager.FlurryStackedEvent ("MG_All_Starts", "StickHero");
			Debug.Log ("Reklama chicken hero na Home");
		}
		
	}

	public void ActivateBonusEffect(Vector3 _pos){
		StartCoroutine (_ActivateBonusEffect (_pos));
	}

	IEnumerator _ActivateBonusEffect(Vector3 pos){
		bonus.transform.position = pos;
		bonus.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		bonus.gameObject.SetActive (true);
		Vector3 targetS = new Vector3 (0.5f, 0.5f, 0.5f);
		Vector3 targetP = bonus.transform.position + new Vector3 (0, 1f, 0);
		while (bonus.transform.localScale.x < 0.5f) {
			bonus.transform.localScale = Vector3.MoveTowards(bonus.localScale, targetS, 0.5f * Time.deltaTime);
			bonus.transform.position = Vector3.MoveTowards (bonus.position, targetP, 1 * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForEndOfFrame ();
		bonus.gameObject.SetActive (false);
	}
}
