/*
 * Runs a seven-step daily unlock. The reached day is kept in PlayerPrefs under redniDan and
 * mirrored in the static dayOutOfSeven, and the last play time is kept under LastPlayDate. Start
 * compares that time with now: when the whole-day gap is non-zero and fewer than seven days are
 * reached, it invokes dayCheck, which advances the day, saves the time, unlocks that many slots
 * and moves the marker. Otherwise it asks the Android activity for a banner. pozicije, locksGOS,
 * claimBtns and dailyText are indexed by day minus one, so each needs at least seven entries.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;

public class dailyScript : MonoBehaviour {
	/// <summary>
	/// Marker x positions, indexed by day minus one.
	/// </summary>
	public float[] pozicije;
	/// <summary>
	/// Per-day lock objects; the first child of each one's parent holds the animator played on
	/// unlock.
	/// </summary>
	public GameObject[] locksGOS;
	public GameObject[] claimBtns;
	private int poz;

	public Transform holdGO;

	private GameObject go;
	private int locEmitter;

	public GameObject DailyPanel;



	public Text[] dailyText;



	private int totalDaysPlayed;
	/// <summary>
	/// Counts down from 7 under the PlayerPrefs key daysLeft as days advance.
	/// </summary>
	private int daysLeft=7;

	/// <summary>
	/// Static mirror of redniDan; explosion reads it when its delayed call runs.
	/// </summary>
	public static int dayOutOfSeven;
	private float posX;


	public AudioClip explSound;
	public AudioClip emitterSound;
	public AudioClip clickSnd;

	public Color darkenC;
	public Color whiteC;

	void Start () {
		dayOutOfSeven = PlayerPrefs.GetInt ("redniDan", 0);
		string tempString = "LastPlayDate";
        string lastPlayDateString = PlayerPrefs.GetString (tempString);

		if (string.IsNullOrEmpty (lastPlayDateString)) {

			// A missing date falls back to 1970, so the first launch always counts as a new day.
			lastPlayDateString = Convert.ToString (new DateTime (1970, 1, 1, 0, 0, 0));
			// Set to 1 only on a run with no saved date.
			PlayerPrefs.SetInt ("upaliMGames", 1);
			PlayerPrefs.Save ();
		} else {
			lastPlayDateString = PlayerPrefs.GetString (tempString);
		}
		DateTime lastPlayDate = ReadDate (lastPlayDateString);
		DateTime currentTime = System.DateTime.Now;
		TimeSpan timeDifference = currentTime.Subtract (lastPlayDate);
		// Once seven days are reached, dayCheck is never scheduled again and only the banner is
		// requested.
		if (dayOutOfSeven < 7) {
			// Days truncates toward zero: 23 hours since the last save gives 0 and no advance, and
			// 25 hours gives 1. A clock moved back by more than a day gives a negative value,
			// which also advances.
			if (timeDifference.Days != 0) {
				menuHolderS.Instance.Splash.SetActive(false);
				// The 0.1 s delay makes dayCheck run in a later frame, after this frame's Start
				// calls.
				Invoke ("dayCheck", 0.1f);
				print ("dayCheck prolazi");
			} else {
				ShowBanner ();
				print ("else ShowBanner");
			}
		}
		else{
			ShowBanner ();
		}
		print("dayOutOfSeven je " + dayOutOfSeven);
	}

	/// <summary>
	/// The date is stored in the round-trip format, which reads the same under any language or
	/// region; a date stored earlier in the device's own format is read as before.
	/// </summary>
	static DateTime ReadDate (string date) {
		DateTime read;
		if (DateTime.TryParseExact (date, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out read))
			return read;
		return Convert.ToDateTime (date);
	}

	/// <summary>
	/// Spawns Circle_Emitter_REW at the local origin of holdGO's child number integ, destroys it
	/// after 1 s, and stores integ minus one as weaponPosition. For example, integ 3 uses child 3
	/// and weaponPosition 2. claimFunction follows after 1 s.
	/// </summary>
	public void checkPosition(int integ){
		locEmitter = integ;
		poz = integ - 1;
		go = Instantiate (Resources.Load ("Circle_Emitter_REW")) as GameObject;
		go.transform.parent = holdGO.GetChild (locEmitter);
		go.transform.localPosition = new Vector3 (0, 0, 0);
		go.SetActive(true);
		Destroy (go, 1f);

		menuHolderS.weaponPosition = poz;


		emitterSndFun ();
		Invoke ("claimFunction",1);

	}

	/// <summary>
	/// Closes Splash and the daily panel, opens Menu and schedules setsprite.
	/// </summary>
	public void claimFunction(){
		menuHolderS.Instance.Splash.SetActive(false);

		menuHolderS.Instance.Menu.SetActive(true);
		DailyPanel.SetActive (false);
		clickSndFun ();
		sendToLocation ();
	}

	public void sendToLocation(){
		Invoke ("setsprite", 0.3f);
	}

	/// <summary>
	/// Reads weaponPosition when it runs 0.3 s later, so any change made in between is what shows.
	/// </summary>
	void setsprite(){
		print ("Prodje liiiii!!!!");
		menuHolderS.Instance.ImageToChange.GetComponent<Image> ().sprite = menuHolderS.Instance.weaponsImages [menuHolderS.weaponPosition];
	}

	/// <summary>
	/// Rebuilds the opened state from redniDan: every slot up to that day is unlocked and labelled
	/// Use. weaponPosition gets the day count itself, whereas checkPosition stores its argument
	/// minus one. Requires redniDan of at least 1, since pozicije and claimBtns are read at day
	/// minus one.
	/// </summary>
	public void checkPosOpen(){
		dayOutOfSeven = PlayerPrefs.GetInt ("redniDan", 0);
		poz = dayOutOfSeven;
		menuHolderS.weaponPosition = poz;



		for (int i = 0; i < dayOutOfSeven; i++) {


			locksGOS [i].transform.parent.transform.GetChild (0).gameObject.GetComponent<Animator>().Play("dailyWeaponIdle");
			claimBtns[dayOutOfSeven - 1].GetComponent<Animator> ().Play ("claimBtnAnimIdle");
			claimBtns[i].GetComponent<Image> ().color = whiteC;

			locksGOS [i].SetActive (false);
			dailyText [i].text = "Use";

		}
		posX = pozicije [dayOutOfSeven - 1];
		DailyPanel.transform.GetChild (0).transform.GetChild (0).gameObject.transform.localPosition = new Vector3 (posX, -235, 0);
		AdManager.FlurryStackedEvent ("rewarded btn click ", Convert.ToString(dayOutOfSeven));
	}


/// <summary>
/// Advances at most one day per run, however large the gap. For example, redniDan 2 becomes 3,
/// reward2 is set, the marker moves to pozicije[2] and slots 0 to 2 unlock. dailyText 0 and 1 then
/// read Use, and explosion marks slot 2 after 0.5 s.
/// </summary>
public void dayCheck ()
{
		string tempString = "LastPlayDate";
	string lastPlayDateString = PlayerPrefs.GetString (tempString);

		if (string.IsNullOrEmpty (lastPlayDateString)) {

			lastPlayDateString = Convert.ToString (new DateTime (1970, 1, 1, 0, 0, 0));
		} else {
			lastPlayDateString = PlayerPrefs.GetString (tempString);
		}
		daysLeft = PlayerPrefs.GetInt ("daysLeft", 7);
		DateTime lastPlayDate = ReadDate (lastPlayDateString);
		DateTime currentTime = System.DateTime.Now;
		TimeSpan timeDifference = currentTime.Subtract (lastPlayDate);
				if (timeDifference.Days != 0) {
						// A gap of exactly one day and any other non-zero gap differ only in
						// extras: the other branch also logs an AdManager event, always hides
						// Splash, uses z -10 instead of 10 and plays more claimBtnAnim animations.
						if (timeDifference.Days == 1) {
								totalDaysPlayed++;
								dayOutOfSeven = PlayerPrefs.GetInt ("redniDan", 0);
								if (dayOutOfSeven < 7) {
										menuHolderS.Instance.Splash.SetActive (false);
										
										dayOutOfSeven++;
										PlayerPrefs.SetInt ("redniDan", dayOutOfSeven);
										PlayerPrefs.Save ();
										daysLeft--;
										PlayerPrefs.SetInt ("daysLeft", daysLeft);
										PlayerPrefs.Save ();
										// Saved in the round-trip format so that ReadDate's exact
										// parse succeeds next time.
										string lastPlayDateStrin = currentTime.ToString ("o");
										PlayerPrefs.SetString (tempString, lastPlayDateStrin);
										PlayerPrefs.Save ();
										DailyPanel.SetActive (true);
										int prevDay = dayOutOfSeven - 1;
										PlayerPrefs.SetInt ("reward" + prevDay, 1);
										posX = pozicije [dayOutOfSeven - 1];
										DailyPanel.transform.GetChild (0).transform.GetChild (0).gameObject.transform.localPosition = new Vector3 (posX, -235, 10);
										for (int i = 0; i < dayOutOfSeven; i++) {
												locksGOS [i].transform.parent.transform.GetChild (0).gameObject.GetComponent<Animator> ().Play ("dailyWeaponIdle");
												claimBtns [i].GetComponent<Image> ().color = whiteC;

												locksGOS [i].SetActive (false);
												if (i > 0) {
														dailyText [i - 1].text = "Use";
														claimBtns [prevDay].GetComponent<Image> ().color = whiteC;
														claimBtns [prevDay].GetComponent<Animator> ().Play ("claimBtnAnim");
												}
										}
										Invoke ("explosion", 0.5f);

										


								}

						} else {
								menuHolderS.Instance.Splash.SetActive (false);
								totalDaysPlayed++;
								dayOutOfSeven = PlayerPrefs.GetInt ("redniDan", 0);
								if (dayOutOfSeven < 7) {
										dayOutOfSeven++;
										PlayerPrefs.SetInt ("redniDan", dayOutOfSeven);
										PlayerPrefs.Save ();
										string lastPlayDateStrin = currentTime.ToString ("o");
										PlayerPrefs.SetString (tempString, lastPlayDateStrin);
										daysLeft--;
										PlayerPrefs.SetInt ("daysLeft", daysLeft);
										PlayerPrefs.Save ();
										AdManager.FlurryStackedEvent ("rewarded weapon ", Convert.ToString(dayOutOfSeven));
										DailyPanel.SetActive (true);
										int prevDay = dayOutOfSeven - 1;
										PlayerPrefs.SetInt ("reward" + prevDay, 1);								
										posX = pozicije [dayOutOfSeven - 1];
										DailyPanel.transform.GetChild (0).transform.GetChild (0).gameObject.transform.localPosition = new Vector3 (posX, -235, -10);
										for (int i = 0; i < dayOutOfSeven; i++) {
												locksGOS [i].transform.parent.transform.GetChild (0).gameObject.GetComponent<Animator> ().Play ("dailyWeaponIdle");

												claimBtns [i].GetComponent<Image> ().color = whiteC;
												claimBtns [prevDay].GetComponent<Animator> ().Play ("claimBtnAnim");

												locksGOS [i].SetActive (false);
												if (i > 0) {
				

														dailyText [i - 1].text = "Use";

														claimBtns [prevDay].GetComponent<Image> ().color = whiteC;
							
							
														locksGOS [i].transform.parent.transform.GetChild (2).gameObject.GetComponent<Animator> ().Play ("claimBtnAnim");
												}
										}
										Invoke ("explosion", 0.5f);


								}
						}
				} else {
		// Less than a whole day since the last save: the panel stays hidden and daysLeft is
		// written back unchanged.
		DailyPanel.SetActive (false);

		daysLeft = PlayerPrefs.GetInt ("daysLeft", 7);
							
							PlayerPrefs.SetInt ("daysLeft", daysLeft);
							PlayerPrefs.Save ();

					}
}

	/// <summary>
	/// Activates the first child of the newest day's label and plays the explosion clip.
	/// </summary>
	void explosion(){
	dailyText [dayOutOfSeven - 1].transform.GetChild (0).gameObject.SetActive (true);
		exposionSndFun ();
	}


	/// <summary>
	/// PlayOneShot lets these clips overlap on this object's single AudioSource.
	/// </summary>
	public void emitterSndFun ()
	{
		AudioSource sndClickk = gameObject.GetComponent<AudioSource> ();
		sndClickk.PlayOneShot (emitterSound);

	}

	public void exposionSndFun ()
	{
		AudioSource sndClickk = gameObject.GetComponent<AudioSource> ();
		sndClickk.PlayOneShot (explSound);

	}

	public void clickSndFun ()
	{
		AudioSource sndClickk = gameObject.GetComponent<AudioSource> ();
		sndClickk.PlayOneShot (clickSnd);

	}
	/// <summary>
	/// Outside the editor, asks the Android activity to show its banner through a method called by
	/// name.
	/// </summary>
	void ShowBanner(){
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowBanner",string.Empty);

				}
			}
		}
	}

	public void HideBanner(){
		if (!Application.isEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("HideBanner",string.Empty);

				}
			}
		}
	}
}
