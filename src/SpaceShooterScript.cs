/*
 * Runs the space shooter mini-game from the object the player drags: menus, sound settings, timed
 * pooled spawning, score, diamonds, lives and game over. It fills the statics that MeteorScript
 * and BulletScript read (gameOn, the meteor speed range, sprites, the explosion pool and
 * Instance), so Start must have run before any meteor is enabled. StartGame runs ImpactSnd, which
 * after a 2.3 second intro resets the counters, sets gameOn and starts the repeating spawners. A
 * meteor touching the collider named Player calls RemoveOneLife, and the last life leads to
 * GameOver, which runs twice a frame apart before the game-over menu appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SpaceShooterScript : MonoBehaviour
{
    public static SpaceShooterScript Instance;

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;

    public AudioClip impactIn;
    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip shootingSound;
    public AudioClip rockHit;
    public AudioClip rockDestroyed;
    public AudioClip diamondWon;
    public AudioClip lifeLost;
    public AudioClip gameOverSound;

    public Sprite diamondSprite;
    private float bgOffset;
    public Material bgMat;
    public static bool gameOn;
    public GameObject playerDeath;

    public GameObject[] meteorExplosionParticles;
    public static int particleCounter;
    public static GameObject[] staticMeteorExplosions;

    public Transform[] bullets;

    public Transform meteorParent;
    public GameObject[] meteors;

    public Sprite[] meteorSprites;
    public static Sprite[] staticMeteorSprites;

    public static float playerLeftClampX;
    public static float playerRightClampX;

    public static float meteorMinSpeed;
    public static float meteorMaxSpeed;

    public Text livesDisplay;
    public static int lives;

    public GameObject mainMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;

    public static int score;
    public Text scoreDisplay;
    public static int diamonds;
    public Text diamondsDisplay;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverCoindDispay;
    public Text gameOverDiamondDispay;

    [Header("SecondChance")]
    public GameObject secondChanceMenu;
    public Image secondChanceFill;
    bool usedSecondChance;

    Vector3 defaultPos;

    int numberOfReplays;
    Vector3 startPos;

    bool mouseDown;

    int bulletCounter;
    int meteorCounter;

    bool PozvanZvuk;

    /// <summary>
    /// Pointer position from the previous frame, kept nullable so that a fresh press can be told
    /// apart; only the first slot feeds the drag.
    /// </summary>
    Vector2?[] oldTouchPositionsM = new Vector2?[2];

    bool clickedContinue;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Instance = this;

        // A missing key reads as 0, so music and effects are on unless a non-zero setting was
        // stored.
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
    }

    IEnumerator WindDelaySound()
    {
        yield return new WaitForSeconds(1.5f);
        effectsAsrc.PlayOneShot(menuInSound);
        
    }

    public void PlayClickSound()
    {
        effectsAsrc.PlayOneShot(clickSound);
    }

    public void PlayRockHit()
    {
        effectsAsrc.PlayOneShot(rockHit);
    }

    public void PlayRockDestroyed()
    {
        effectsAsrc.PlayOneShot(rockDestroyed);
    }

   
    IEnumerator Start()
    {
        GetComponent<SpriteRenderer>().enabled = true;

        // GameOver swaps child 0 and the ship sprite; here the ship is shown and the child hidden.
        if (gameObject.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        // The statics below are filled only after this 0.1 s wait.
        yield return new WaitForSeconds(0.1f);

        defaultPos = transform.position;

        mainMenu.SetActive(true);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        exitMenu.SetActive(false);


        // Menu-time values; ImpactSnd resets them to -0.1 and -0.15 when play begins.
        meteorMinSpeed = -0.2f;
        meteorMaxSpeed = -0.3f;

        staticMeteorSprites = meteorSprites;
        staticMeteorExplosions = meteorExplosionParticles;

        // Two world units inside the visible left and right edges; SpawnMeteor also reads these.
        playerLeftClampX = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x + 2f;
        playerRightClampX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x - 2f;

        bgMat.mainTextureOffset = Vector2.zero;

        bulletCounter = 0;

        lives = 3;
        livesDisplay.text = "3";

        diamonds = 0;
        diamondsDisplay.text = "0";

        score = 0;
        scoreDisplay.text = "0";

        PozvanZvuk = false;

        gameOn = false;
        mouseDown = false;
        playerDeath.SetActive(false);

        numberOfReplays = -1;
    }

    public void StartGame()
    {
        PozvanZvuk = false;
        StartCoroutine("ImpactSnd");
    }

    IEnumerator ImpactSnd()
    {
        // Menus switch at once, the ship reappears after 0.8 s with the impact sound, and play
        // starts 1.5 s after that.
        mainMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        secondChanceMenu.SetActive(false);
        exitMenu.SetActive(false);

        playerDeath.SetActive(false);

        transform.position = defaultPos;

        yield return new WaitForSeconds(0.8f);

        GetComponent<SpriteRenderer>().enabled = true;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);

        effectsAsrc.PlayOneShot(impactIn);

        yield return new WaitForSeconds(1.5f);

        meteorMinSpeed = -0.1f;
        meteorMaxSpeed = -0.15f;

        clickedContinue = false;

        usedSecondChance = false;

        lives = 3;
        livesDisplay.text = "3";
        meteorCounter = 0;
        bulletCounter = 0;
        gameOn = true;
        mouseDown = false;

        diamonds = 0;
        diamondsDisplay.text = "0";

        score = 0;
        scoreDisplay.text = "0";


        // From -1, starts one to three leave it at 0, 1 and 2; the fourth start reaches 3, shows
        // the interstitial and resets it, and every third start after that does the same.
        numberOfReplays++;

        if (numberOfReplays >= 3)
        {
            numberOfReplays = 0;
            AdManager.ShowInterstitial();
            
            AdManager.FlurryStackedEvent("MG_All_Starts", "SpaceShooter");
        }

        // A bullet is attempted every 0.2 s but only fires while the pointer is held, and a meteor
        // spawns every second; GameOver cancels both.
        InvokeRepeating("SpawnBullet", 0.2f, 0.2f);
        InvokeRepeating("SpawnMeteor", 1f, 1f);

        if (!Application.isEditor)
        {
            // The Android activity is only reachable on a device, so the editor skips this JNI
            // call; the using blocks release the Java references.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", "MiniGameStarted: SpaceShooter");
                }
            }
        } 

    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        // Resuming from the pause menu while the game-over menu is up leaves gameOn false.
        if (!gameOverMenu.activeSelf)
        {
            gameOn = true;
        }

        Time.timeScale = 1f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape checks the screens in this order, so with the exit menu open over the
            // game-over menu it only closes the exit menu; every press also plays the click.
            if (mainMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
            {
                // A timeScale of 0 freezes scaled timing, and gameOn false stops the ship, the
                // meteors and the bullets.
                Time.timeScale = 0f;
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
            // Scrolls the background texture sideways by 0.1 texture units per second.
            bgOffset += Time.deltaTime * 0.1f;
            bgMat.mainTextureOffset = new Vector2(bgOffset, 0f);

            if (Input.GetMouseButtonDown(0))
            {
                oldTouchPositionsM[0] = null;
                mouseDown = true;
                Debug.Log("Mouse Down");
            }
            else if (Input.GetMouseButton(0))
            {
                if (oldTouchPositionsM[0] == null)
                {
                    // On the first frame of a drag the old position equals the new one, so the
                    // ship doesn't jump.
                    oldTouchPositionsM[0] = (Vector2)Input.mousePosition;
                    oldTouchPositionsM[1] = null;
                }

                // Moves the ship by the pointer's movement since the last frame, converted from
                // pixels to world units by 2 × orthographicSize over pixelHeight: with size 10 and
                // 1920 pixels, a 96 pixel drag moves it 1 unit.
                transform.position -= transform.TransformDirection((oldTouchPositionsM[0] - (Vector2)Input.mousePosition).GetValueOrDefault() * Camera.main.orthographicSize / Camera.main.pixelHeight * 2f);

                // Keeps x within the screen clamps and y between -8.5 and -3.
                transform.position = new Vector2(Mathf.Clamp(transform.position.x, playerLeftClampX, playerRightClampX), Mathf.Clamp(transform.position.y, -8.5f, -3f));

                oldTouchPositionsM[0] = (Vector2)Input.mousePosition;
                Debug.Log("Dragging");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mouseDown = false;
                oldTouchPositionsM[0] = null;
                Debug.Log("Mouse Up");
            }


        }
    }


    void SpawnBullet()
    {
        if (mouseDown)
        {
            // Round-robin over a fixed pool; a bullet that is still active when picked again is
            // simply moved back to the ship.
            if (bulletCounter == bullets.Length)
            {
                bulletCounter = 0;
            }

            bullets[bulletCounter].position = transform.position;
            bullets[bulletCounter].gameObject.SetActive(true);

            bulletCounter++;

            effectsAsrc.PlayOneShot(shootingSound);
        }
    }

    void SpawnMeteor()
    {
        if (meteorCounter == meteors.Length)
        {
            meteorCounter = 0;
        }

        // x ranges one unit past each ship clamp, so meteors can appear closer to the screen edges
        // than the ship can go.
        meteors[meteorCounter].transform.position = new Vector2(Random.Range(playerLeftClampX - 1, playerRightClampX + 1), meteorParent.position.y);
        meteors[meteorCounter].SetActive(true);

        meteorCounter++;
    }

    void GameOver()
    {
        
        GetComponent<SpriteRenderer>().enabled = false;
        // Hides the ship sprite and shows child 0 in its place; Start and ImpactSnd reverse this.
        if (!gameObject.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        

        gameOn = false;


        playerDeath.transform.position = transform.position;
        playerDeath.SetActive(true);

        // Deactivating every meteor also runs MeteorScript.OnDisable, which frees the diamond
        // flag.
        for (int i = 0; i < meteors.Length; i++)
        {
            meteors[i].SetActive(false);
        }

        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < meteorExplosionParticles.Length; i++)
        {
            meteorExplosionParticles[i].SetActive(false);
        }

        CancelInvoke("SpawnBullet");
        CancelInvoke("SpawnMeteor");

        // The first call in a run takes the else branch; the second, a frame later from
        // ActivateSecondChance, fills and shows the game-over menu.
        if (usedSecondChance)
        {
            gameOverCoindDispay.text = score.ToString();
            gameOverDiamondDispay.text = diamonds.ToString();
            mainMenu.SetActive(false);
            gameMenu.SetActive(false);
            exitMenu.SetActive(false);
            gameOverMenu.SetActive(true);

            StartCoroutine(WindDelaySound());


            
        }
        else
        {
            StartCoroutine(ActivateSecondChance());
        }

        // PozvanZvuk makes the sound, shake and vibration happen once per run even though GameOver
        // runs twice; StartGame clears it.
        if (!PozvanZvuk)
        {
            PozvanZvuk = true;
            effectsAsrc.PlayOneShot(gameOverSound);

            CameraFollow.Instance.ShakeCamera(0.14f, 0.75f);
            CameraFollow.Instance.Vibrate();
            Debug.Log("gameOverSound");
        }
    }

    IEnumerator ActivateSecondChance()
    {
        // Waits one frame before marking the chance as used and calling GameOver again.
        yield return null;

        usedSecondChance = true;
        GameOver();
    }

    public void Continue()
    {
    }

    void FinishWatching()
    {
        usedSecondChance = true;
        GameOver();
    }

    public void GoHome()
    {
        // upaliMGames is set to 1 both in the static and in PlayerPrefs, and saved before the
        // scene changes.
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();
        // A numberOfReplays of 1 or more, as after the second start, shows an interstitial on the
        // way out.
        if (numberOfReplays >= 1)
        {
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts", "SpaceShooter");
        }
        SceneManager.LoadScene("mainScene");
    }

    #region Scores

    public void AddOneScore()
    {
        score++;
        scoreDisplay.text = score.ToString();
    }

    public void AddOneDiamond()
    {
        diamonds++;
        diamondsDisplay.text = diamonds.ToString();
        effectsAsrc.PlayOneShot(diamondWon);
    }

    public void RemoveOneLife()
    {
        lives--;
        livesDisplay.text = lives.ToString();
        effectsAsrc.PlayOneShot(lifeLost);

        // At zero or below, the run ends through GameOver.
        if (lives <= 0)
        {
            GameOver();
        }
    }

    #endregion
}
