/*
 * Runs the Pong mini-game on the paddle object. Start lays out the walls, paddle and ball spawner
 * from the screen edges, Update moves the paddle by finger drag, and collisions score hits and
 * feed SpawnBall. Lives and the active-ball count are static, so PongDeathScript changes them when
 * a ball falls out and then calls back into SpawnBall or GameOver. GameOver runs twice: the first
 * pass plays a sound and starts a coroutine that marks the second chance as used and calls it
 * again a frame later, which shows the results menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PongMiniGameScript : MonoBehaviour
{

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;
    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip gameOverSound;
    public AudioClip collisionSound;
    public AudioClip lifeLostSound;

    public Transform leftWall;
    public Transform rightWall;
    public Transform topWall;

    public Rigidbody2D playerRB;
    public Transform ballSpawner;
    private float maxY;
    /// <summary>
    /// Set in Start two units inside each side wall; both paddle movement and the spawn x of balls
    /// use this range.
    /// </summary>
    public static float playerLeftClampX;
    public static float playerRightClampX;

    public Transform[] balls;
    private Vector3 defaultPlayerPos;
    public Sprite[] ballSprites;

    public static bool gameOn;
    public GameObject startMenu, gameMenu, exitMenu;
    public Text score, lifes;
   
    [Header("SecondChance")]
    public GameObject secondChanceMenu;
    public Image secondChanceFill;
    private bool usedSecondChance;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverDiamondDispay;
    public Text gameOverCoindDispay;

    int numberOfReplays;
    bool moved;
    Vector3 startPos;
    bool rotiraj;

    int numberOfHits;
    int numberOfBalls;
    int totalScore;

    /// <summary>
    /// Raised by SpawnBall and lowered by PongDeathScript; the hit count is divided by it in
    /// OnCollisionEnter2D.
    /// </summary>
    public static int numberOfActiveBalls;
    public static int numberOfLifes;
    Sprite nekaBoja;
    int ballIdex;
    bool clickedContinue;


    /// <summary>
    /// Last pointer position during a drag, null until the first held frame; only index 0 is read,
    /// and index 1 is only cleared.
    /// </summary>
    Vector2?[] oldTouchPositionsM = {
        null,
        null
    };

    void Awake()
    {
        if(!UnityEngine.Application.isEditor)
            Screen.orientation = ScreenOrientation.Portrait;
    }

    IEnumerator Start()
    {
        // Layout runs after a 0.1 s delay, so walls, paddle and menus are placed then rather than
        // on the first frame.
        yield return new WaitForSeconds(0.1f);
        playerRB = GetComponent<Rigidbody2D>();
        gameOn = false;
        defaultPlayerPos = transform.position;

        // Side walls sit on the screen's left and right edges at mid-height; z is forced to 0
        // because ScreenToWorldPoint returns the camera's z for a screen z of 0.
        leftWall.position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0));
        leftWall.position = new Vector3(leftWall.position.x, leftWall.position.y, 0);

        rightWall.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0));
        rightWall.position = new Vector3(rightWall.position.x, rightWall.position.y, 0);

        topWall.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
        topWall.position = new Vector3(0, topWall.position.y, 0);

        // The paddle goes at a fifth of the screen height, and that y becomes maxY, which Update
        // keeps fixed.
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 5f, 0));
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        // Balls start one unit below the top edge.
        ballSpawner.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
        ballSpawner.position = new Vector3(ballSpawner.position.x, ballSpawner.position.y - 1, 0);

        maxY = transform.position.y;
        playerLeftClampX = leftWall.position.x + 2;
        playerRightClampX = rightWall.position.x - 2;

        startMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        gameMenu.SetActive(false);
        exitMenu.SetActive(false);
        // A stored 0 means enabled; a missing key also reads as 0, so music and effects default to
        // on.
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

        // Starts at -1, so StartGame counts 0, 1, 2 and shows the first interstitial on the fourth
        // start, then on every third start.
        numberOfReplays = -1;
    }

    IEnumerator WindDelaySound()
    {
        yield return new WaitForSeconds(0.4f);
        effectsAsrc.PlayOneShot(menuInSound);
        // After the delay it also puts CameraFollow.Instance back at (0, 0, -10).
        CameraFollow.Instance.transform.position = new Vector3(0f, 0f, -10f);
    }

    public void PlayClickSound()
    {
        effectsAsrc.PlayOneShot(clickSound);
    }
    public void PlayLifeLostSound()
    {
        effectsAsrc.PlayOneShot(lifeLostSound);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Back acts by state: on the start menu it leaves the scene, in-game it opens the exit
            // menu with time stopped, on the exit menu it resumes, and on game over it opens the
            // exit menu without pausing.
            if (startMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
            {
                Time.timeScale = 0f;
                exitMenu.SetActive(true);
            }
            else if (exitMenu.activeSelf)
            {
                ResumeGame();
            }
            else if (gameOverMenu.activeSelf)
            {
                exitMenu.SetActive(true);
            }
            PlayClickSound();
        }

        if (gameOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                oldTouchPositionsM[0] = null;
            }
            else if (Input.GetMouseButton(0))
            {
                if (oldTouchPositionsM[0] == null)
                {
                    oldTouchPositionsM[0] = Input.mousePosition;
                    oldTouchPositionsM[1] = null;
                }
                // The pixel drag since the last frame is turned into world units, since
                // orthographicSize / pixelHeight is half a world unit per pixel and × 2 gives one.
                // Example: size 5 and height 1000 px make a 100 px drag move 100 × 5 / 1000 × 2 =
                // 1 unit. Subtracting old minus new moves the paddle with the finger.
                transform.position -= transform.TransformDirection((Vector3)((oldTouchPositionsM[0] - (Vector2)Input.mousePosition) * Camera.main.orthographicSize / Camera.main.pixelHeight) * 2f);
                // Clamps x to the wall limits and pins y to maxY, so the paddle only moves
                // sideways.
                transform.position = new Vector2(Mathf.Clamp(transform.position.x, playerLeftClampX, playerRightClampX), maxY);
                // Hands the same position to the rigidbody through MovePosition.
                playerRB.MovePosition(transform.position);
                oldTouchPositionsM[0] = Input.mousePosition;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                oldTouchPositionsM[0] = null;
            }
            
        }
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ball")
        {
            numberOfHits++;
            totalScore++;
            score.text = totalScore.ToString();
            transform.GetComponentInChildren<Animator>().Play("pongAnim");
            effectsAsrc.PlayOneShot(collisionSound);
            // This is integer division: with 2 active balls, 16 hits are needed before the counter
            // resets, and a new ball is added only while at most 2 are in play.
            if (numberOfHits / numberOfActiveBalls >= 8)
            {
                numberOfHits = 0;
                numberOfBalls++;
                if (numberOfActiveBalls <= 2)
                {
                    SpawnBall();
                }
            }
        }
    }

    /// <summary>
    /// Balls come from a fixed pool used round-robin, skipping balls still in play; if more are
    /// requested than the pool holds, an active ball is reused and moved.
    /// </summary>
    public void SpawnBall()
    {
        // Nothing spawns while the game is not running, such as after GameOver has cleared gameOn.
        if (gameOn)
        {
            for (int i = 0; i < balls.Length && balls[ballIdex].gameObject.activeSelf; i++)
            {
                ballIdex = (ballIdex + 1) % balls.Length;
            }
            balls[ballIdex].gameObject.SetActive(true);
            // x is random between the paddle clamps, and y is the spawner's height.
            balls[ballIdex].position = new Vector2(Random.Range(playerLeftClampX, playerRightClampX), ballSpawner.position.y);
            // The velocity left from earlier use is cleared, so every serve gets the same impulse.
            balls[ballIdex].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // Downward impulse of 5, with a random sideways part of up to 1.5 either way.
            balls[ballIdex].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1.5f, 1.5f), -5f), ForceMode2D.Impulse);
            balls[ballIdex].GetComponent<SpriteRenderer>().sprite = ballSprites[Random.Range(0, ballSprites.Length)];
            numberOfBalls++;
            // Moves past the ball just served, so the next search starts at the following slot;
            // the index wraps to 0 at the end.
            ballIdex++;
            numberOfActiveBalls++;
            if (ballIdex == balls.Length)
            {
                ballIdex = 0;
            }
        }
    }

    public void DeactivateAllBalls()
    {
        gameOn = false;
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].gameObject.SetActive(false);
        }
        // The paddle returns to the position recorded in Start.
        transform.position = defaultPlayerPos;
    }

    public void StartGame()
    {
        gameOn = true;
        numberOfLifes = 3;
        numberOfHits = 0;
        numberOfBalls = 0;
        totalScore = 0;
        numberOfActiveBalls = 0;
        startMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        gameMenu.SetActive(true);
        exitMenu.SetActive(false);
        secondChanceMenu.SetActive(false);
        lifes.text = "3";
        score.text = "0";
        // Counts toward an interstitial on the fourth start and on every third start after it.
        numberOfReplays++;
        if(numberOfReplays >= 3)
        {
            numberOfReplays = 0;
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts", "Pong");
        }
        SpawnBall();

        // Runs outside the editor only. It fetches the current Android activity through
        // UnityPlayer and calls a Java method on it with the event text, and the using blocks
        // release both JNI references.
        if (!UnityEngine.Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", "MiniGameStarted: Pong");
                }
            }
        }
    }

    public void GoHome()
    {
        // Sets the flag and the preference to 1, so the menu shows the mini-games panel again on
        // return.
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();
        // An interstitial shows when the counter is 1 or more, which means at least two starts
        // since the last reset.
        if (numberOfReplays >= 1)
        {
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts", "Pong");
        }
        SceneManager.LoadScene("mainScene");
    }

    /// <summary>
    /// Both passes clear the balls; only the second, with usedSecondChance true, shows the scores.
    /// </summary>
    public void GameOver()
    {
        DeactivateAllBalls();
        gameOn = false;
        if (!usedSecondChance)
        {
            effectsAsrc.PlayOneShot(gameOverSound);
            StartCoroutine(ActivateSecondChance());
        }
        else
        {
            gameOverMenu.SetActive(true);
            exitMenu.SetActive(false);
            gameOverCoindDispay.text = totalScore.ToString();
            // Diamonds are a tenth of the score rounded down, so a score of 37 gives 3.
            int _diamonds = Mathf.FloorToInt(totalScore * 0.1f);
            gameOverDiamondDispay.text = _diamonds.ToString();
            secondChanceMenu.SetActive(false);
            StartCoroutine(WindDelaySound());
            CameraFollow.Instance.ShakeCamera(0.17f, 0.35f);
            CameraFollow.Instance.Vibrate();
        }
    }

    /// <summary>
    /// Waits one frame before the second GameOver pass.
    /// </summary>
    private IEnumerator ActivateSecondChance()
    {
        yield return null;
        usedSecondChance = true;
        GameOver();
    }

    /// <summary>
    /// Hides the menu and ends the game-over sequence one second later through FinishWatching.
    /// </summary>
    public void Continue()
    {
        secondChanceMenu.SetActive(false);
        Invoke("FinishWatching", 1f);
    }

    private void FinishWatching()
    {
        usedSecondChance = true;
        GameOver();
    }
}
