/*
 * Drives the snake-versus-blocks game from the camera. It keeps the camera 1.5 units above the
 * snake head, spawns rows of numbered blocks and pickups ahead of it, and holds the score,
 * diamonds and menus. Start splits the screen width into five columns, which set the block size
 * and the x of each block and pickup. StartGame resets everything, starts SnakeControl on the head
 * and places the first row; PositionBlockGroup reuses block groups in turn and calls
 * GenerateEatables each time it places a row. Score, diamonds and gameOn are static fields, and
 * the AddOne methods update their labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SnakeCamControl : MonoBehaviour
{
    public static SnakeCamControl Instance;

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;
    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip gameOverSound;
    public AudioClip diamondWonSound;
    public AudioClip ballCollectedSound;
    public AudioClip obstacleHitSound;
    public AudioClip pointWon;

    public Sprite collectableSprite;
    public Sprite diamondSprite;

    public Transform snakeHead;
    /// <summary>
    /// Heights above the camera at which a pickup may appear; one is picked at random for each
    /// pickup.
    /// </summary>
    private float[] eatableYoffsets = { 5, 7.5f, 10f, 12.5f };

    public Gradient blockColors;
    /// <summary>
    /// Static copy of the lives label, refreshed in Start and StartGame.
    /// </summary>
    public Text lifesDisplay; public static Text s_lifesDisplay;
    /// <summary>
    /// Centres of the five screen columns, filled in Start.
    /// </summary>
    private float[] blockXPositions;
    public Sprite blockSprite;
    public Transform[] blocksGroups;
    public Transform[] eatables;

    public GameObject mainMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;

    public static int score;
    public Text scoreDisplay;

    public static int diamonds;
    public Text diamondsDisplay;

    public static bool gameOn;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverCoindDispay;
    public Text gameOverDiamondDispay;

    [Header("SecondChance")]
    public GameObject secondChanceMenu;
    public Image secondChanceFill;
    private bool usedSecondChance;

    private bool alrdyStarted;

    int numberOfReplays;
    private float blockScale;
    /// <summary>
    /// Index of the next block group to reuse; it wraps to 0.
    /// </summary>
    int blockCtrl;
    /// <summary>
    /// Guard flag for PositionBlockGroup; SetCalledToFalse clears it one second after each row.
    /// </summary>
    bool called;
    bool clickedContinue;

    private void Awake()
    {
        if (!UnityEngine.Application.isEditor)
            Screen.orientation = ScreenOrientation.Portrait;

        Instance = this;
        // A stored 0 means on, and missing keys read as 0, so sound defaults to on; this runs in
        // Awake, before Start sets up the game.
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
        yield return new WaitForSeconds(0.2f);
        effectsAsrc.PlayOneShot(menuInSound);
    }

    public void PlayClickSound()
    {
        effectsAsrc.PlayOneShot(clickSound);
    }
    public void PlayLivesCollected()
    {
        effectsAsrc.PlayOneShot(ballCollectedSound);
    }
    public void PlayObstacleHit()
    {
        effectsAsrc.PlayOneShot(obstacleHitSound);
    }
    public void ObstaclePassed()
    {
        effectsAsrc.PlayOneShot(pointWon);
    }

    void Start()
    {
        // World width of the screen, split into five column widths. Example: a screen 6 units wide
        // gives 1.2 per column.
        float distance = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x);
        distance /= 5;
        // Scale that makes the block sprite exactly one column wide. Its native width is
        // rect.width / pixelsPerUnit, so 200 px at 100 ppu is 2 units, and a 1.2-unit column needs
        // 100 / 200 × 1.2 = 0.6.
        blockScale = ((blockSprite.pixelsPerUnit / blockSprite.rect.width) * distance);
        // Column centres run from -2 to +2 column widths around world x = 0.
        blockXPositions = new float[5] { -distance * 2, -distance, 0, distance, distance * 2 };

        for (int i = 0; i < blocksGroups.Length; i++)
        {
            blocksGroups[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < eatables.Length; i++)
        {
            eatables[i].gameObject.SetActive(false);
        }
        score = 0;
        scoreDisplay.text = "0";
        diamonds = 0;
        diamondsDisplay.text = "0";
        blockCtrl = 0;
        called = false;
        s_lifesDisplay = lifesDisplay;
        mainMenu.SetActive(true);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        gameOn = false;
        // Starts at -1, so the first interstitial comes on the fourth StartGame, then on every
        // third.
        numberOfReplays = -1;
    }

    public void StartGame()
    {
        // Every pooled group and pickup is hidden first, so nothing from the last run stays on
        // screen.
        for (int i = 0; i < blocksGroups.Length; i++) blocksGroups[i].gameObject.SetActive(false);
        for (int i = 0; i < eatables.Length; i++) eatables[i].gameObject.SetActive(false);
        score = 0;
        scoreDisplay.text = "0";
        diamonds = 0;
        diamondsDisplay.text = "0";
        blockCtrl = 0;
        called = false;
        s_lifesDisplay = lifesDisplay;
        mainMenu.SetActive(false);
        gameMenu.SetActive(true);
        secondChanceMenu.gameObject.SetActive(false);
        gameOverMenu.SetActive(false);
        gameOn = true;
        clickedContinue = false;
        // Clears the second-chance flag, so each run gets its own two-pass GameOver sequence.
        usedSecondChance = false;
        snakeHead.gameObject.SetActive(true);
        snakeHead.GetComponent<SnakeControl>().StartGame();
        numberOfReplays++;
        if(numberOfReplays >= 3)
        {
            numberOfReplays = 0;
            AdManager.ShowInterstitial();
        }
        PositionBlockGroup();

        if (!UnityEngine.Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", "MiniGameStarted: SnakeVBlock");
                }
            }
        }
    }

    public void PositionBlockGroup()
    {
        if (!called)
        {
            blocksGroups[blockCtrl].gameObject.SetActive(true);
            // The row goes 15 units above the camera, ahead of the snake.
            blocksGroups[blockCtrl].position = new Vector3(0, transform.position.y + 15, 0);
            // Child i takes column i, so a group may hold at most five children.
            for (int i = 0; i < blocksGroups[blockCtrl].childCount; i++)
            {
                Transform block = blocksGroups[blockCtrl].GetChild(i);
                block.gameObject.SetActive(true);
                block.localPosition = new Vector3(blockXPositions[i], 0, 0);
                block.localScale = new Vector3(blockScale, blockScale, 1);

                block.GetComponent<SpriteRenderer>().sprite = blockSprite;
                // The colour is a random point on the gradient.
                block.GetComponent<SpriteRenderer>().color = blockColors.Evaluate(Random.Range(0f, 1f));
                block.GetComponent<BoxCollider2D>().enabled = true;

                // Random.Range with ints excludes the max, so values run from 1 to 19; the value
                // is shown on the block and also stored as its name.
                string num = Random.Range(1, 20).ToString();
                Transform textWithNum = block.GetChild(0);
                textWithNum.GetComponent<TextMesh>().text = num;
                block.name = num;
            }
            blockCtrl++;
            if (blockCtrl == blocksGroups.Length)
            {
                blockCtrl = 0;
            }
            Invoke("SetCalledToFalse", 1);
            GenerateEatables();
        }
    }

    public void GenerateEatables()
    {
        // Spawns 2 to 5 pickups; pickup i goes in column i, so at least five pickups must exist.
        int numberOfEatablesToSpawn = Random.Range(2, 6);
        for (int i = 0; i < numberOfEatablesToSpawn; i++)
        {
            eatables[i].transform.position = new Vector2(blockXPositions[i], transform.position.y + eatableYoffsets[Random.Range(0, eatableYoffsets.Length)]);
            // Each pickup has about a 5% chance of getting the diamond sprite.
            if (Random.Range(0, 100) < 5f)
            {
                eatables[i].GetComponent<SpriteRenderer>().sprite = diamondSprite;
                eatables[i].name = "Diamond";
            }
            else
            {
                eatables[i].GetComponent<SpriteRenderer>().sprite = collectableSprite;
            }
            eatables[i].gameObject.SetActive(true);
            // The name becomes a number from 1 to 4.
            eatables[i].name = Random.Range(1, 5).ToString();
        }
        // A further 20% chance turns the first pickup into a diamond; this runs after the loop, so
        // its "Diamond" name stays.
        if (Random.Range(0, 100) < 20f)
        {
            eatables[0].GetComponent<SpriteRenderer>().sprite = diamondSprite;
            eatables[0].name = "Diamond";
        }
    }


    /// <summary>
    /// The first call plays the sound and schedules the second pass one frame later; that pass
    /// shows the totals and stops the game.
    /// </summary>
    public void GameOver()
    {
        if (!usedSecondChance)
        {
            effectsAsrc.PlayOneShot(gameOverSound);
            StartCoroutine(ActivateSecondChance());
        }
        else
        {
            mainMenu.SetActive(false);
            gameMenu.SetActive(false);
            gameOverMenu.SetActive(true);
            gameOverCoindDispay.text = score.ToString();
            gameOverDiamondDispay.text = diamonds.ToString();
            StartCoroutine(WindDelaySound());
            gameOn = false;
        }
    }


    private IEnumerator ActivateSecondChance()
    {
        yield return null;
        usedSecondChance = true;
        GameOver();
    }

    public void Continue()
    {
        secondChanceMenu.SetActive(false);
        Invoke("FinishWatching", 1f);
    }

    private void FinishWatching()
    {
    }


    public void AddOneScore()
    {
        score++;
        scoreDisplay.text = score.ToString();
    }

    public void AddOneGem()
    {
        diamonds ++;
        diamondsDisplay.text = diamonds.ToString();
        effectsAsrc.PlayOneShot(diamondWonSound);
    }

    private void SetCalledToFalse()
    {
        called = false;
    }

    private void Update()
    {
        // Back: on the main menu it leaves through LoadScene(2), in-game it stops time, opens the
        // exit menu and clears gameOn, on the exit menu it resumes, and on game over it opens the
        // exit menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mainMenu.activeSelf)
            {
                LoadScene(2);
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
            {
                Time.timeScale = 0f;
                exitMenu.SetActive(true);
                gameOn = false;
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
        // Runs every frame, even outside a game, and moves only the camera's y, keeping it 1.5
        // units above the head.
        transform.position = new Vector3(transform.position.x, snakeHead.position.y + 1.5f, transform.position.z);
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        // gameOn comes back only if the game has not ended, so resuming over the game-over menu
        // keeps the game stopped.
        if (!gameOverMenu.activeSelf)
            gameOn = true;
        Time.timeScale = 1f;
    }

    public void LoadScene(int index)
    {
        // The index only decides whether an interstitial shows; the scene loaded is always the
        // same.
        if (index == 2)
        {
            AdManager.ShowInterstitial();
        }

        SceneManager.LoadScene("StickHerooo");
    }

}
