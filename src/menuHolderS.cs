/*
 * Runs a menu screen that shows one child of menuHolder at a time; RightBut and leftButton cycle
 * through the children with wraparound. It also runs a weapon image carousel whose index is saved
 * under the PlayerPrefs key "weaponPosition". For indices above 14, a reward panel appears unless
 * "gunUnlocked" plus that index is stored as 1. Video availability arrives through
 * IzAS_statusRewardVideo, which sets imaRewardVideo. PrikaziRewardVideo shows a video only while
 * that flag is true, and IzAS_OdgledaoVideo unlocks the current weapon. nextWeapon and prevWeapon
 * skip part of indices 0–7 depending on dailyScript.dayOutOfSeven. Other buttons forward share,
 * rate, more and banner requests to the Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class menuHolderS : MonoBehaviour
{

    /// <summary>
    /// 1-based index of the visible child. menuTotal holds the child count that Start computes.
    /// </summary>
    public int menuInterger;
    public int menuTotal;
    public GameObject menuHolder;
    public GameObject Menu;
    public GameObject Splash;
    public Sprite[] weaponsImages;
    /// <summary>
    /// Static and shared. Loaded from PlayerPrefs in OnEnable and saved again on each switch.
    /// </summary>
    public static int weaponPosition;
    public GameObject ImageToChange;
    Animator weaponA;
    AudioSource weaponAud;
    public AudioClip swapW;
    /// <summary>
    /// Written only by IzAS_statusRewardVideo. DaLiImaVideo returns its value as it stands when
    /// called.
    /// </summary>
    public static bool imaRewardVideo;
    public static bool unlockWeapon;
    public GameObject rewardPanel;
    public GameObject NoVideoPanel;
    /// <summary>
    /// Number of indices jumped over between the daily range and index 7, computed as 8 -
    /// dayOutOfSeven.
    /// </summary>
    int preskociRewardZakljucana;
    int kojeOruzje;

    void Awake()
    {
        Instance = this;
    }


    void OnEnable()
    {
        weaponPosition = PlayerPrefs.GetInt("weaponPosition");
        // The stored index is used directly into weaponsImages; a missing key gives 0.
        ImageToChange.GetComponent<Image>().sprite = weaponsImages[weaponPosition];
        weaponA = ImageToChange.GetComponent<Animator>();
        weaponAud = ImageToChange.GetComponent<AudioSource>();
        // The swap animation starts 1.3 s after enabling.
        Invoke("animWeaponImgOnEnable", 1.3f);


        // Indices 0–14 never show the reward panel; higher indices go through the unlock check.
        if (weaponPosition > 14)
            {
                checkRewardWeapons();
            }
            else
            {
                Debug.Log("oruzje je otkljucano vec");
                rewardPanel.SetActive(false);
            }
        
        int i = 0;
        foreach (Transform menu in menuHolder.transform)
        {
            i++;
            if (menuInterger == i)
            {
                menu.gameObject.SetActive(true);
            }
            else
            {
                menu.gameObject.SetActive(false);
            }
        }
    }

    void animWeaponImgOnEnable()
    {
        weaponA = ImageToChange.GetComponent<Animator>();
        weaponA.Play("weaponChangeAnim");
    }

    public void checkRewardWeapons()
    {
        // A missing key reads as 0, so a weapon stays locked until Unlock writes 1.
        if (PlayerPrefs.GetInt("gunUnlocked" + weaponPosition) == 0)
        {
            rewardPanel.SetActive(true);
            // Requests availability again. imaRewardVideo changes only when IzAS_statusRewardVideo
            // runs.
            CheckIfVideoAvailable();
        }
        else
        {
            Debug.Log("oruzje je otkljucano vec");
            rewardPanel.SetActive(false);
        }
    }

    void Start()
    {
        // Resets to the first child and counts the children into menuTotal, which the wraparound
        // in RightBut and leftButton uses.
        menuInterger = 1;
        menuTotal = 0;
        int i = 0;
        foreach (Transform menu in menuHolder.transform)
        {
           
            menuTotal += 1;
            i++;
            if (menuInterger == i)
            {
                menu.gameObject.SetActive(true);
            }
            else
            {
                menu.gameObject.SetActive(false);
            }
        }
       
    }

    public void playSnd()
    {
        weaponAud.PlayOneShot(swapW);
        Debug.Log("Prolazi zvuk");
    }

    public void nextWeapon()
    {
        
        // Within 0–6, the index just below dayOutOfSeven jumps to 7. For example, on day 3 index 2
        // gains 8 - 3 = 5 and lands on 7, skipping 3–6.
        if (weaponPosition >= 0 && weaponPosition <= 6)
        {
            preskociRewardZakljucana = 8 - dailyScript.dayOutOfSeven;
            Debug.Log("preskociRewardZakljucana je " + preskociRewardZakljucana);
            if (weaponPosition == (dailyScript.dayOutOfSeven - 1))
            {
                weaponPosition += preskociRewardZakljucana;
            }
            else
            {
                weaponPosition += 1;
            }
        }
        else
        {
            weaponPosition += 1;
        }

        // Stepping past the last image wraps back to 0.
        if (weaponPosition > (weaponsImages.Length - 1))
        {
			weaponPosition = 0;
        }

        Debug.Log("weaponPosition je " + weaponPosition);

        PlayerPrefs.SetInt("weaponPosition", weaponPosition);
        PlayerPrefs.Save();
        weaponA.StopPlayback();
        weaponA.Play("weaponChangeAnim");
        ImageToChange.GetComponent<Image>().sprite = weaponsImages[weaponPosition];
        weaponAud.PlayOneShot(swapW);
        // Same unlock check as OnEnable, applied to the new index.
        if (weaponPosition > 14)
        {
           checkRewardWeapons();
        }
        else
        {
            rewardPanel.SetActive(false);
        }
    }

    public void prevWeapon()
    {
        // Mirror of the forward jump: on day 3, 7 minus 5 returns to 2.
        if (weaponPosition == 7)
        {
            preskociRewardZakljucana = 8 - dailyScript.dayOutOfSeven;
            Debug.Log("preskociRewardZakljucana je " + preskociRewardZakljucana);
            weaponPosition -= preskociRewardZakljucana;
        }
        else
        {
            weaponPosition -= 1;
        }

        // Stepping below 0 wraps to the last image.
        if(weaponPosition < 0)
        {
            weaponPosition = weaponsImages.Length - 1;
        }

        Debug.Log("weaponPosition je " + weaponPosition);

        PlayerPrefs.SetInt("weaponPosition", weaponPosition);
        PlayerPrefs.Save();
        weaponA.StopPlayback();
        weaponA.Play("weaponChangeAnim");
        ImageToChange.GetComponent<Image>().sprite = weaponsImages[weaponPosition];
        weaponAud.PlayOneShot(swapW);
        if (weaponPosition > 14) 
			{
                    checkRewardWeapons();
			}
            else
            {
                Debug.Log("oruzje je otkljucano vec");
                rewardPanel.SetActive(false);
            }
    }

    //Banner
	public void Showbanner()
	{
       
		Debug.Log("ShowBanner");
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowBanner", string.Empty);
				}
			}
		}
		
	}


    // Reward Video
    public void CheckIfVideoAvailable()
    {
        DaLiImaVideo();
    }

    /// <summary>
    /// Static: it makes the Java request and returns the flag's current value.
    /// </summary>
    public static bool DaLiImaVideo()
    {
        Debug.Log("DaLiImaVideo");
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ImaLiVideoReward", string.Empty);
                }
            }
        }
        return imaRewardVideo;
    }

    public void PrikaziRewardVideo()
    {
        // When the flag is false, NoVideoPanel opens and availability is requested again.
        if (imaRewardVideo)
        {
            if (!Application.isEditor)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("ShowRewardVide0", string.Empty);
                    }
                }
            }
        }
        else
        {
            NoVideoPanel.SetActive(true);
            CheckIfVideoAvailable();
        }

    }

    public void IzAS_statusRewardVideo(string ima)
    {
        Debug.Log("IZ_AS_DaLiImaVideo");
        // Only the exact string "ima" means a video is available; any other value sets the flag
        // false.
        if (ima.Equals("ima"))
        {
            Debug.Log("Udje li u IZ_AS_DaLiImaVideo then grana");
            imaRewardVideo = true;
            Debug.Log("IZ_AS_DaLiImaVideo u da grani imaVideo: " + imaRewardVideo);

        }
        else
        {
            Debug.Log("Udje li u IZ_AS_DaLiImaVideo else grana");
            imaRewardVideo = false;
            Debug.Log("IZ_AS_DaLiImaVideo u ne grani imaVideo: " + imaRewardVideo);
        }
    }

    public void onIncomplete(string ima)
    {
        // Nothing is unlocked here. Availability is rechecked after 0.75 s through an Invoke by
        // method name.
        Invoke("CheckIfVideoAvailable", 0.75f);
        Debug.Log("PREKINUO VIDEO_________ne otkljucavaj nista");
    }

    public void IzAS_OdgledaoVideo(string ima)
    {
        Debug.Log("IZ_AS_OdgledanVideo________ovde otkljucaj oruzje");
        Debug.Log(ima + "logE");
        // Availability is rechecked after 1.3 s, while Unlock runs at once.
        Invoke("CheckIfVideoAvailable", 1.3f);
        Unlock();
    }

	public void Unlock()
	{
        // The key uses the current weaponPosition. Index 16, for example, writes gunUnlocked16 =
        // 1.
        PlayerPrefs.SetInt("gunUnlocked" + weaponPosition, 1);
        PlayerPrefs.Save();
        StartCoroutine(_UnlockDelay());
        // StartCoroutine returns at the first yield, so this 1-based number (16 becomes 17) is set
        // before the coroutine logs it one second later.
        kojeOruzje = weaponPosition + 1;
        Debug.Log("kojeOruzje je  " + kojeOruzje);
	}

	IEnumerator _UnlockDelay()
	{
		yield return new WaitForSeconds(1f);
        // The panel hides only after the one-second wait.
        rewardPanel.SetActive(false);
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("callFlurry_single", "Reward_Unlock: " + kojeOruzje);
				}
			}
		}
        Debug.Log("Oruzje otkljucano");
    }






    /// <summary>
    /// Assigned in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static menuHolderS Instance = null;

    public void RightBut()
    {

        // On the last child, stepping right wraps to child 1.
        if (menuTotal == menuInterger)
        {
            menuInterger = 1;
        }
        else
        {
            menuInterger += 1;
        }

        int i = 0;
        foreach (Transform menu in menuHolder.transform)
        {
            i++;
            if (menuInterger == i)
            {
                menu.gameObject.SetActive(true);
            }
            else
            {
                menu.gameObject.SetActive(false);
            }
        }
    }

    public void leftButton()
    {
        // On child 1, stepping left wraps to menuTotal.
        if (menuInterger == 1)
        {
            menuInterger = menuTotal;
        }
        else
        {
            menuInterger -= 1;
        }

        int i = 0;
        foreach (Transform menu in menuHolder.transform)
        {
            i++;
            if (menuInterger == i)
            {
                menu.gameObject.SetActive(true);
            }
            else
            {
                menu.gameObject.SetActive(false);
            }
        }
    }

    public void splashClose()
    {
    }

	public void Otvori_URL(string url)
	{
		Application.OpenURL(url);
	}

    public void share()
    {
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("Share", string.Empty);
				}
			}
		}
    }

    public void rate()
    {
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("Rate", string.Empty);
				}
			}
		}
    }

    public void more()
    {
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("More", string.Empty);
				}
			}
		}
    }


}
