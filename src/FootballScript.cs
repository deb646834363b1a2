/*
 * Controls the football scene: panels, sound settings from PlayerPrefs, and static references
 * (s_canvas, s_ball, gameOn, useAI, p1Score, p2Score) read by the ball and paddle scripts. Awake
 * sets Instance, and Start publishes the statics and zeroes the scores. StartGame, called with the
 * AI flag, initialises both paddles, sets gameOn and kicks off the ball. Each goal from
 * FootballBallScript raises a score, then calls RefresPlayerScore, which ends the match when a
 * side reaches 3, and ResetPlayerPos. Replay reloads the scene; GoHome returns to mainScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FootballScript : MonoBehaviour
{
	public static FootballScript Instance;
	public AudioSource effectsAsrc;
	public AudioSource musicAsrc;
	public AudioClip clickSound;
	public AudioClip menuInSound;
	public AudioClip gameOverSound;
	public AudioClip gameWonSound;
	public AudioClip goalGoodSound;
	public AudioClip goalBadSound;
	public AudioClip collisionSound;
	public RectTransform canvasRect;
	public static RectTransform s_canvas;
	/// <summary>
	/// Set again by every StartGame; with AI on, Player2 becomes the computer paddle.
	/// </summary>
	public static bool useAI = false;
	public FootballPlayerScript playerOne;
	public FootballPlayerScript playerTwo;
	public Transform ball;
	public static Transform s_ball;

	/// <summary>
	/// Static, so it keeps its value through a scene reload until StartGame sets it or a match
	/// ends.
	/// </summary>
	public static bool gameOn = false;

	public static int p1Score;
	public static int p2Score;

	[Header("Panels")]
	public GameObject startPanel;
	public GameObject gamePanel;
	public GameObject exitMenu;

	public Text score;
	static Text s_score;

	/// <summary>
	/// Captured once in Start and restored after every trigger, apart from each paddle's own
	/// startPos.
	/// </summary>
	Vector3 p1StartPos;
	Vector3 p2StartPos;


	[Header("GameOver")]
	public GameObject gameOverMenu;
	public Text winLoseText;
	public Text playerWinsText;
	public Text gameOverCoindDispay;
	public Text gameOverDiamondDispay;

	/// <summary>
	/// Awake resets this to -1 on every load, including reloads from Replay, so it counts starts
	/// within one load only.
	/// </summary>
	int numberOfReplays = -1;

	public GameObject watchVideoButton;
	public GameObject watchVideoText;


	void Awake () 
	{
		// Landscape orientation is forced on devices only, not in the Editor.
		if(!Application.isEditor)
		{
			Screen.orientation  = ScreenOrientation.LandscapeLeft;
		}
		
		Instance = this;

		// A stored 0 means on, and a missing key reads as 0.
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

	public void PlayCollisionkSound()
	{
		effectsAsrc.PlayOneShot(collisionSound);
	}

	public void PlayGoalGoodSound()
	{
		effectsAsrc.PlayOneShot(goalGoodSound);
	}

	public void PlayGoalBadSound()
	{
		effectsAsrc.PlayOneShot(goalBadSound);
	}

	// Use this for initialization
	void Start ()
	{
		s_canvas = canvasRect;
		s_ball = ball;
		s_score = score;
		p1Score = 0;
		p2Score = 0;
		RefresPlayerScore();
		startPanel.SetActive(true);
		gamePanel.SetActive(false);
		gameOverMenu.SetActive(false);
		exitMenu.SetActive(false);
		p1StartPos = playerOne.transform.position;
		p2StartPos = playerTwo.transform.position;
	}

	void Update()
	{
		// Same Escape scheme as the other mini game: leave, pause with timeScale 0, resume, or
		// open the exit menu over game over.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(startPanel.activeSelf) 
			{
				GoHome();
			}
			else if(gamePanel.activeSelf && !exitMenu.activeSelf)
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
	}

	public void ResumeGame()
	{
		exitMenu.SetActive(false);
		Time.timeScale=1;
	}

	public void StartGame(bool _useAi)
	{
		useAI = _useAi;

		startPanel.SetActive(false);
		gamePanel.SetActive(true);
		gameOverMenu.SetActive(false);

		playerOne.StartGame();
		playerTwo.StartGame();
		// StartMovingBall checks gameOn, so gameOn must be set before the kickoff call below or
		// the ball would not move.
		gameOn = true;

		numberOfReplays++;
		

		// ShowInterstitial runs on the fourth start in one load, since the counter goes -1, 0, 1,
		// 2, 3.
		if(numberOfReplays >=3)
		{
			numberOfReplays = 0;
			AdManager.ShowInterstitial();
			AdManager.FlurryStackedEvent("MG_All_Starts","Football");
		}
		s_ball.GetComponent<FootballBallScript>().StartMovingBall();

		
	}

	public void RefresPlayerScore()
	{
		// With AI, p1 reaching 3 is a loss, and p2 reaching 3 is a win that shows 25 coins, 1
		// diamond and the video button. In two-player mode the winner is named by colour. Clearing
		// gameOn makes the ball's delayed StartMovingBall do nothing, so play stops.
		if(useAI)
		{
			if(p1Score==3)
			{
				effectsAsrc.PlayOneShot(gameOverSound);
				winLoseText.text = "You Lose";
				winLoseText.color = Color.red;
				gameOverMenu.SetActive(true);
				exitMenu.SetActive(false);

				// Game-over child 0 is shown in AI mode and child 1 in two-player mode.
				gameOverMenu.transform.GetChild(0).gameObject.SetActive(true);
				gameOverMenu.transform.GetChild(1).gameObject.SetActive(false);

				gameOverCoindDispay.text = "0";
				gameOverDiamondDispay.text = "0";
				gameOn = false;
				watchVideoButton.SetActive(false);
				watchVideoText.SetActive(false);
				StartCoroutine(WindDelaySound());
			}
			else if(p2Score==3)
			{
				effectsAsrc.PlayOneShot(gameWonSound);
				winLoseText.text = "You Win";
				winLoseText.color = Color.green;
				gameOverMenu.SetActive(true);
				exitMenu.SetActive(false);

				gameOverMenu.transform.GetChild(0).gameObject.SetActive(true);
				gameOverMenu.transform.GetChild(1).gameObject.SetActive(false);

				gameOverCoindDispay.text = "25";
				gameOverDiamondDispay.text = "1";
				watchVideoButton.SetActive(true);
				watchVideoText.SetActive(true);
				gameOn = false;
				StartCoroutine(WindDelaySound());
			}
		}
		else
		{
			if(p1Score==3)
			{
				playerWinsText.text = "Yellow Player Wins";
				effectsAsrc.PlayOneShot(gameWonSound);
				playerWinsText.color = Color.yellow;
				gameOverMenu.SetActive(true);
				exitMenu.SetActive(false);

				gameOverMenu.transform.GetChild(0).gameObject.SetActive(false);
				gameOverMenu.transform.GetChild(1).gameObject.SetActive(true);
				gameOn = false;
				watchVideoButton.SetActive(false);
				watchVideoText.SetActive(false);
				StartCoroutine(WindDelaySound());
			}
			else if(p2Score==3)
			{
				playerWinsText.text = "Blue Player Wins";
				effectsAsrc.PlayOneShot(gameWonSound);
				playerWinsText.color = Color.blue;
				gameOverMenu.SetActive(true);
				exitMenu.SetActive(false);

				gameOverMenu.transform.GetChild(0).gameObject.SetActive(false);
				gameOverMenu.transform.GetChild(1).gameObject.SetActive(true);
				gameOn = false;
				watchVideoButton.SetActive(false);
				watchVideoText.SetActive(false);
				StartCoroutine(WindDelaySound());
			}
		}

		// Runs on every call, e.g. "2 : 1", including the final score.
		s_score.text = p1Score +" : "+p2Score;
	}

	public void WatchVideo()
	{

	}

	void DelayAddForWatchVideo()
	{
		
	}

	public void Replay()
	{
		// LoadScene completes on a later frame, so the Android call below still runs.
		SceneManager.LoadScene("FootballScene");

		if(!Application.isEditor)
		{
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					currentActivity.Call("callFlurry_single", "MiniGameStarted: Football");
				}
			}
		}
	}

	/// <summary>
	/// Called after every trigger on the ball, together with the ball's own reset.
	/// </summary>
	public void ResetPlayerPos()
	{
		playerOne.transform.position = p1StartPos;
		playerTwo.transform.position = p2StartPos;
	}

	public void GoHome()
	{
		MiniGameSceneScript.upaliMGames = 1;

		PlayerPrefs.SetInt("upaliMGames",1);
		PlayerPrefs.Save();
		Debug.Log(PlayerPrefs.GetInt("upaliMGames")+"GoHome");
		// Same rule as the other mini game: true from the second start in this load, or after a
		// start that showed an interstitial.
		if(numberOfReplays >=1)
		{
			AdManager.ShowInterstitial();
			AdManager.FlurryStackedEvent("MG_All_Starts","Football");
		}
		SceneManager.LoadScene("mainScene");
	}
}
