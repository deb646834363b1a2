/*
 * Runs a stacking round as a singleton reached through Instance: it handles menus, sound effects,
 * score and building the tower. StartGame clears the old tower and, 0.5 s later, GenerateCube
 * parents a new block to the previous one. It gives that block one of four start anchors and
 * colors it through RandomizeColor, which also advances hue, sorting order and cubeSpeed. Each
 * block's CubeScript calls back here for sounds, score, the next block and GameOver. Update raises
 * this object after each new block once the tower is tall, and maps Escape to the menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StackMain : MonoBehaviour
{
    public static StackMain Instance;

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;

    public ParticleSystem collisionEffect;
    
    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip stackFallen;
    public AudioClip stackInPlace;
    public AudioClip rightInCenter;
    public AudioClip gameOverSound;

    public Material cubeMat;
    public GameObject cube;
    public Gradient cubeGradient;
    Color cubeColor;

    public Transform cubePositions;

    public Transform leftUp;
    public Transform leftDown;
    public Transform rightUp;
    public Transform rightDown;

    public GameObject cubeFalloffPrefab;

    public GameObject startMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;
    Vector3 camStartPos;

    /// <summary>
    /// Read by every sliding block each frame. Reset to 5 per round and raised slightly by each
    /// RandomizeColor, clamped to 15.
    /// </summary>
    public static float cubeSpeed;

    public static int score;
    public Text scoreDisplay;

    [Header("GameOver")]
    public GameObject gameOverMenu; 
    public Text gameOverCoindDispay;
    public Text gameOverDiamondDispay;

    /// <summary>
    /// Starts at -1, so the first StartGame makes it 0.
    /// </summary>
    int numberOfReplays;

    float timer;

    public Transform cubesParent;
    public GameObject cubePrefab;
    float startColorValue;
    Color leftColor;
    Color topColor;
    Color rightColor;
    /// <summary>
    /// RandomizeColor calls since the last reset; it sets sorting order and, above 6, enables the
    /// lift in Update.
    /// </summary>
    int cubeCtrl;
    public static Vector3 yOffset;

    GameObject newCube;
    /// <summary>
    /// Each block is parented to the previous one, so the tower is one chain of nested children.
    /// </summary>
    Transform prevCube;

    int diamonds;

    public GameObject watchVideoButton;
    public GameObject watchVideoText;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;

        Instance = this; 

        // GetInt returns 0 for a missing key, so music and effects stay on until a nonzero value
        // is stored.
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

    public void PlayStackInPlace()
    {
        effectsAsrc.PlayOneShot(stackInPlace);
    }

    public void StackFallen()
    {
        effectsAsrc.PlayOneShot(stackFallen);
    }


    public void StackInCenter()
    {
        effectsAsrc.PlayOneShot(rightInCenter);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);

        startColorValue = UnityEngine.Random.Range(0, 1f);
        cubeCtrl = 0;

        RandomizeColor(cube);
        RandomizeColor(cubesParent.gameObject);

        startMenu.SetActive(true);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        exitMenu.SetActive(false);

        // Kept so StartGame can undo the lift applied by Update.
        camStartPos = transform.position;

        score = 0;
        scoreDisplay.text = "0";

        numberOfReplays = -1;
    }

    public void StartGame()
    {
        cubeCtrl = 0;
        cubeSpeed = 5;

        startMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        exitMenu.SetActive(false);

        // With cubePositions back at index 0, index 1 holds the previous round's first block.
        // Destroying it removes the whole nested tower.
        cubePositions.SetParent(cubesParent);
        cubePositions.SetAsFirstSibling();
        cubePositions.localPosition = Vector3.zero;

        Debug.Log(cubesParent.name);
        
        score = 0;
        scoreDisplay.text = "0";

        // On the first round there is no child 1; GetChild throws and the exception is only
        // logged.
        try
        {
            Debug.Log(cubesParent.GetChild(0).name);
            cubesParent.GetChild(1).gameObject.SetActive(false);
            Destroy(cubesParent.GetChild(1).gameObject);
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }

        transform.position = camStartPos;

        startColorValue = UnityEngine.Random.Range(0, 1f);

        // The count runs 0, 1, 2, 3; at 3 an interstitial shows and the count resets.
        numberOfReplays++;

        if (numberOfReplays >= 3)
        {
            numberOfReplays = 0;

            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts","Stack");
        }

        Invoke("GenerateCubeDelayed", 0.5f);

        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("callFlurry_single", new object[] { "MiniGameStarted: Stack" });
                }
            }
        }
    }

    void GenerateCubeDelayed()
    {
        // Each of these calls, and GenerateCube, increments cubeCtrl, so the first block gets
        // cubeCtrl 3 and sorting order 4.
        RandomizeColor(cube);
        RandomizeColor(cubesParent.gameObject);
        GenerateCube();
    }

    void Update()
    {
        // A step of deltaTime is 1 unit/s, so the object rises about one unit per block; it halts
        // while timeScale is 0.
        if(cubeCtrl > 6 && timer <= 1)
        {
            timer += Time.deltaTime;
            transform.position= Vector3.MoveTowards(transform.position, transform.position + Vector3.up, Time.deltaTime);
        }

        // Escape leaves from the start menu. During play it pauses and opens the exit menu, and it
        // resumes when that menu is open. On game over it opens the exit menu without pausing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (startMenu.activeSelf)
            {
                GoHome();
            }
            else if (gameMenu.activeSelf && !exitMenu.activeSelf)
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

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Colors vertex groups 0–3, 4/5/8/9 and 16–19 from one gradient sample and stores the three
    /// colors for GenerateCube.
    /// </summary>
    public void RandomizeColor(GameObject _cube)
    {
        Mesh mesh = _cube.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        cubeCtrl++;
        _cube.GetComponent<MeshRenderer>().material = cubeMat;
        _cube.GetComponent<MeshRenderer>().sortingOrder = cubeCtrl+1;

        Color[] colors = new Color[vertices.Length];

        // Hue moves by deltaTime/10 and wraps to 0 at 1. Speed gains 5 × deltaTime, about 0.08 at
        // 60 fps.
        startColorValue += Time.deltaTime/10;
        
        cubeSpeed += Time.deltaTime * 5;
        cubeSpeed = Mathf.Clamp(cubeSpeed, 5, 15);

        if (startColorValue >= 1)
        {
            startColorValue = 0;
        }

        cubeColor = cubeGradient.Evaluate(startColorValue);

        Color c = cubeColor;
        // Scaling a Color scales alpha too, so alpha is reset. For grayscale 0.4 the factors are
        // 0.51, 0.75 and 0.6.
        c *= 0.85f * (1-cubeColor.grayscale);
        c.a = 1;

        leftColor = c;

        colors[0] = c;
        colors[1] = c;
        colors[2] = c;
        colors[3] = c;

        c = cubeColor;
        c *=1.25f*(1-cubeColor.grayscale);
        c.a = 1;

        topColor = c;

        colors[4] = c;
        colors[5] = c;
        colors[8] = c;
        colors[9] = c;

        c = cubeColor;
        c *= (1-cubeColor.grayscale);
        c.a = 1;

        rightColor = c;

        colors[16] = c;
        colors[17] = c;
        colors[18] = c;
        colors[19] = c;

        mesh.colors = colors;
    }

    public void GenerateCube()
    {
        timer = 0;

        // After StartGame's Destroy has taken effect, newCube compares equal to null under Unity's
        // ==, so the tower restarts at cubesParent.
        if (newCube == null)
        {
            prevCube = cubesParent;
        }
        else
        {
            prevCube = newCube.transform;
        }

        newCube = Instantiate(cubePrefab);
        newCube.transform.SetParent(prevCube);
        cubePositions.SetParent(prevCube);
        cubePositions.localPosition = Vector3.up;

        // Scale 1 is local, so the new block matches its possibly trimmed parent.
        newCube.transform.localScale = Vector3.one;
        newCube.transform.rotation = prevCube.rotation;
        yOffset = new Vector3(0, (cubeCtrl),0);

        // Range excludes 4, so r is 0–3, one per anchor. The block starts at that anchor's x and
        // z, one unit up.
        int r = UnityEngine.Random.Range(0, 4);

        Transform game =null;
        
        if (r == 0)
        {
            newCube.transform.localPosition = new Vector3(leftUp.transform.localPosition.x, 1, leftUp.transform.localPosition.z);

            game = leftUp;
        }
        else if (r == 1)
        {
            newCube.transform.localPosition = new Vector3(leftDown.transform.localPosition.x,1, leftDown.transform.localPosition.z);

            game = leftDown;
        }
        else if(r==2)
        {
            newCube.transform.localPosition = new Vector3(rightUp.transform.localPosition.x, 1, rightUp.transform.localPosition.z);

            game = rightUp;
        }
        else if(r == 3)
        {
            newCube.transform.localPosition = new Vector3(rightDown.localPosition.x, 1, rightDown.transform.localPosition.z);

            game = rightDown;
        }

        // The anchor needs at least two children; they are the slide ends.
        newCube.GetComponent<CubeScript>().firstTarget = game.GetChild(0);
        newCube.GetComponent<CubeScript>().secondTarget = game.GetChild(1);

        RandomizeColor(newCube);

        newCube.GetComponent<CubeScript>().leftColor = leftColor;
        newCube.GetComponent<CubeScript>().topColor = topColor;
        newCube.GetComponent<CubeScript>().rightColor = rightColor;
    }

    public void GameOver()
    {
        startMenu.SetActive(false);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(true);
        exitMenu.SetActive(false);

        gameOverCoindDispay.text = score.ToString();

        // One diamond per ten points, rounded down: 27 gives 2.
        diamonds = Mathf.FloorToInt(score * 0.1f);
        gameOverDiamondDispay.text= diamonds.ToString();

        effectsAsrc.PlayOneShot(gameOverSound);
        StartCoroutine(WindDelaySound());
    }

    public void WatchVideo()
    {
        // Repeated presses within 0.5 s collapse into one call.
        CancelInvoke("DelayAddForWatchVideo");
        Invoke("DelayAddForWatchVideo",0.5f);
    }

    void DelayAddForWatchVideo()
    {
        watchVideoButton.SetActive(false);
        watchVideoText.SetActive(false);
    }

    public void AddOneScore()
    {
        score++;
        scoreDisplay.text = score.ToString();
    }

    public void GoHome()
    {
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();

        Debug.Log(PlayerPrefs.GetInt("upaliMGames") + "GoHome");
        
        // No ad when leaving just after the first start, or after a start that has just shown one.
        if (numberOfReplays >= 1)
        {
            AdManager.ShowInterstitial();
            AdManager.FlurryStackedEvent("MG_All_Starts","Stack");
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("mainScene");
    }
}
