/*
 * Runs a portrait ski mini-game from the main camera object. After a short delay it fits the side
 * walls to the screen edges, scatters 300 pine obstacles and 15 diamonds over a 500-unit slope,
 * applies the stored sound settings and shows the main menu. StartGame resets positions and
 * counters, gives the player a random sideways push, and turns on gravity and a once-per-second
 * score tick. Update reverses the push on each tap and keeps the camera at a fixed height above
 * the player. ChillySkiPlayer reports contacts back through GameOver, AddOneDiamond and the score
 * and sound methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class ChillySkiMain : MonoBehaviour
{
    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;
    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip gameOverSound;
    public AudioClip bonusPoint;
    public AudioClip diamondWon;
    public AudioClip collisionSound;
    public AudioSource skiiLoop;
    public AudioClip skiTurn;

    public Transform leftWall;
    public Transform rightWall;
    public GameObject mainMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;

    public Rigidbody2D playerRB;

    /// <summary>
    /// Vertical gap from the player to this object, measured once at setup. Update adds it to the
    /// player's y so the view follows the descent at a constant distance.
    /// </summary>
    private float yOffset;
    public Transform bg;
    public GameObject obstaclePrefab;
    public GameObject diamondPrefab;

    /// <summary>
    /// World x of the left and right screen edges, taken at mid-height. Inset by 0.7 on each side,
    /// they also bound where obstacles and diamonds are placed.
    /// </summary>
    private float leftX;
    private float rightX;
    /// <summary>
    /// True from setup until the first StartGame, which then keeps the freshly placed slope. Later
    /// starts see it false and reshuffle the slope.
    /// </summary>
    private bool inited;

    public Text scoreDisplay;
    public int score;
    public static int diamonds;
    public Text diamondDisplay;
    public static Text s_diamodDisplay;

    private Vector3 camStartPos;
    private Vector3 playerStartPos;

    public Sprite[] pineSprites;

    private SpriteRenderer playerRend;


    [Header("SecondChance")]
    public GameObject secondChanceMenu;
    public Image secondChanceFill;
    /// <summary>
    /// Set by ActivateSecondChance or FinishWatching, so the next GameOver call takes the final
    /// game-over branch. StartGame clears it.
    /// </summary>
    private bool usedSecondChance;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverDiamondDispay;
    public Text gameOverCoindDispay;

    /// <summary>
    /// Starts at -1 so the first StartGame brings it to 0. See the ad check in StartGame.
    /// </summary>
    private int numberOfReplays;

    /// <summary>
    /// Direction of the current sideways push, true after a push to the right. Each tap reverses
    /// it.
    /// </summary>
    bool addedRight;
    public static bool gameOn;

    private GameObject tmp;
    private Vector2 playerVelocityOnDeath;
    private bool clickedContinue;

    private void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        StartCoroutine(AwakeStart());
    }

    IEnumerator AwakeStart()
    {
        // The walls, player renderer and static diamond display below stay unset during this 0.1 s
        // wait. StartGame and the trigger handler use them afterwards.
        yield return new WaitForSeconds(0.1f);

        // ScreenToWorldPoint at x 0 and at Screen.width gives the world x of the visible edges.
        // Each wall keeps its y and moves to that x.
        leftX = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x;
        leftWall.position = new Vector3(leftX, leftWall.position.y, 0);
        rightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x;
        rightWall.position = new Vector3(rightX, rightWall.position.y, 0);

        playerRend = playerRB.GetComponent<SpriteRenderer>();

        gameOn = false;

        mainMenu.SetActive(true);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        secondChanceMenu.SetActive(false);
        exitMenu.SetActive(false);

        yOffset = transform.position.y - playerRB.transform.position.y;

        // Spawn range for x, 0.7 inside each wall, while y spans 0 to -500. The names Border and
        // Diamond set below are what ChillySkiPlayer matches on contact.
        float tmpX = leftX + 0.7f;
        float tmpY = rightX - 0.7f;

        for (int i = 0; i < 300; i++)
        {
            tmp = Instantiate(obstaclePrefab);
            tmp.transform.SetParent(bg);
            tmp.name = "Border";
            tmp.transform.position = new Vector2(UnityEngine.Random.Range(tmpX, tmpY), UnityEngine.Random.Range(0f, -500f));
            // Child 0 of each obstacle carries the sprite. Random.Range with int bounds excludes
            // the upper one, so any index of pineSprites can be chosen.
            tmp.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = pineSprites[UnityEngine.Random.Range(0, pineSprites.Length)];
        }

        for(int i = 0; i < 15; i++)
        {
            tmp = Instantiate(diamondPrefab);
            tmp.transform.SetParent(bg);
            tmp.name = "Diamond";
            tmp.transform.position = new Vector2(UnityEngine.Random.Range(tmpX, tmpY), UnityEngine.Random.Range(0f, -500f));
        }

        inited = true;

        // Zero gravity keeps the player still on the menu, and StartGame raises it to 0.075.
        playerRB.gravityScale = 0;

        camStartPos = transform.position;
        playerStartPos = playerRB.transform.position;

        s_diamodDisplay = diamondDisplay;
        diamonds = 0;
        s_diamodDisplay.text = "0";

        // PlayerPrefs.GetInt returns 0 for a missing key. Music and effects are therefore on until
        // a stored value other than 0 says otherwise.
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

    public void PlayBonusPoint()
    {
        // Cuts off whatever the effects source is playing before the bonus clip, so quick
        // successive points don't overlap.
        effectsAsrc.Stop();
        effectsAsrc.PlayOneShot(bonusPoint);
    }

    public void PlayDiamondWon()
    {
        effectsAsrc.PlayOneShot(diamondWon);
    }

    public void PlayCollisionSound()
    {
        effectsAsrc.PlayOneShot(collisionSound);
    }

    public void PlayTurnSound()
    {
        effectsAsrc.PlayOneShot(skiTurn);
    }

    public void StartGame()
    {
        // Restores the camera and player to the positions recorded at setup, so replays begin at
        // the top of the slope.
        transform.position = camStartPos;
        playerRB.transform.position = playerStartPos;

        gameOn = true;
        playerRB.gravityScale = 0.075f;
        score = 0;
        scoreDisplay.text = "0";
        diamonds = 0;
        s_diamodDisplay.text = "0";

        skiiLoop.Play();

        // Random.Range(0,2) yields 0 or 1, giving each direction even odds. flipX is true when
        // heading right, matching the tap handler in Update.
        if(UnityEngine.Random.Range(0,2) == 0)
        {
            addedRight = true;
            playerRB.AddForce(Vector2.right * 2, ForceMode2D.Impulse);
            playerRend.flipX = true;
        }
        else
        {
            addedRight = false;
            playerRB.AddForce(Vector2.left * 2, ForceMode2D.Impulse);
            playerRend.flipX = false;
        }

        // On a replay every child of bg is moved to a new random spot instead of spawning more.
        // The first start keeps the layout from setup.
        if (!inited)
        {
            float tmpX = leftX + 0.7f;
            float tmpY = rightX - 0.7f;
            for (int i = 0; i < bg.childCount; i++)
            {
                bg.GetChild(i).position = new Vector2(UnityEngine.Random.Range(tmpX, tmpY), UnityEngine.Random.Range(0f, -500f));
            }
        }

        inited = false;

        mainMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        secondChanceMenu.SetActive(false);
        exitMenu.SetActive(false);
        usedSecondChance = false;

        playerRB.GetComponent<TrailRenderer>().time = 2.5f;

        // Trace: starts bring the counter to 0, 1, 2, 3. At 3 it resets to 0 and the AdManager
        // calls run, so they come on the fourth start and every third start after.
        numberOfReplays++;

        if (numberOfReplays >= 3)
        {
            numberOfReplays = 0;
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts", "ChillySki");
        }

        // Cancelling first keeps a single score tick. Without it each replay would add another
        // repeating call and the score would climb faster.
        CancelInvoke("AddOneScore");
        InvokeRepeating("AddOneScore", 1f, 1f);

        // Calls callFlurry_single on the current Android activity, and is skipped in the editor.
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", "MiniGameStarted: ChillySki");
                }
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Branch order matters: the exit menu opens over the game menu, so the gameMenu test
            // excludes it and the exitMenu test is reached to resume.
            if (mainMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.gameObject.activeSelf && !exitMenu.activeSelf)
            {
                // With timeScale 0, physics and the score tick stop. gameOn false also keeps taps
                // from turning the player while paused.
                Time.timeScale = 0;
                gameOn = false;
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
                if (addedRight)
                {
                    // Horizontal velocity is zeroed before the impulse, so every turn gives the
                    // same sideways speed whatever came before. Vertical speed is kept.
                    playerRB.velocity = new Vector2(0, playerRB.velocity.y);
                    playerRB.AddForce(Vector2.left * 2, ForceMode2D.Impulse);
                    addedRight = false;
                    playerRend.flipX = false;
                    PlayTurnSound();
                    Debug.Log("Ovde skrece levo");
                }
                else
                {
                    playerRB.velocity = new Vector2(0, playerRB.velocity.y);
                    playerRB.AddForce(Vector2.right * 2, ForceMode2D.Impulse);
                    addedRight = true;
                    playerRend.flipX = true;
                    PlayTurnSound();
                    Debug.Log("Ovde skrece desno");
                }
            }

            transform.position = new Vector3(transform.position.x, playerRB.transform.position.y + yOffset, transform.position.z);
        }
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        // The exit menu can also open over the game-over menu, so play resumes only when no
        // game-over is showing.
        if (!gameOverMenu.activeSelf)
            gameOn = true;
        Time.timeScale = 1;
    }

    public void RefreshScoreDisplay()
    {
        scoreDisplay.text = score.ToString();
    }

    void AddOneScore()
    {
        score++;
        scoreDisplay.text = score.ToString();
    }

    /// <summary>
    /// With the second chance unused, this call only schedules a repeat call for the next frame.
    /// That repeat, with usedSecondChance set, shows the game-over menu. The sound, shake and
    /// vibration play on the first call only.
    /// </summary>
    public void GameOver()
    {
        skiiLoop.Stop();
        
        if(!usedSecondChance)
        {
            effectsAsrc.PlayOneShot(gameOverSound);

            CameraFollow.Instance.ShakeCamera(0.14f,0.5f);
            CameraFollow.Instance.Vibrate();
            StartCoroutine(ActivateSecondChance());
        }
        else
        {
            StartCoroutine(WindDelaySound());

            secondChanceMenu.SetActive(false);
            playerRB.velocity = Vector2.zero;
            playerRB.gravityScale = 0;
            mainMenu.SetActive(false);
            gameMenu.SetActive(false);
            exitMenu.SetActive(false);
            gameOverMenu.SetActive(true);
            gameOverCoindDispay.text = score.ToString();
            gameOverDiamondDispay.text = diamonds.ToString();
            gameOn = false;
        }

        // Runs on both GameOver calls. A trail time of 0 drops the trail, and StartGame sets it
        // back to 2.5.
        playerRB.GetComponent<TrailRenderer>().time = 0;
    }

    IEnumerator ActivateSecondChance()
    {
        yield return null;
        usedSecondChance = true;
        GameOver();
    }

    public void Continue()
    {
        // A second after this call, FinishWatching ends the run through the usedSecondChance
        // branch of GameOver.
        secondChanceMenu.SetActive(false);
        skiiLoop.Play();
        Invoke("FinishWatching", 1f);
    }

    void FinishWatching()
    {
        usedSecondChance = true;
        GameOver();
    }

    public void GoHome()
    {
        // upaliMGames is set both in MiniGameSceneScript's static field and in PlayerPrefs, and
        // saved before the scene changes.
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();

        // A value of 1 or more means at least two starts since the counter last reset. A single
        // start leaves it at 0, and no start leaves it at -1, so both skip the calls.
        if (numberOfReplays >= 1)
        {
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts", "ChillySki");
        }

        SceneManager.LoadScene("mainScene");
    }

    public static void AddOneDiamond()
    {
        diamonds++;
        s_diamodDisplay.text = diamonds.ToString();
    }
}
