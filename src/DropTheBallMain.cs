/*
 * Runs the drop-the-ball mini game as a singleton: menus, sound settings read from PlayerPrefs,
 * aiming and launching one ball, and a pool of UpMovingBalls that climb one step per turn.
 * StartGame fills every start column and waits one second before enabling input. Update aims while
 * the pointer is held and fires on release. BottomCollider then calls ResetBallPosition followed
 * by GenerateBalls, which adds new pool entries and raises all active ones. UpMovingBalls reports
 * back through AddScrore, AddOneGem and GameOver, while the static score, diamonds, gameOn and
 * s_gameOverX are shared with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DropTheBallMain : MonoBehaviour 
{
	public static DropTheBallMain Instance;

	public AudioSource effectsAsrc;
	public AudioSource musicAsrc;
	public AudioClip clickSound;
	public AudioClip menuInSound;
	public AudioClip gameOverSound;
	public AudioClip collisionSound;
	public AudioClip explosionSnd;
	public AudioClip pointWon;
	public AudioClip diamondWon;
	public Sprite ballSprite;
	public Sprite gemSprite;

	public GameObject mainMenu;
	public GameObject gameMenu;
	public GameObject exitMenu;

	/// <summary>
	/// Becomes true one second after StartGame through EnableControls, and false in GameOver;
	/// aiming and launching in Update require it.
	/// </summary>
	public static bool gameOn;

	public Transform[] startPositions;
	/// <summary>
	/// Holds the start-position indices already taken during one GenerateBalls call, so no two new
	/// balls share a column.
	/// </summary>
	private List<int> usedPositions;

	public UpMovingBalls[] balls;
	private RectTransform ballT;
	public Rigidbody2D ball;
	private Vector3 ballStartPos;

	public RectTransform drag;

	public ParticleSystem collisionEffect;
	public ParticleSystem explosionEff;

	public GameObject trailGO;


	//UI STUFF
	public static int score = 0;
	public Text scoreDisplay;

	public static int diamonds = 0;
	public Text diamondDisplay;

	public Transform arrow;

	public RectTransform gameOverX;
	/// <summary>
	/// Static copy of gameOverX, so UpMovingBalls can reparent and show the marker without a
	/// reference to this instance.
	/// </summary>
	public static RectTransform s_gameOverX;

	public Transform ballParent;

	[Header("GameOver")]
	public GameObject gameOverMenu;
	public Text gameOverCoindDispay;
	public Text gameOverDiamondDispay;

	/// <summary>
	/// Starts at -1, so the first StartGame makes it 0; the fourth start reaches 3, calls
	/// ShowInterstitial and resets to 0.
	/// </summary>
	int numberOfReplays = -1;

	public RectTransform canvas;

	bool played=false;

	/// <summary>
	/// Next index into the balls pool; GenerateBalls wraps it to 0 after the last entry.
	/// </summary>
	int ballsCtrl;

	bool generateDiamond = false;
	bool generatedDiamond = false;


	public GameObject watchVideoButton;
	public GameObject watchVideoText;

	void Awake () 
	{
		Screen.orientation  = ScreenOrientation.Portrait;

		s_gameOverX = gameOverX;

		usedPositions = new List<int>();

		Instance = this;

		mainMenu.SetActive(true);
		gameMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		exitMenu.SetActive(false);
		gameOn = false;


		for(int i=0;i<balls.Length;i++)
		{
			balls[i].gameObject.SetActive(false);
		}


		ballT = ball.GetComponent<RectTransform>();
		// The launch ball's first anchored position; ResetBallPosition restores it after every
		// shot.
		ballStartPos = ballT.anchoredPosition;

		// With zero gravity the ball stays where it is until its first hit on an UpMovingBalls,
		// which sets gravityScale to 1.
		ball.gravityScale = 0;

		score = 0;

		diamonds = 0;
		diamondDisplay.text = "0";

		scoreDisplay.text = score.ToString();

		s_gameOverX.gameObject.SetActive(false);

		// A stored 0 means on, and GetInt returns 0 for a missing key, so music and effects are on
		// by default.
		if(PlayerPrefs.GetInt("musicOn")==0)
		{
			musicAsrc.Play();
		}
		else
		{
			musicAsrc.Stop();
		}

		if(PlayerPrefs.GetInt("effectsOn")==0)
		{
			StartCoroutine(WindDelaySound());
			effectsAsrc.mute=false;
		}
		else
		{
			effectsAsrc.mute=true;
		}
  
		numberOfReplays = -1;
	}


	IEnumerator WindDelaySound()
	{
		yield return new WaitForSeconds(0.2f);
		effectsAsrc.PlayOneShot(menuInSound);
	}

	public void PlayClickSound()
	{
		effectsAsrc.PlayOneShot(clickSound);
	}

	public void PlayCollisonSound()
	{
		effectsAsrc.PlayOneShot(collisionSound);
	}

	public void PlayExplSound()
	{
		effectsAsrc.PlayOneShot(explosionSnd);
	}


	public void StartGame()
	{
		mainMenu.SetActive(false);
		gameMenu.SetActive(true);
		gameOverMenu.SetActive(false);
		exitMenu.SetActive(false);

		score = 0;
		ballsCtrl = 0;

		diamonds = 0;
		diamondDisplay.text = "0";

		scoreDisplay.text = "0";

		ResetBallPosition();
		DeactiateBalls();


		int lastUsed = 0;

		// Uses the same index for balls and startPositions, so balls needs at least as many
		// entries as startPositions; ballsCtrl ends equal to startPositions.Length.
		for(int i=0;i<startPositions.Length;i++)
		{
			balls[i].Init(startPositions[i].position.x);

			// Init reactivates the ball at y -3, and the one to three MoveBallUp steps leave it at
			// -1.95, -0.9 or 0.15.
			int numberOfBalls = Random.Range(1,4); 
			for(int j=0;j<numberOfBalls;j++)
			{
				balls[i].MoveBallUp();
			}

			lastUsed=ballsCtrl;
			ballsCtrl++;
		}


		// There is a 10% chance that the last column's ball gets the gem sprite; UnistKuglu checks
		// that sprite to award a gem instead of a point.
		if(Random.Range(0,100)<10)
		{
			balls[lastUsed].GetComponent<Image>().sprite = gemSprite;
		}


		numberOfReplays++;

		if(numberOfReplays >=3)
		{
			numberOfReplays = 0;
			AdManager.ShowInterstitial();
			AdManager.FlurryStackedEvent("MG_All_Starts","DropTheBall");
		}

		// Input stays ignored for one second after starting, until EnableControls sets gameOn.
		Invoke("EnableControls",1);


		if(!Application.isEditor)
		{
			// Outside the Editor, this calls a Java method on the current Android activity,
			// passing the game name.
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					currentActivity.Call("callFlurry_single", "MiniGameStarted: DropTheBall");
				}
			}
		}
	}

	void EnableControls()
	{
		gameOn = true;
	}


	public void Update()
	{
		// Escape leaves from the main menu, pauses with timeScale 0 during play, resumes from the
		// exit menu, and opens the exit menu over game over without pausing; the click sound plays
		// in every case.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(mainMenu.activeSelf) 
			{
				GoHome();
			}
			else if(gameMenu.gameObject.activeSelf && !exitMenu.activeSelf)
			{
				Time.timeScale=0;
				exitMenu.SetActive(true);
			}
			else if(exitMenu.activeSelf) 
			{
				ResumeGame();
			}
			else if(gameOverMenu.activeSelf) 
			{
				exitMenu.SetActive(true);
			}

			PlayClickSound();
		}



		// played blocks a second launch until ResetBallPosition clears it. No aim or launch while
		// the exit menu pauses the game.
		if(gameOn && !played && !exitMenu.activeSelf)
		{
			if(Input.GetMouseButton (0))
			{
				
				Vector2 pos;
				// Converting the pointer into canvas-local space and back to world space puts the
				// drag handle under the pointer.
				RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, Input.mousePosition,Camera.main, out pos);

				drag.position = canvas.transform.TransformPoint(pos);


				// The arrow is aimed along the line from the pointer to the arrow; with the
				// pointer straight below, the angle is 90, so the rotation is 0.
				Vector3 targetPoint = Camera.main.WorldToScreenPoint (arrow.position);
				Vector3 direction = targetPoint- Input.mousePosition ;
				float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
				arrow.rotation = Quaternion.AngleAxis (angle-90, Vector3.forward);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				arrow.gameObject.SetActive(false);
				// The impulse runs from the ball toward the drag handle's last position and has a
				// magnitude of 10, whatever the drag length.
				ball.AddForce(((drag.position-ball.transform.position).normalized)*10,ForceMode2D.Impulse);
				Debug.Log("Ovde pusta lopticu");
				trailGO.SetActive(true);
				played = true;
			}
		}
	}

	public void ResumeGame()
	{
		exitMenu.SetActive(false);
		Time.timeScale=1;
	}

	public void GenerateBalls()
	{
		// Picks one to three distinct columns. The retry loop can only finish if startPositions
		// has at least as many entries as balls requested.
		usedPositions.Clear();

		int lastUsed = 0;

		int numberOfBalls = Random.Range(1,4); 
		for(int i=0;i<numberOfBalls;i++)
		{
			int randPos = Random.Range(0, startPositions.Length);

			while(usedPositions.Contains(randPos))
			{
				randPos = Random.Range(0, startPositions.Length);
			}
			usedPositions.Add(randPos);


			// Init overwrites whatever pool entry ballsCtrl points at, and resetting the sprite
			// clears any gem left from earlier use.
			balls[ballsCtrl].Init(startPositions[randPos].position.x);
			balls[ballsCtrl].GetComponent<Image>().sprite = ballSprite;

			lastUsed = ballsCtrl;
			ballsCtrl++;

			if(ballsCtrl == balls.Length)
			{
				ballsCtrl = 0;
			}
		}

		// There is a 5% chance that the last newly placed ball becomes a gem.
		if(Random.Range(0,100)<5)
		{
			balls[lastUsed].GetComponent<Image>().sprite = gemSprite;
		}

		// Every pool entry steps up, including the ones just placed (from -3 to -1.95); MoveBallUp
		// ignores inactive entries, and any ball passing y 5 triggers GameOver.
		for(int i=0;i<balls.Length;i++)
		{
			balls[i].MoveBallUp();
		}

	}

	public void AddScrore()
	{
		score++;
		scoreDisplay.text = score.ToString();

		effectsAsrc.PlayOneShot(pointWon);
	}

	/// <summary>
	/// Returns the ball to its start with no motion or gravity and clears played, so Update accepts
	/// the next launch.
	/// </summary>
	public void ResetBallPosition()
	{
		trailGO.SetActive(false);

		arrow.gameObject.SetActive(true);
		arrow.eulerAngles = Vector3.zero;
		ballT.anchoredPosition = ballStartPos;
		ball.gravityScale = 0;
		ball.velocity = Vector2.zero;
		ball.angularVelocity = 0;
		ballT.eulerAngles = Vector3.zero;
		played = false;
	}


	/// <summary>
	/// Input stops at once, but the game-over menu appears two seconds later in DelayGameOver.
	/// </summary>
	public void GameOver()
	{
		CameraFollow.Instance.Vibrate();

		gameOn = false;
		effectsAsrc.PlayOneShot(gameOverSound);
		Invoke("DelayGameOver",2);
	}

	void DelayGameOver()
	{
		DeactiateBalls();
		gameMenu.SetActive(false);
		mainMenu.SetActive(false);
		exitMenu.SetActive(false);
		gameOverMenu.SetActive(true);

		gameOverCoindDispay.text = score.ToString();
		gameOverDiamondDispay.text = diamonds.ToString();

		StartCoroutine(WindDelaySound());
	}

	public void WatchVideo()
	{
		// Cancelling first means repeated taps produce one DelayAddForWatchVideo call, 0.5 s after
		// the last tap.
		CancelInvoke("DelayAddForWatchVideo");
		Invoke("DelayAddForWatchVideo",0.5f);
	}

	void DelayAddForWatchVideo()
	{

	}

	public void DeactiateBalls()
	{
		// MoveBallUp parents the marker under the ball that overflowed, so it goes back under
		// gameMenu before the balls are hidden.
		s_gameOverX.SetParent(gameMenu.transform);
		s_gameOverX.gameObject.SetActive(false);

		for(int i=0;i<balls.Length;i++)
		{
			// An overflowing ball is moved under gameMenu by MoveBallUp; this returns every ball
			// to ballParent.
			balls[i].transform.SetParent(ballParent);
			balls[i].DeactivateBall();
		}
	}

	public void AddOneGem()
	{
		diamonds++;
		diamondDisplay.text = diamonds.ToString();

		effectsAsrc.PlayOneShot(diamondWon);
	}

	public void GoHome()
	{
		MiniGameSceneScript.upaliMGames = 1;

		PlayerPrefs.SetInt("upaliMGames",1);
		PlayerPrefs.Save();

		// True from the second start after load, or from any start after the one that called
		// ShowInterstitial.
		if(numberOfReplays >=1)
		{
			AdManager.ShowInterstitial();
			AdManager.FlurryStackedEvent("MG_All_Starts","DropTheBall");
		}

		SceneManager.LoadScene("mainScene");
	}
}
