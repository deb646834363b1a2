/*
 * Runs one round of a two-cannon shooting minigame: on load it sets up audio and menus, then
 * places five pairs of side walls at the screen edges and two cannons, one of which is active at a
 * time. Cannonball collisions drive play by calling CheckForWallReposition, RepositionNextCannon
 * and GameOver here, while static fields such as gameOn, currentActiveCannon, nextBotColl and
 * score are shared with the other scripts. Each frame this object is moved up after the ball, and
 * the walls are recycled above it as a ring of five. Replay sets a static flag that outlives the
 * scene reload, so the next Start goes straight into StartGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BallShootMain : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; other scripts reach this scene's instance through it.
    /// </summary>
    public static BallShootMain Instance;
    public AudioSource effectsAsrc, musicAsrc;
    public AudioClip clickSound, menuInSound, gameOverSound, crashSound, pucanj, bullsEye, reflectSnd;
    public GameObject ball;
    public Transform[] leftWalls, rightWalls;
    public GameObject cannon0, cannon1;
    /// <summary>
    /// The cannon whose CannonScript is enabled; activeCannon0 mirrors whether it is cannon0, and
    /// RepositionNextCannon keeps both in step.
    /// </summary>
    public static GameObject currentActiveCannon;
    public static bool activeCannon0 = true;
    private float leftX, rightX;
    private Vector3 defaultCannonRot;
    public static bool gameOn;
    /// <summary>
    /// Holds "BotColl1" while cannon0 is active and "BotColl0" while cannon1 is active.
    /// </summary>
    public static string nextBotColl;
    public Text scoreDisplay;
    public GameObject startMenu, gameMenu, exitMenu;
    public static int score;
    /// <summary>
    /// Static, so the value set by Replay is still there after the scene reloads.
    /// </summary>
    private static bool replay;
    

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverCoindDispay, gameOverDiamondDispay;
    /// <summary>
    /// nextWallIndex is the wall pair to move next (the lowest), previousWallIndex the highest
    /// pair, and flagPosY the rounded height this object must pass before the next move.
    /// </summary>
    private int nextWallIndex, previousWallIndex, flagPosY;
    private float targetY, newY;
    private int diamonds;

    public GameObject watchVideoButton;
    public GameObject watchVideoText;
    #region UNITY_EVENTS
    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Instance = this;
        cannon0.GetComponent<CannonScript>().DeactivateDots();
        cannon1.GetComponent<CannonScript>().DeactivateDots();
        currentActiveCannon = cannon0;
        defaultCannonRot = cannon0.transform.eulerAngles;
        nextBotColl = "BotColl1";
        activeCannon0 = true;
        gameOn = false;
        CannonScript.isBallThrown = false;

        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 means on and music plays on a first
        // launch.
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
            // The delayed entry sound only starts when the saved flag is non-zero; WindDelaySound
            // checks the flag again itself.
            MiniGameSceneScript.prviUlazUIgru = (PlayerPrefs.GetInt("prviUlazStanje") == 0 ? false : true);
            if (MiniGameSceneScript.prviUlazUIgru)
            {
                StartCoroutine(WindDelaySound());
            }
            
            effectsAsrc.mute = false;
        }
        else
        {
            effectsAsrc.mute = true;
        }

        startMenu.SetActive(true);
        gameMenu.SetActive(false);
        exitMenu.SetActive(false);
        exitMenu.SetActive(false);
        score = 0;
        scoreDisplay.text = "0";
    }

    // Use this for initialization
    private IEnumerator Start ()
    {
        yield return new WaitForSeconds(0.1f);
        // Screen x 0 and Screen.width at mid height, converted to world space, give the left and
        // right edge x values where the walls stand.
        leftX = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x;
        rightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x;

        // Five pairs are stacked 10 units apart from y -10 to 30; index 0 is lowest and 4 highest,
        // which matches the starting ring indices and flagPosY below.
        leftWalls[0].position = new Vector2(leftX, -10);
        rightWalls[0].position = new Vector2(rightX, -10);
        leftWalls[1].position = new Vector2(leftX, 0);
        rightWalls[1].position = new Vector2(rightX, 0);
        leftWalls[2].position = new Vector2(leftX, 10);
        rightWalls[2].position = new Vector2(rightX, 10);
        leftWalls[3].position = new Vector2(leftX, 20);
        rightWalls[3].position = new Vector2(rightX, 20);
        leftWalls[4].position = new Vector2(leftX, 30);
        rightWalls[4].position = new Vector2(rightX, 30);
        nextWallIndex = 0;
        previousWallIndex = 4;
        flagPosY = 10;

        cannon0.transform.position = new Vector3(-2, -2);
        // Random x from 1 to rightX - 2 and y from -3 to 4.5, so the first target sits right of
        // the fixed left cannon.
        cannon1.transform.position = new Vector2(Random.Range(1, rightX - 2), Random.Range(-3, 4.5f));
        cannon0.GetComponent<CannonScript>().enabled = true;
        cannon1.GetComponent<CannonScript>().enabled = false;

        if (replay)
            StartGame();
        
    }

    public void StartGame()
    {
        replay = false;
        startMenu.SetActive(false);
        Debug.Log("Ovde gasi startGame");
        gameMenu.SetActive(true);
        exitMenu.SetActive(false);
        exitMenu.SetActive(false);
        // gameOn becomes true 0.1 s later through a name-based Invoke, so renaming
        // StartGameDelayed silently stops the round from starting.
        Invoke("StartGameDelayed", 0.1f);
    }

    private void StartGameDelayed()
    {
        gameOn = true;
    }

    /// <summary>
    /// Swaps the cannon roles and moves the newly idle cannon above the newly active one as the
    /// next target; e.g. cannon0 active at y 3 puts cannon1 on the right side at y 4 to 7. The
    /// moved cannon's rotation is reset to the one cannon0 had in Awake.
    /// </summary>
    public void RepositionNextCannon()
    {
        
        if (currentActiveCannon == cannon1)
        {
            currentActiveCannon = cannon0;
            activeCannon0 = true;
            cannon1.transform.position = new Vector2(Random.Range(1, rightX - 1.5F), 
                cannon0.transform.position.y + Random.Range(1, 4f));
            cannon0.GetComponent<CannonScript>().enabled = true;
            cannon1.GetComponent<CannonScript>().enabled = false;
            cannon1.transform.eulerAngles = defaultCannonRot;
            nextBotColl = "BotColl1";
        }
        else
        {
            currentActiveCannon = cannon1;
            activeCannon0 = false;
            cannon0.transform.position = new Vector2(Random.Range(leftX + 1.5f, -1f), 
                cannon1.transform.position.y + Random.Range(1, 4f));
            cannon0.GetComponent<CannonScript>().enabled = false;
            cannon1.GetComponent<CannonScript>().enabled = true;
            cannon0.transform.eulerAngles = defaultCannonRot;
            nextBotColl = "BotColl0";   
        }
    }

    /// <summary>
    /// One-shot wrappers on effectsAsrc; Awake's mute setting silences all of them.
    /// </summary>
    public void PucanjSnd()
    {
        effectsAsrc.PlayOneShot(pucanj);
    }
    public void PogodakSnd()
    {
        effectsAsrc.PlayOneShot(bullsEye);
    }
    public void CrashSnd()
    {
        effectsAsrc.PlayOneShot(crashSound);
    }
    public void GOverSnd()
    {
        effectsAsrc.PlayOneShot(gameOverSound);
    }
    public void ReflcetSndF()
    {
        effectsAsrc.PlayOneShot(reflectSnd);
    }

    // Update is called once per frame
    private void Update () 
    {
        if (ball.transform.position.y > transform.position.y)
        {
            // A lerp factor of 1 * deltaTime closes about 1/60 of the gap per frame at 60 fps; the
            // move only happens while the ball is above this object and this object is less than 4
            // units above the active cannon, so it never moves down.
            newY = Mathf.Lerp(transform.position.y, ball.transform.position.y, 1*Time.deltaTime);
            if (transform.position.y - 4 < currentActiveCannon.transform.position.y)
                transform.position = new Vector3(0, newY, -10f);
        }

        // The checks run in this order, so only the first matching menu state acts; the click
        // sound plays on every Escape press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (startMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
            {
                // timeScale 0 pauses physics and timed Invokes until ResumeGame sets it back to 1.
                Time.timeScale = 0;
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
            effectsAsrc.PlayOneShot(clickSound);
            Debug.Log("Ovde je zvuk  1");
        }
    }

    /// <summary>
    /// Moves at most one wall pair per call. Example: with flagPosY 10 and a rounded y of 11, pair
    /// 0 at -10 moves to pair 4's y + 10 = 40, flagPosY becomes 20 and the indices become 1 and 0.
    /// </summary>
    public void CheckForWallReposition()
    {
        if(Mathf.RoundToInt(transform.position.y) > flagPosY)
        {
            leftWalls[nextWallIndex].transform.position = new Vector2(leftWalls[nextWallIndex].transform.position.x, 
                leftWalls[previousWallIndex].transform.position.y + 10);
            rightWalls[nextWallIndex].transform.position = new Vector2(rightWalls[nextWallIndex].transform.position.x, 
                rightWalls[previousWallIndex].transform.position.y + 10);
            flagPosY += 10;
            nextWallIndex++;
            if (nextWallIndex > 4)
                nextWallIndex = 0;

            //previous wall index
            if (nextWallIndex == 0)
                previousWallIndex = 4;
            else if (nextWallIndex == 1)
                previousWallIndex = 0;
            else if (nextWallIndex == 2)
                previousWallIndex = 1;
            else if (nextWallIndex == 3)
                previousWallIndex = 2;
            else if (nextWallIndex == 4)
                previousWallIndex = 3;
        }
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        Time.timeScale = 1;
    }

    public void GoHome()
    {
        // Clears replay so a later visit to this scene shows the start menu again.
        replay = false;
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();
        AdManager.ShowInterstitial();
        AdManager.FlurryStackedEvent("MG_All_Starts", "BallShoot");

        SceneManager.LoadScene("mainScene");
    }

    #region UI_FUNCTIONS
    /// <summary>
    /// Diamonds are floor(score / 10), e.g. a score of 27 gives 2.
    /// </summary>
    public void GameOver()
    {
        startMenu.SetActive(false);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(true);
        exitMenu.SetActive(false);
        gameOverCoindDispay.text = score.ToString();
        diamonds = Mathf.FloorToInt(0.1f * score);
        gameOverDiamondDispay.text = diamonds.ToString();
        // Saves the first-entry flag as 0, so WindDelaySound and PlayClickSound stay silent on
        // later loads.
        MiniGameSceneScript.prviUlazUIgru = false;
        PlayerPrefs.SetInt("prviUlazStanje", (MiniGameSceneScript.prviUlazUIgru == false ? 0 : 1));
        PlayerPrefs.Save();
        // The ball's sprite is hidden and its first child shown; DetachChildren unparents the
        // children so deactivating the ball later does not hide them.
        ball.GetComponent<SpriteRenderer>().enabled = false;
        ball.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        ball.transform.DetachChildren();
        Debug.Log("Lopta sprite false");
    }

    public void WatchVideo()
    {
    }

    private void DelayAddForWatchVideo()
    {
    }

    /// <summary>
    /// Re-reads the saved flag, waits 0.33 s, plays menuInSound once and saves the flag as 0 so the
    /// sound plays only on that entry.
    /// </summary>
    private IEnumerator WindDelaySound()
    {
        MiniGameSceneScript.prviUlazUIgru = (PlayerPrefs.GetInt("prviUlazStanje") == 0 ? false : true);
        if (MiniGameSceneScript.prviUlazUIgru)
        {
            Debug.Log("///////  ide zvuk");
            yield return new WaitForSeconds(0.33F);
            effectsAsrc.PlayOneShot(menuInSound);
            Debug.Log("Ovde je zvuk  3");
            MiniGameSceneScript.prviUlazUIgru = false;
            PlayerPrefs.SetInt("prviUlazStanje", (MiniGameSceneScript.prviUlazUIgru == false ? 0 : 1));
            PlayerPrefs.Save();
        }
    }
    public void PlayClickSound()
    {
        // Clicks are audible only while the saved first-entry flag is non-zero.
        MiniGameSceneScript.prviUlazUIgru = (PlayerPrefs.GetInt("prviUlazStanje") == 0 ? false : true);
        if (MiniGameSceneScript.prviUlazUIgru)
        {
            effectsAsrc.PlayOneShot(clickSound);
            Debug.Log("Ovde je zvuk  4");
        }
    }


  
    public void Replay()
    {
        // Set before the reload so the new scene's Start calls StartGame and skips the start menu.
        replay = true;
        SceneManager.LoadScene("BallShoot");

        if (!Application.isEditor)
        {
            // Outside the editor, calls a method on the current Android activity through
            // UnityPlayer.currentActivity.
            using (AndroidJavaClass currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = currentActivity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", new object[] { "MiniGameStarted: BallShoot" });
                }
            }
        }
    }
    #endregion

    #endregion

}
