/*
 * Runs the mini-game menu. Buttons call LoadScene with a numeric ID, which maps it to a scene,
 * locks the buttons, counts loads for interstitial ads and loads the scene half a second later.
 * Static fields carry state across scene loads, so the load counter and the panel flag survive a
 * return to the menu. Awake resets time scale and the tap counter each time the menu opens, and
 * Start re-enables the buttons after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MiniGameSceneScript : MonoBehaviour {

    public static MiniGameSceneScript Instance;
    private int _sceneId;
    public GameObject MiniGamesGO;
    public Animator[] buttons;

    /// <summary>
    /// Mirrors the "upaliMGames" preference; 1 means checkForminiGames shows the mini-games panel
    /// after a second.
    /// </summary>
    public static int upaliMGames;
    /// <summary>
    /// Counts menu launches between interstitials. It starts at -1, so the first ad comes on the
    /// fourth launch (-1 → 0, 1, 2, 3); it then resets to 0 and an ad follows every third launch.
    /// </summary>
    public static int miniGamesLoads;

    /// <summary>
    /// Static, so it outlives each menu object and miniGamesLoads is reset to -1 only on the app's
    /// first menu load.
    /// </summary>
    static bool appAlreadyStarted;

    private string miniGameName;
    public static bool prviUlazUIgru;

    private void Awake()
    {
        Instance = this;
        if (!UnityEngine.Application.isEditor)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        // Pong and the snake game set Time.timeScale to 0 while their exit menu is open, so
        // returning here restores normal time.
        Time.timeScale = 1;
        if (!appAlreadyStarted)
        {
            miniGamesLoads = -1;
        }
        appAlreadyStarted = true;
        tapCount = 0;
    }

    /// <summary>
    /// Enables every button half a second after the scene starts; LoadScene disables them again
    /// once a game is chosen.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().interactable = true;
        }
    }

    public void checkForminiGames()
    {
        // Defaults to 1 when the key was never saved, so a fresh install shows the panel.
        upaliMGames = PlayerPrefs.GetInt("upaliMGames",1);
        if(upaliMGames == 1)
        {
            StartCoroutine(UpaliMGames1());
        }
    }

    /// <summary>
    /// Shows the panel one second after checkForminiGames and clears the static flag, but not the
    /// saved preference.
    /// </summary>
    IEnumerator UpaliMGames1()
    {
        yield return new WaitForSeconds(1);
        MiniGamesGO.SetActive(true);
        upaliMGames = 0;
    }

    private string whichScene;

    /// <summary>
    /// An ID missing from this chain leaves miniGameName and whichScene as the previous call left
    /// them (null on the first call).
    /// </summary>
    public void LoadScene(int sceneID)
    {
        _sceneId = sceneID;
        if (sceneID == 11)
        {
            miniGameName = "DropTheBall";
            whichScene = "DropTheBall";
        }
        else if (sceneID == 4)
        {
            miniGameName = "Pong";
            whichScene = "PongMini";
        }
        else if (sceneID == 5)
        {
            miniGameName = "SpaceDefender";
            whichScene = "SpaceShooter";
        }
        else if (sceneID == 7)
        {
            miniGameName = "SnakeVBlock";
            whichScene = "SnakeVsBlock";
        }
        else if (sceneID == 6)
        {
            miniGameName = "Football";
            whichScene = "FootballScene";
        }
        else if (sceneID == 3)
        {
            miniGameName = "Stack";
            whichScene = "StackScene";
        }
        else if (sceneID == 2)
        {
            miniGameName = "StickHero";
            whichScene = "StickHerooo";
        }
        else if (sceneID == 8)
        {
            miniGameName = "ChillySki";
            whichScene = "ChillySki";
        }
        else if (sceneID == 9)
        {
            miniGameName = "BallShoot";
            whichScene = "BallShoot";
            // Also stores the first-entry flag as 1 under "prviUlazStanje" and saves it at once,
            // before the scene changes.
            prviUlazUIgru = true;
            PlayerPrefs.SetInt("prviUlazStanje", prviUlazUIgru ? 1 : 0);
            PlayerPrefs.Save();
        }
        else if(sceneID == 10)
        {
            miniGameName = "CubeEscape";
            whichScene = "CubeEscape";
        }
        // Disabling the buttons stops further taps during the half-second delay from queuing a
        // second load.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().interactable = false;
        }
        miniGamesLoads++;
        if (miniGamesLoads >= 3)
        {
            miniGamesLoads = 0;
            AdManager.ShowInterstitial();
        }
        // The delayed call loads whichScene after 0.5 s of scaled time, which Awake set to 1.
        Invoke("LoadScene", 0.5f);
		AdManager.FlurryStackedEvent ("MiniGameStarted_MENU", miniGameName);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(whichScene);
        Debug.Log("Prolazi li 1");
    }

    public void LoadMainScene()
    {
        Debug.Log("Prolazi li 2");
    }

    public void ToyGunsGunSimulatorVol1()
    {
        Application.OpenURL("market://details?id=com.example.simulator");
    }
    public void ToyGunsGunSimulatorVol2()
    {
        Application.OpenURL("market://details?id=com.example.simulator.vol2");
    }
    public void ToyGunsimulatorVol3()
    {
        Application.OpenURL("market://details?id=com.example.sim.vol3");
    }
    public void ToyGunWeaponSimulator()
    {
        Application.OpenURL("market://details?id=com.example.weaponsimulator");
    }
    public void ToyGunsSimulator()
    {
        Application.OpenURL("market://details?id=com.example.gamesimulator");
    }
    public void FreeToyGunWeaponApp()
    {
        Application.OpenURL("market://details?id=com.example.freeweaponapp");
    }
    public void ToyGunJungleSim()
    {
        Application.OpenURL("market://details?id=com.example.junglesim");
    }
    public void ToyGunsMilitarySim()
    {
        Application.OpenURL("market://details?id=com.example.militarysim");
    }
    int tapCount;

    /// <summary>
    /// Each call adds a tap; from the twentieth tap on, every call loads CubeEscape. tapCount is
    /// reset only in Awake.
    /// </summary>
    public void LoadCubeJump()
    {
        tapCount++;
        
        if (tapCount >= 20)
        {
            SceneManager.LoadScene("CubeEscape");
        }
    }
}
