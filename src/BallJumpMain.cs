/*
 * Runs a tap-to-bounce climbing mini game. Awake pins three wall pairs to the screen edges, picks
 * the obstacle scale from the aspect ratio, applies the PlayerPrefs audio settings and shows the
 * start menu. StartGame resets walls, obstacle, ball, view and score; it runs on a button press,
 * or from Start when the static replay flag survived a scene reload. During play, every third tap
 * raises the scroll target, moves the lowest wall pair above the others, and replaces a passed
 * obstacle with a random new one while raising score and BallJumpPlayer.sideForceMultiplier.
 * BallJumpPlayer reports hits back through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class BallJumpMain : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake. BallJumpPlayer uses it to read exitMenu and to call GameOver and
    /// PlayWallHitSound.
    /// </summary>
    public static BallJumpMain Instance;

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;

    public AudioClip clickSound;
    public AudioClip tapSound;
    public AudioClip wallHitSound;
    public AudioClip menuInSound;
    public AudioClip gameOverSound;

    public Text scoreDisplay;

    public Transform player;

    public GameObject startMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;
    public Transform[] leftWalls;
    public Transform[] rightWalls;

    /// <summary>
    /// Static so BallJumpPlayer can read it. Set by StartGame; cleared in Awake and by the ball's
    /// obstacle collision.
    /// </summary>
    public static bool gameOn;

    float leftX;
    float rightX;

    /// <summary>
    /// Indices into the three wall pairs. nextWallIndex is the lowest pair, the next one to move
    /// up; previousWallIndex is the highest pair, and its y plus 20 gives the new position.
    /// </summary>
    int nextWallIndex;
    int previousWallIndex;

    /// <summary>
    /// Rounded player height that triggers the next wall move. It starts at 30 and grows by 20 with
    /// each move.
    /// </summary>
    int flagPosY;

    Vector2 leftForce;
    Vector2 rightForce;

    public Transform firstObstacle;
    Transform currentObstacle;

    public GameObject[] obstacles;

    Vector2 playerStartPos;
    Vector3 camStartPos;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverCoindDispay;
    public Text gameOverDiamondDispay;

    /// <summary>
    /// Static so it survives the scene reload in Replay, letting Start skip the start menu.
    /// </summary>
    public static bool replay;

    static Vector3 obstacleScale;


    int score;

    int diamonds;

    
    bool moveCam;
    float targetY;

    /// <summary>
    /// Tap counter: the scroll, wall and obstacle checks run only on every third tap.
    /// </summary>
    int clickCtrl;

    GameObject goToDestroy;

	public GameObject watchVideoButton;
	public GameObject watchVideoText;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Time.timeScale = 1;
        Instance = this;
        // World x of the left and right screen edges at mid-height. All walls keep these x values.
        leftX = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x;
        rightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x;
        // Three pairs are stacked 20 units apart at y 0, 20 and 40. Pair 0 is the lowest and is
        // moved first; pair 2 starts on top.
        leftWalls[0].position = new Vector2(leftX, 0);
        rightWalls[0].position = new Vector2(rightX, 0);
        leftWalls[1].position = new Vector2(leftX, 20);
        rightWalls[1].position = new Vector2(rightX, 20);
        leftWalls[2].position = new Vector2(leftX, 40);
        rightWalls[2].position = new Vector2(rightX, 40);
        nextWallIndex = 0;
        previousWallIndex = 2;

        // An aspect strictly between 0.73 and 0.77 (for example 768/1024 = 0.75) keeps obstacles
        // at full size; any other aspect scales them to 0.75.
        if (Camera.main.aspect > 0.73f && Camera.main.aspect < 0.77f)
        {
            obstacleScale = new Vector3(1, 1, 1);
        }
        else
        {
            obstacleScale = new Vector3(0.75f, 0.75f, 0.75f);
        }

        // A stored 0 means on, and GetInt also returns 0 for a missing key, so music and effects
        // default to on.
        if (PlayerPrefs.GetInt("musicOn") == 0)
        {
            musicAsrc.Play();
        }
        else
        {
            musicAsrc.Stop();
        }
        if (PlayerPrefs.GetInt("effectsOn") == 0)
        {
            StartCoroutine(WindDelaySound());
            effectsAsrc.mute = false;
        }
        else
        {
            effectsAsrc.mute = true;
        }

        playerStartPos = player.position;

        startMenu.SetActive(true);
        gameOn = false;
        // This object's own position is saved here and restored by StartGame. Update scrolls it
        // upward at z -10.
        camStartPos = transform.position;
    }

    void Start()
    {
        if (replay)
        {
            StartGame();
        }
    }

    public void StartGame()
    {
        gameOn = true;
        player.GetComponent<BallJumpPlayer>().StartGame();
        startMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        // Same layout as Awake. The indices must be reset together with the positions, or the next
        // move would use the wrong pair as its base.
        leftWalls[0].position = new Vector2(leftX, 0);
        rightWalls[0].position = new Vector2(rightX, 0);
        leftWalls[1].position = new Vector2(leftX, 20);
        rightWalls[1].position = new Vector2(rightX, 20);
        leftWalls[2].position = new Vector2(leftX, 40);
        rightWalls[2].position = new Vector2(rightX, 40);
        nextWallIndex = 0;
        previousWallIndex = 2;

        // The first wall move happens once the rounded player y exceeds 30.
        flagPosY = 30;

        currentObstacle = firstObstacle;

        player.position = playerStartPos;

        score = 0;
        scoreDisplay.text = "0";

        diamonds = 0;

        transform.position = camStartPos;
        targetY = 0;
    }
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape leaves from the start menu, pauses with timeScale 0 during play, and resumes
            // from the exit menu. The gameMenu branch tests exitMenu so that a second Escape
            // reaches the resume branch.
            if (startMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
            {
                Time.timeScale = 0;
                exitMenu.SetActive(true);
            }
            else if (exitMenu.activeSelf)
            {
                ResumeGame();
            }
            else if (gameOverMenu.activeSelf)
            {
                // From game over, the exit menu opens without changing timeScale.
                exitMenu.SetActive(true);
            }
            // The click sound plays on every Escape press, whichever branch ran.
            effectsAsrc.PlayOneShot(clickSound);

        }


        if (gameOn)
        {
			if (Input.GetMouseButtonDown(0) && !exitMenu.activeSelf)
			{
				clickCtrl += 1;
				effectsAsrc.PlayOneShot(tapSound);
				
				
				// Taps one and two only play the tap sound. The third resets the counter and runs
				// the checks below.
				if (clickCtrl == 3)
				{
					clickCtrl = 0;
					// The view only ever moves up: targetY rises to player y + 3 only when the
					// player is above the current target. For example, a player at 6.2 with target
					// 3 gives a target of 9.2.
					if(player.position.y > targetY)
					{
						targetY = player.position.y + 3;
						moveCam = true;
						
						
						// Example: with next 0 and previous 2 at y 40, pair 0 moves to y 60,
						// flagPosY becomes 50, next becomes 1 and previous becomes 0.
						if(Mathf.RoundToInt(player.position.y) > flagPosY)
						{
							leftWalls[nextWallIndex].transform.position = new Vector2(leftWalls[nextWallIndex].transform.position.x, leftWalls[previousWallIndex].transform.position.y + 20);
							rightWalls[nextWallIndex].transform.position = new Vector2(rightWalls[nextWallIndex].transform.position.x, rightWalls[previousWallIndex].transform.position.y + 20);
							flagPosY += 20;
							nextWallIndex += 1;
							if(nextWallIndex > 2)
							{
								nextWallIndex = 0;
							}
							// previousWallIndex always ends as the pair just moved, which is the
							// one before nextWallIndex in the 0, 1, 2 cycle.
							if(nextWallIndex == 0)
							{
								previousWallIndex = 2;
							}
							else if(nextWallIndex == 1)
							{
								previousWallIndex = 0;
							}
							else if(nextWallIndex == 2)
							{
								previousWallIndex = 1;
							}
						}
						
						
						if (currentObstacle != null)
						{
							// The obstacle counts as passed once player y exceeds its y + 5,
							// rounded. An obstacle at y 10 is passed above 15.
							if (player.transform.position.y > Mathf.RoundToInt(currentObstacle.position.y + 5))
							{
								// The new obstacle goes 10 units above this object's y, read
								// before anything else changes.
								float y = transform.position.y + 10;
								
								// The old obstacle is kept here and destroyed one second later by
								// DestroyObstacleDelayed.
								goToDestroy = currentObstacle.gameObject;
								// Each passed obstacle adds 0.25 to the side impulse multiplier,
								// which BallJumpPlayer resets to 5 in its Awake. Sideways pushes
								// therefore grow with score.
								BallJumpPlayer.sideForceMultiplier += 0.25f;
								score += 1;
								scoreDisplay.text = score.ToString();
                        
								Invoke("DestroyObstacleDelayed", 1);
                        
								// The integer Random.Range excludes its upper bound, so any prefab
								// index from 0 to Length - 1 can be picked.
								GameObject temp = Instantiate(obstacles[Random.Range(0, obstacles.Length)]);
								currentObstacle = temp.transform;
								currentObstacle.position = new Vector2(0, y);
								currentObstacle.localScale = obstacleScale;
							}
						} 
						
					}
				}
			}

            if (moveCam)
            {
                // Moves 5 units per second toward targetY at x 0. MoveTowards lands exactly on the
                // target, so the equality test below ends the move.
                transform.position = new Vector3(0, Mathf.MoveTowards(transform.position.y, targetY, 5 * Time.deltaTime), -10);
                if (transform.position.y == targetY)
                {
                    moveCam = false;
                }
            }
        }
	}

    public void PlayWallHitSound()
    {
        effectsAsrc.PlayOneShot(wallHitSound);
    }

    void DestroyObstacleDelayed()
    {
        Destroy(goToDestroy);
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        Time.timeScale = 1;
    }

    public void GoHome()
    {
        // The flag is written both to MiniGameSceneScript's static field and to PlayerPrefs before
        // the interstitial, the event log and the load of mainScene.
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();
        AdManager.ShowInterstitial();
        AdManager.FlurryStackedEvent("MG_All_Starts", "BallJump");
        replay = false;
        SceneManager.LoadScene("mainScene");
    }

    public void Replay()
    {
        replay = true;
        // Reloads the scene by build index 15; replay makes its Start call StartGame. LoadScene
        // does not end this method, so the log call below still runs.
        SceneManager.LoadScene(15);
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("callFlurry_single", "MiniGameStarted: BallJump");
				}
			}
		}

    }

    public void PlayClickSound()
    {
        effectsAsrc.PlayOneShot(clickSound);
    }

    public void GameOver()
    {
        replay = false;
        startMenu.SetActive(false);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(true);
        exitMenu.SetActive(false);

		// display score and diamonds
		gameOverCoindDispay.text = score.ToString();

		// diamonds is the score times 0.1, rounded down. A score of 27 gives 2.
		diamonds = Mathf.FloorToInt(score * 0.1f);
		gameOverDiamondDispay.text = diamonds.ToString();
        effectsAsrc.PlayOneShot(gameOverSound);


        // Plays the menu sound 0.2 s after the game-over sound.
        StartCoroutine(WindDelaySound());
    }


    public void WatchVideo()
    {

    }

	void DelayAddForWatchVideo ()
	{

	}

    /// <summary>
    /// WaitForSeconds uses scaled time, so the sound waits while timeScale is 0. Awake sets
    /// timeScale to 1 before starting it.
    /// </summary>
    IEnumerator WindDelaySound()
    {
        yield return new WaitForSeconds(0.2f);
        effectsAsrc.PlayOneShot(menuInSound);
    }
}
