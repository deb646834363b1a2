/*
 * Runs a portrait mini-game in which a block slides along a chain of tracks and each tap must stop
 * it at the far end of the current one. The player is parented to the current track and moves in
 * its local space, where the code treats ±0.5 as the track's ends. playerCheckPos marks the flush
 * stop and moveToPos the point just past the far end. A tap near the stop trims any overhang,
 * moves the player onto the next track, recomputes both targets and spawns another track. A miss,
 * reaching moveToPos or shrinking too thin ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CubeEscapeMainScript : MonoBehaviour
{
    public Gradient camColor;

    /// <summary>
    /// Static, so the background color position carries over when Replay reloads the scene.
    /// </summary>
    static float colorIndex;

    public AudioSource effectsAsrc;
    public AudioSource musicAsrc;

    public AudioClip clickSound;
    public AudioClip menuInSound;
    public AudioClip rightInCenter;
    public AudioClip gameOverSound;
    public AudioClip playerTapSound;
    public AudioClip cutOffSound;
    public AudioClip diamondCollectedSound;

    public Transform player;       //za pomeranje igraca
    /// <summary>
    /// Both points below are in the current track's local space and are rebuilt each time the
    /// player changes track.
    /// </summary>
    Vector2 playerCheckPos;     //Oko ove pozicije igrac moze da bude kada cekira skaliranje
    Vector2 moveToPos;          //Ka ovde je usmeren igrac
    public GameObject collectableGem;

    public GameObject trackPrefab;
    GameObject newTrack;
    public Transform currentTrack;
    /// <summary>
    /// Half the player's local extent along the track's axis, written h below. The tap tolerance is
    /// twice this, one full player length.
    /// </summary>
    float distanceCheckFactor;

    List<GameObject> tracks;
    int currentTrackIndex;
    /// <summary>
    /// Index in tracks of the oldest track still active. See the pruning in Update.
    /// </summary>
    int trackToDeactivateIndex;

    ParticleSystem playerParticles;
    GameObject scaleUpParticles;

    public GameObject startMenu;
    public GameObject gameMenu;
    public GameObject exitMenu;

    public Text scoreDisplay;
    public Text gemDisplay;

    [Header("GameOver")]
    public GameObject gameOverMenu;
    public Text gameOverCoindDispay;
    public Text gameOverDiamondDispay;

    int score;
    int diamonds;

    Camera cam;

    /// <summary>
    /// Static, so it survives the scene reload in Replay. The new instance's Start reads it and
    /// starts play at once.
    /// </summary>
    static bool replay;

    /// <summary>
    /// Set once setup runs, and gates the background color cycling.
    /// </summary>
    bool prosaoInum;

    float moveSpeed;
    float distance;

    public static bool gameOn;
    bool emitedPaticles;

    public GameObject watchVideoButton;
    public GameObject watchVideoText;

    private void Awake()
    {
        if (!Application.isEditor)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    IEnumerator Start()
    {
        // Setup waits 0.12 s, and until then the color cycling in Update is skipped.
        yield return new WaitForSeconds(0.12f);

        prosaoInum = true;

        // SetParent keeps the player's world pose, so its local position and scale are now in the
        // track's units.
        player.SetParent(currentTrack);

        distanceCheckFactor = player.localScale.y * 0.5f;

        // Places the player flush with the low end along the longer axis. With h = 0.1 it sits at
        // -0.4, its edge on -0.5.
        if (currentTrack.localScale.y > currentTrack.localScale.x)
        {
            player.localPosition = new Vector2(0, -0.5f + distanceCheckFactor);
        }
        else
        {
            player.localPosition = new Vector2(-0.5f + distanceCheckFactor, 0);
        }

        // Example for a vertical track with h = 0.1 and the player at -0.4: the check point is
        // 0.4, flush with the top end, and moveToPos is 0.6, where the player has slid fully off.
        if (currentTrack.localScale.y > currentTrack.localScale.x)      //Vertikalne platforme
        {
            if (player.localPosition.y > 0)
            {
                playerCheckPos = new Vector2(0, -0.5f + distanceCheckFactor);
                moveToPos = new Vector2(0, -0.5f - distanceCheckFactor);
            }
            else
            {
                playerCheckPos = new Vector2(0, 0.5f - distanceCheckFactor);
                moveToPos = new Vector2(0, 0.5f + distanceCheckFactor);
            }
        }
        else // x > y             Horizontalne platforme
        {
            if (player.localPosition.x > 0)
            {
                playerCheckPos = new Vector2(-0.5f + distanceCheckFactor, 0);
                moveToPos = new Vector2(-0.5f - distanceCheckFactor, 0);
            }
            else
            {
                playerCheckPos = new Vector2(0.5f - distanceCheckFactor, 0);
                moveToPos = new Vector2(0.5f + distanceCheckFactor, 0);
            }
        }

        startMenu.SetActive(true);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(false);

        score = 0;
        diamonds = 0;
        // The starting track is entry 0, and GenerateNewTrack below adds its successor as entry 1.
        tracks = new List<GameObject>();
        tracks.Add(currentTrack.gameObject);
        currentTrackIndex = 0;
        trackToDeactivateIndex = 0;

        moveSpeed = 0.5f;

        playerParticles = player.GetChild(0).GetComponent<ParticleSystem>();
        scaleUpParticles = player.GetChild(1).gameObject;
        scaleUpParticles.SetActive(false);

        gameOn = false;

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

        cam = GetComponent<Camera>();

        collectableGem.SetActive(false);
        // The gem starts hidden, so the first GenerateNewTrack may place it.
        GenerateNewTrack();

        if (replay)
        {
            StartGame();
        }
    }

    public void StartGame()
    {
        replay = false;
        gameOn = true;
        scoreDisplay.text = "0";
        gemDisplay.text = "0";
        startMenu.SetActive(false);
        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
    }

    void GenerateNewTrack()
    {
        // Created as a child of the current track so the local position and scale below are in its
        // units. It is unparented at the end with its world pose kept.
        newTrack = Instantiate(trackPrefab, currentTrack);
        tracks.Add(newTrack);

        float newScale = Random.Range(7f, 12f);
        float newDirection = 1;

        if (Random.Range(0, 2) == 0)
        {
            newDirection = 1;
        }
        else
        {
            newDirection = -1;
        }

        float yModif = 0;
        float xModif = 0;

        // When the current track is the taller one, the new track is laid across it. Its length
        // newScale runs along x and its thickness matches the player's local height.
        if (currentTrack.localScale.y > currentTrack.localScale.x)  //Horizontalna platforma
        {
            newTrack.transform.localScale = new Vector2(newScale, player.localScale.y);

            distanceCheckFactor = player.localScale.y * 0.5f;
            // The new track sits at the end the player is heading for. A player below the centre
            // is bound for the top, so yModif is 0.5 - h, the same height as its check point.
            if (player.localPosition.y < 0)
            {
                yModif = 0.5f - distanceCheckFactor;
            }
            else
            {
                yModif = -0.5f + distanceCheckFactor;
            }

            // Offsets the track so one end lies on the current track's edge. With newScale 8 and
            // direction 1 the centre is 3.5, so the track spans -0.5 to 7.5 and branches to the
            // right.
            newTrack.transform.localPosition = new Vector2((newScale * 0.5f - 0.5f) * newDirection, yModif);
        }
        else
        {
            newTrack.transform.localScale = new Vector2(player.localScale.x, newScale);

            distanceCheckFactor = player.localScale.x * 0.5f;
            if (player.localPosition.x < 0)
            {
                xModif = 0.5f - distanceCheckFactor;
            }
            else
            {
                xModif = -0.5f + distanceCheckFactor;
            }

            newTrack.transform.localPosition = new Vector2(xModif, (newScale * 0.5f - 0.5f) * newDirection);
        }

        // A gem spawns only if none is active and the player is thicker than 0.2 in world units.
        // Random.Range(0,100) < 10 gives a 10% chance, and the gem is sized to 75% of the player's
        // thinner side, at the new track's centre.
        if (!collectableGem.activeInHierarchy)
        {
            if (Mathf.Min(player.lossyScale.x, player.lossyScale.y) > 0.2f)
            {
                if (Random.Range(0, 100) < 10)
                {
                    collectableGem.transform.localScale = new Vector2(Mathf.Min(player.lossyScale.x, player.lossyScale.y) * 0.75f, Mathf.Min(player.lossyScale.x, player.lossyScale.y) * 0.75f);
                    collectableGem.transform.position = newTrack.transform.position;
                    collectableGem.SetActive(true);
                }
            }
        }
        newTrack.transform.SetParent(null);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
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
                exitMenu.SetActive(true);
            }

            PlayClickSound();
        }

        if (prosaoInum)
        {
            // At 0.025 per second the gradient is walked once every 40 seconds, then the index
            // wraps to 0.
            colorIndex += Time.deltaTime * 0.025f;
            if (colorIndex > 1)
            {
                colorIndex = 0;
            }

            cam.backgroundColor = camColor.Evaluate(colorIndex);
        }

        if (gameOn)
        {
            // Moves in track-local units. While paused, Time.deltaTime is 0, so the player holds
            // still although gameOn stays true.
            player.localPosition = Vector2.MoveTowards(player.localPosition, moveToPos, moveSpeed * Time.deltaTime);
            // The camera follows the player's world x and y, with z fixed at -10.
            transform.position = new Vector3(player.position.x, player.position.y, -10);

            if (!emitedPaticles)
            {
                // Emits one burst once the player passes the stop point in its direction of
                // travel, which runs from the stop point toward moveToPos. A tap resets the flag.
                if (moveToPos.y > playerCheckPos.y || moveToPos.x > playerCheckPos.x)
                {
                    if (player.localPosition.y > playerCheckPos.y || player.localPosition.x > playerCheckPos.x)
                    {
                        playerParticles.Emit(Random.Range(5, 10));
                        emitedPaticles = true;
                    }
                }
                else if (moveToPos.y < playerCheckPos.y || moveToPos.x < playerCheckPos.x)
                {
                    if (player.localPosition.y < playerCheckPos.y || player.localPosition.x < playerCheckPos.x)
                    {
                        playerParticles.Emit(Random.Range(5, 10));
                        emitedPaticles = true;
                    }
                }
            }

            // Reaching moveToPos means the player has left the track without a tap, so the run
            // ends.
            if (Mathf.Approximately(player.localPosition.x, moveToPos.x))
            {
                if (Mathf.Approximately(player.localPosition.y, moveToPos.y))
                {
                    gameOn = false;
                    player.GetComponent<SpriteRenderer>().enabled = false;
                    GameOver();
                }
            }

            // A tap on the exit menu's buttons is not judged while the game is paused.
            if (Input.GetMouseButtonDown(0) && !exitMenu.activeSelf)
            {
                effectsAsrc.PlayOneShot(playerTapSound);
                emitedPaticles = false;
                // Distance from the flush stop. A tap counts while this is under one full player
                // length, 2h.
                distance = Vector2.Distance(player.localPosition, playerCheckPos);

                if (distance < distanceCheckFactor * 2)
                {
                    score++;

                    // A y target different from the current y means vertical travel, because
                    // horizontal tracks keep moveToPos.y equal to the player's y.
                    if (moveToPos.y > player.localPosition.y || moveToPos.y < player.localPosition.y) //Check da li ide horizontalno ili vertikalno
                    {
                        // Within 0.02 counts as perfect: the player snaps to the stop and
                        // ScalePlayerAndTrack adds a bonus. Beyond that, the part outside the stop
                        // band is cut off.
                        if (distance > 0.02f)
                        {
                            // Example with h = 0.1, check y 0.4 (band 0.3 to 0.5) and the player
                            // at 0.45: distance is 0.05, so length drops from 0.2 to 0.15. The
                            // centre moves to 0.5 - 0.075 = 0.425, keeping 0.35 to 0.5 and
                            // trimming the overshoot.
                            if (player.localPosition.y > playerCheckPos.y)
                            {
                                float newPlayerTarget = playerCheckPos.y + distanceCheckFactor;
                                player.localScale = new Vector2(player.localScale.x, player.localScale.y - distance);
                                player.localPosition = new Vector2(player.localPosition.x, newPlayerTarget - player.localScale.y * 0.5f);
                            }
                            else
                            {
                                // When the player is short of the stop, the band's near edge is
                                // the anchor, so the lagging part is trimmed instead.
                                float newPlayerTarget = playerCheckPos.y - distanceCheckFactor;
                                player.localScale = new Vector2(player.localScale.x, player.localScale.y - distance);
                                player.localPosition = new Vector2(player.localPosition.x, newPlayerTarget + player.localScale.y * 0.5f);
                            }

                            playerParticles.Emit(Random.Range(5, 10));

                            effectsAsrc.PlayOneShot(cutOffSound);
                        }
                        else
                        {
                            player.localPosition = playerCheckPos;
                            StartCoroutine(ScalePlayerAndTrack());
                        }

                    }
                    else        //Horizontally
                    {
                        // The same trim as above, along x for horizontal travel.
                        if (distance > 0.02f)
                        {
                            if (player.localPosition.x > playerCheckPos.x)
                            {
                                float newPlayerTarget = playerCheckPos.x + distanceCheckFactor;
                                player.localScale = new Vector2(player.localScale.x - distance, player.localScale.y);
                                player.localPosition = new Vector2(newPlayerTarget - player.localScale.x * 0.5f, player.localPosition.y);
                            }
                            else
                            {
                                float newPlayerTarget = playerCheckPos.x - distanceCheckFactor;
                                player.localScale = new Vector2(player.localScale.x - distance, player.localScale.y);
                                player.localPosition = new Vector2(newPlayerTarget + player.localScale.x * 0.5f, player.localPosition.y);
                            }

                            playerParticles.Emit(Random.Range(5, 10));

                            effectsAsrc.PlayOneShot(cutOffSound);
                        }
                        else
                        {
                            player.localPosition = playerCheckPos;
                            StartCoroutine(ScalePlayerAndTrack());
                        }
                    }

                    // The player now belongs to the new track, with its world pose kept. The
                    // targets below are recomputed in the new track's units, and h comes from the
                    // trimmed size.
                    currentTrack = newTrack.transform;
                    player.SetParent(currentTrack);

                    if (currentTrack.localScale.y > currentTrack.localScale.x)        // Opet uvek vertikalne platforme
                    {
                        distanceCheckFactor = player.localScale.y * 0.5f;
                        // The player heads away from the end it sits at. Its cross-axis coordinate
                        // is kept so the next trim lines up.
                        if (player.localPosition.y > 0)
                        {
                            playerCheckPos = new Vector2(player.localPosition.x, -0.5f + distanceCheckFactor);
                            moveToPos = new Vector2(player.localPosition.x, -0.5f - distanceCheckFactor);
                        }
                        else
                        {
                            playerCheckPos = new Vector2(player.localPosition.x, 0.5f - distanceCheckFactor);
                            moveToPos = new Vector2(player.localPosition.x, 0.5f + distanceCheckFactor);
                        }
                    }
                    else
                    {
                        distanceCheckFactor = player.localScale.x * 0.5f;
                        if (player.localPosition.x > 0)
                        {
                            playerCheckPos = new Vector2(-0.5f + distanceCheckFactor, player.localPosition.y);
                            moveToPos = new Vector2(-0.5f - distanceCheckFactor, player.localPosition.y);
                        }
                        else
                        {
                            playerCheckPos = new Vector2(0.5f - distanceCheckFactor, player.localPosition.y);
                            moveToPos = new Vector2(0.5f + distanceCheckFactor, player.localPosition.y);
                        }
                    }

                    // Speed in local units per second drops as the track gets longer. World length
                    // 10 gives 1 - 10/20 = 0.5, and the run from start to moveToPos is 1 local
                    // unit, so it takes about two seconds.
                    if (currentTrack.lossyScale.x > currentTrack.lossyScale.y)
                    {
                        moveSpeed = 1 - currentTrack.lossyScale.x / 20;
                    }
                    else
                    {
                        moveSpeed = 1 - currentTrack.lossyScale.y / 20;
                    }
                    // Ends the game once either world side of the player falls below 0.05.
                    if (player.lossyScale.x < 0.05f || player.lossyScale.y < 0.05f)
                    {
                        gameOn = false;
                        player.GetComponent<SpriteRenderer>().enabled = false;
                        GameOver();
                    }

                    currentTrackIndex++;

                    // Trace: tracks starts as [T0, T1]. The first good tap makes the index 1 and
                    // adds T2; the second makes it 2, deactivates T0 and adds T3. After that only
                    // the previous, current and next tracks stay active, while the list keeps
                    // every reference.
                    if (currentTrackIndex >= 2)
                    {
                        tracks[trackToDeactivateIndex].gameObject.SetActive(false);
                        trackToDeactivateIndex++;
                    }

                    GenerateNewTrack();
                    scoreDisplay.text = score.ToString();
                }
                else
                {
                    // A tap farther than one player length from the stop ends the game.
                    gameOn = false;
                    player.GetComponent<SpriteRenderer>().enabled = false;
                    GameOver();
                }
            }
        }
    }

    public void ResumeGame()
    {
        exitMenu.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Perfect-stop bonus: adds a second point on top of the tap's, plays a sound, shows
    /// scaleUpParticles for 0.25 s and pulses the camera.
    /// </summary>
    IEnumerator ScalePlayerAndTrack()
    {
        score++;
        effectsAsrc.PlayOneShot(rightInCenter);
        scaleUpParticles.SetActive(true);
        Invoke("DeactiateParticles", 0.25f);

        // Zoom trace from size 5: out to 6.25, then in to 4.875, so each perfect stop leaves the
        // view 2.5% tighter. Both phases move at 20 units per second.
        float targetSize = cam.orthographicSize * 0.975f;
        float zoomOutSize = cam.orthographicSize * 1.25f;

        while (cam.orthographicSize < zoomOutSize)
        {
            cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, zoomOutSize, 20 * Time.deltaTime);
            yield return null;
        }
        while (cam.orthographicSize > targetSize)
        {
            cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, targetSize, 20 * Time.deltaTime);
            yield return null;
        }
    }

    void DeactiateParticles()
    {
        scaleUpParticles.SetActive(false);
    }

    public void GoHome()
    {
        // upaliMGames is set in MiniGameSceneScript's static field and in PlayerPrefs, and saved
        // before leaving. The AdManager calls run on every return home.
        MiniGameSceneScript.upaliMGames = 1;
        PlayerPrefs.SetInt("upaliMGames", 1);
        PlayerPrefs.Save();
        AdManager.ShowInterstitial();
        AdManager.FlurryStackedEvent("MG_All_Starts", "CubeEscape");
        SceneManager.LoadScene("mainScene");
    }

    void GameOver()
    {
        gameOn = false;
        CameraFollow.Instance.ShakeCamera(0.35f, 1.1f);
        CameraFollow.Instance.Vibrate();
        startMenu.SetActive(false);
        gameMenu.SetActive(false);
        gameOverMenu.SetActive(true);
        exitMenu.SetActive(false);
        gameOverCoindDispay.text = score.ToString();
        gameOverDiamondDispay.text = diamonds.ToString();
        effectsAsrc.PlayOneShot(gameOverSound);

        // The game-over clip plays at once and the menu clip follows 0.2 s later through
        // WindDelaySound.
        StartCoroutine(WindDelaySound());
    }

    public void WatchVideo()
    {

    }

    void DelayAddForWatchVideo()
    {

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

    public void Replay()
    {
        // Set before the reload so the new instance's Start skips the start menu. LoadScene
        // completes on a later frame, so the code after it still runs now.
        replay = true;
        SceneManager.LoadScene("CubeEscape");

        // Calls callFlurry_single on the current Android activity, and is skipped in the editor.
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callFlurry_single", "MiniGameStarted: CubeEscape");
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.name == "Diamond")
        {
            // Hiding the gem also lets it spawn again, since GenerateNewTrack places one only
            // while none is active.
            coll.gameObject.SetActive(false);
            diamonds++;
            gemDisplay.text = diamonds.ToString();
            effectsAsrc.PlayOneShot(diamondCollectedSound);
        }
    }
}
