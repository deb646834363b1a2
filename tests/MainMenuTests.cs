/*
 * Drives the main scene built by Program.BuildMainScene through its screens: splash, menu and toy
 * screen, the back key, the toy menu's pages and holders, the weapon browser, reward videos, the
 * daily reward and the toy screen's buttons. Most tests start from MainScene, which clears stored
 * data, stores now as LastPlayDate so that the daily panel stays shut, builds the scene and waits
 * a second; ToMenu and OpenToy then tap through, waiting two seconds each for transitions. State
 * shared across screens lives in statics such as _TheGame.MenuInt, ToyInt and menuSlide and
 * menuHolderS.weaponPosition, and in PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main scene's screens, back key and menus, on the example's scene building.</summary>
public class MainMenuTests
{
	static void MainScene()
	{
		Build.Reset();
		// A LastPlayDate of now counts as the same day, which DailyRewardRules shows keeps the
		// panel closed and the splash up.
		PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now));
		Program.BuildMainScene();
		Host.Seconds(1);
	}

	static void ToMenu() { Build.Tap(Program.SplashTap); Host.Seconds(2); }
	static void OpenToy() { UnityEngine.Object.FindObjectOfType<buttonStart>().selectButton(); Host.Seconds(2); }

	[Fact]
	public void SplashMenuToyAndBack()
	{
		MainScene();
		Assert.True(Program.Splash.activeSelf);
		ToMenu();
		Assert.Equal(1, _TheGame.MenuInt);
		Assert.True(Program.Menu.activeSelf);
		Assert.False(Program.Splash.activeSelf);

		OpenToy();
		GameObject toy = GameObject.Find("ToyInst(Clone)");
		Assert.Same(Program.Game.transform, toy.transform.parent);
		Assert.NotNull(toy.GetComponentInChildren<control>());
		// Tapping magacin, metak, metak, then magacin leaves the toy's counter at 2.
		foreach (string part in new[] { "magacin", "metak", "metak", "magacin" }) { Build.Tap(part); Host.Seconds(1); }
		Assert.Equal("2", toy.GetComponent<_toyInst>().text.GetComponent<TextMesh>().text);

		Build.Tap("back");
		Host.Seconds(1);
		Assert.Null(GameObject.Find("ToyInst(Clone)"));
		Assert.True(Program.Menu.activeSelf);

		// Every third toy opened asks for an interstitial.
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		// The first open above counts as one, so the third open is the first to ask for
		// Eclipse_Reklame.
		OpenToy(); Build.Tap("back"); Host.Seconds(1);
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		OpenToy();
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}

	[Fact]
	public void BackKeyClosesOverlaysInOrderThenStepsBackThenExits()
	{
		MainScene();
		ToMenu();
		Program.Game.MoreGames1.SetActive(true);
		Program.Game.MiniGames2.SetActive(true);
		Program.Game.NoVideoPanel.SetActive(true);
		PlayerPrefs.SetInt("upaliMGames", 1);
		// Each Escape closes one layer: MoreGames1 first, then MiniGames2 (storing upaliMGames 0),
		// then NoVideoPanel, then the menu back to the splash with MenuInt 0; on the splash it
		// opens ExitPanel, which a further Escape closes.
		Build.Escape();
		Assert.False(Program.Game.MoreGames1.activeSelf);
		Assert.True(Program.Game.MiniGames2.activeSelf);
		Build.Escape();
		Assert.False(Program.Game.MiniGames2.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("upaliMGames", 1));
		Assert.True(Program.Game.NoVideoPanel.activeSelf);
		Build.Escape();
		Assert.False(Program.Game.NoVideoPanel.activeSelf);
		Assert.True(Program.Menu.activeSelf);
		Build.Escape();
		Assert.Equal(0, _TheGame.MenuInt);
		Assert.True(Program.Splash.activeSelf);
		Assert.False(Program.Menu.activeSelf);
		Build.Escape();
		Assert.True(Program.Game.ExitPanel.activeSelf);
		Build.Escape();
		Assert.False(Program.Game.ExitPanel.activeSelf);
		// Quitting goes through ExitGame; the back key only opens and closes the exit panel.
		Program.Game.ExitGame();
		Assert.True(Host.Quit);
	}

	/// <summary>
	/// Builds only the toy menu; each button and holder is assigned by reflection from its name, so
	/// the names must match _menu's public fields exactly.
	/// </summary>
	static _menu ToyMenu()
	{
		Build.Reset();
		_menu m = null;
		Host.Load(() =>
		{
			Build.Camera();
			Build.Obj("HexParticle", null, 0, 0, typeof(ParticleSystem));
			m = Build.Obj("ToyMenu", null, 0, 0, typeof(AudioSource)).AddComponent<_menu>();
			string[] buttons = { "back", "MoreObj", "RateObj", "ShareObj", "RightObj", "LeftObj" };
			for (int i = 0; i < buttons.Length; i++)
				typeof(_menu).GetField(buttons[i]).SetValue(m, Build.Part(buttons[i], null, -7.5f + 3 * i, 2));
			for (int i = 0; i < 20; i++)
				typeof(_menu).GetField("HolderObj" + (i + 1)).SetValue(m, Build.Part("Holder" + (i + 1), null, -7 + 3.5f * (i % 5), -4.5f + 1.5f * (i / 5)));
			m.MenuSlide1 = Build.Obj("Slide1", null, 0, 0, typeof(Animator));
			m.MenuSlide2 = Build.Obj("Slide2", null, 0, 0, typeof(Animator));
			m.MenuSlide3 = Build.Obj("Slide3", null, 0, 0, typeof(Animator));
			m.toyGuns = Build.Obj("toyGuns", null, 0, 0, typeof(Animator));
			m.LeftObjGui = Build.Obj("LeftGui");
			m.RightObjGui = Build.Obj("RightGui");
		});
		Host.Frame();
		return m;
	}

	[Fact]
	public void ToyMenuPagesWrapAndHoldersChooseTheToy()
	{
		_menu m = ToyMenu();
		Assert.True(m.MenuSlide1.activeSelf);
		Assert.False(m.MenuSlide2.activeSelf);
		// Right goes from page 1 to 2 with slideIn, and two more taps wrap through 3 back to 1;
		// left from 1 wraps to 3 with slideOut.
		Build.Tap(m.RightObj);
		Assert.Equal(2, _TheGame.menuSlide);
		Assert.True(m.MenuSlide2.activeSelf && !m.MenuSlide1.activeSelf && !m.MenuSlide3.activeSelf);
		Assert.Equal("slideIn", m.MenuSlide2.GetComponent<Animator>().state);
		Build.Tap(m.RightObj); Build.Tap(m.RightObj);
		Assert.Equal(1, _TheGame.menuSlide);
		Build.Tap(m.LeftObj);
		Assert.Equal(3, _TheGame.menuSlide);
		Assert.True(m.MenuSlide3.activeSelf && !m.MenuSlide1.activeSelf);
		Assert.Equal("slideOut", m.MenuSlide3.GetComponent<Animator>().state);

		// A holder sets ToyInt to its own number, sets MenuInt to 2 and changeMenu to true, and
		// plays zoom.
		Build.Tap(m.HolderObj9);
		Assert.Equal(9, _TheGame.ToyInt);
		Assert.Equal(2, _TheGame.MenuInt);
		Assert.True(_TheGame.changeMenu);
		Assert.Equal("zoom", m.HolderObj9.GetComponent<Animator>().state);
		Build.Tap(m.HolderObj14);
		Assert.Equal(14, _TheGame.ToyInt);
		Assert.Equal("zoom", m.HolderObj14.GetComponent<Animator>().state);
		Build.Tap(m.back);
		Assert.Equal(0, _TheGame.MenuInt);
	}

	[Fact]
	public void ShareRateAndMoreCallTheActivity()
	{
		_menu m = ToyMenu();
		// Each tap makes one activity call, and the button's colour stays white.
		Build.Tap(m.ShareObj); Build.Tap(m.RateObj); Build.Tap(m.MoreObj);
		Assert.Equal(new[] { "Share", "Rate", "More" }, Build.Calls());
		Assert.Equal(Color.white, m.ShareObj.GetComponent<SpriteRenderer>().color);

		// The main scene's own Share, Rate and More buttons make the same calls without leaving
		// the splash.
		MainScene();
		Host.ActivityCalls.Clear();
		foreach (string b in new[] { "Share", "Rate", "More" }) Build.Tap(b);
		Assert.Equal(new[] { "Share", "Rate", "More" }, Build.Calls());
		Assert.True(Program.Splash.activeSelf);
	}

	static menuHolderS Holder => menuHolderS.Instance;
	/// <summary>
	/// Sprite names run one above the position: weaponPosition 1 shows weapon2.
	/// </summary>
	static string Image => Holder.ImageToChange.GetComponent<UnityEngine.UI.Image>().sprite.name;

	[Fact]
	public void WeaponBrowserStepsWrapsAndSkipsLockedDailyWeapons()
	{
		Build.Reset();
		PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now));
		// With redniDan 3, the daily weapons after the third stay locked.
		PlayerPrefs.SetInt("redniDan", 3);
		PlayerPrefs.SetInt("weaponPosition", 1);
		Program.BuildMainScene();
		Host.Frame();
		Assert.Equal("weapon2", Image);
		Holder.nextWeapon();
		Assert.Equal(2, menuHolderS.weaponPosition);
		Holder.nextWeapon();
		// From 2 the next step skips positions 3 to 6 and lands on 7, which is also saved as
		// weaponPosition.
		Assert.Equal(7, menuHolderS.weaponPosition);
		Assert.Equal(7, PlayerPrefs.GetInt("weaponPosition"));
		Assert.Equal("weapon8", Image);
		Holder.prevWeapon();
		Assert.Equal(2, menuHolderS.weaponPosition);
		Holder.prevWeapon(); Holder.prevWeapon(); Holder.prevWeapon();
		// From 7, one step back gives 2 and three more give 1, 0 and then 19, wrapping below 0;
		// the next step from 19 wraps to 0.
		Assert.Equal(19, menuHolderS.weaponPosition);
		Holder.nextWeapon();
		Assert.Equal(0, menuHolderS.weaponPosition);

		Transform pages = Holder.menuHolder.transform;
		// Page buttons wrap: left from page 0 shows page 2, right returns to 0, and right again
		// shows 1.
		Holder.leftButton();
		Assert.True(pages.GetChild(2).gameObject.activeSelf && !pages.GetChild(0).gameObject.activeSelf);
		Holder.RightBut();
		Assert.True(pages.GetChild(0).gameObject.activeSelf && !pages.GetChild(2).gameObject.activeSelf);
		Holder.RightBut();
		Assert.True(pages.GetChild(1).gameObject.activeSelf && !pages.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void RewardVideoUnlocksAWeaponOnlyWhenWatched()
	{
		MainScene();
		PlayerPrefs.SetInt("weaponPosition", 14);
		// Toggling the holder off and on makes it read weaponPosition 14; the reward panel opens
		// only on the step to 15, which asks ImaLiVideoReward.
		Holder.gameObject.SetActive(false); Holder.gameObject.SetActive(true);
		Assert.False(Program.Game.rewardPanel.activeSelf);
		Host.ActivityCalls.Clear();
		Holder.nextWeapon();
		Assert.True(Program.Game.rewardPanel.activeSelf);
		Assert.Equal(new[] { "ImaLiVideoReward" }, Build.Calls());
		// While no video is available, asking to watch shows NoVideoPanel and asks again, and
		// ShowRewardVide0 is not called.
		Holder.PrikaziRewardVideo();
		Assert.True(Program.Game.NoVideoPanel.activeSelf);
		Assert.Equal(2, Build.Count("ImaLiVideoReward"));
		Assert.Equal(0, Build.Count("ShowRewardVide0"));

		// An incomplete video leaves gunUnlocked15 at 0.
		Holder.onIncomplete("");
		Host.Seconds(1);
		Assert.Equal(0, PlayerPrefs.GetInt("gunUnlocked15"));

		// After the status callback reports a video, watching calls ShowRewardVide0 and the
		// watched callback stores gunUnlocked15 as 1; the panel closes about a second later, and
		// the unlock is logged as Reward_Unlock: 16.
		Holder.IzAS_statusRewardVideo("ima");
		Holder.PrikaziRewardVideo();
		Assert.Equal(1, Build.Count("ShowRewardVide0"));
		Holder.IzAS_OdgledaoVideo("");
		Assert.Equal(1, PlayerPrefs.GetInt("gunUnlocked15"));
		Assert.True(Program.Game.rewardPanel.activeSelf);
		Host.Seconds(1.1f);
		Assert.False(Program.Game.rewardPanel.activeSelf);
		Assert.Contains(Host.ActivityCalls, c => c.Method == "callFlurry_single" && (string)c.Args[0] == "Reward_Unlock: 16");

		// With 15 unlocked, stepping back and forward no longer opens the reward panel.
		Holder.prevWeapon(); Holder.nextWeapon();
		Assert.False(Program.Game.rewardPanel.activeSelf);
	}

	/// <summary>
	/// A negative day or daysAgo leaves that preference unset, which is how a first launch is set
	/// up; otherwise LastPlayDate is stored daysAgo days back.
	/// </summary>
	static dailyScript Launch(int day, double daysAgo)
	{
		Build.Reset();
		if (day >= 0) PlayerPrefs.SetInt("redniDan", day);
		if (daysAgo >= 0) PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now.AddDays(-daysAgo)));
		Program.BuildMainScene();
		Host.Seconds(1);
		return UnityEngine.Object.FindObjectOfType<dailyScript>();
	}

	[Fact]
	public void DailyRewardAdvancesOneDayAfterADay()
	{
		// 1.05 days after day 2 gives day 3 and opens the panel: lock 2 is open and lock 3 is
		// shut, day 2 reads Use, and the stored date is refreshed to now.
		dailyScript d = Launch(2, 1.05);
		Assert.Equal(3, PlayerPrefs.GetInt("redniDan"));
		Assert.True(d.DailyPanel.activeSelf);
		Assert.False(Program.Splash.activeSelf);
		Assert.False(d.locksGOS[2].activeSelf);
		Assert.True(d.locksGOS[3].activeSelf);
		Assert.Equal("Use", d.dailyText[1].text);
		Assert.True(d.dailyText[2].transform.GetChild(0).gameObject.activeSelf);
		Assert.True((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("LastPlayDate"))).TotalMinutes < 1);

		// Taking day 3's reward selects position 2 (sprite weapon3), shows the emitter for less
		// than 1.5 s, then closes the panel onto the menu.
		d.checkPosition(3);
		Host.Frame();
		Assert.Equal(2, menuHolderS.weaponPosition);
		Assert.NotNull(GameObject.Find("Circle_Emitter_REW(Clone)"));
		Host.Seconds(1.5f);
		Assert.Null(GameObject.Find("Circle_Emitter_REW(Clone)"));
		Assert.True(Program.Menu.activeSelf);
		Assert.False(d.DailyPanel.activeSelf);
		Assert.Equal("weapon3", Image);
	}

	[Fact]
	public void DailyRewardRules()
	{
		// First launch: day 1 and the panel opens.
		dailyScript d = Launch(-1, -1);
		Assert.Equal(1, PlayerPrefs.GetInt("redniDan"));
		Assert.True(d.DailyPanel.activeSelf);
		Assert.False(d.locksGOS[0].activeSelf);
		// The same day changes nothing.
		d = Launch(4, 0.2);
		Assert.Equal(4, PlayerPrefs.GetInt("redniDan"));
		Assert.False(d.DailyPanel.activeSelf);
		Assert.True(Program.Splash.activeSelf);
		// Day 7 is the last.
		d = Launch(7, 1.05);
		Assert.Equal(7, PlayerPrefs.GetInt("redniDan"));
		Assert.False(d.DailyPanel.activeSelf);
		// A grant's date reads the same after the device changes region: that day gives nothing more.
		CultureInfo region = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			// The date is written under en-US and read back under en-GB; no errors may be logged,
			// and day 3 must stay 3 on the splash.
			Launch(2, 1.05);
			string stored = PlayerPrefs.GetString("LastPlayDate");
			CultureInfo.CurrentCulture = new CultureInfo("en-GB");
			Build.Reset();
			PlayerPrefs.SetInt("redniDan", 3);
			PlayerPrefs.SetString("LastPlayDate", stored);
			Program.BuildMainScene();
			Host.Seconds(1);
			Assert.Empty(Host.Errors);
			Assert.Equal(3, PlayerPrefs.GetInt("redniDan"));
			Assert.True(Program.Splash.activeSelf);
		}
		finally { CultureInfo.CurrentCulture = region; }
	}

	[Fact]
	public void WeaponChoiceOpensTheToyOfThatNumber()
	{
		MainScene();
		ToMenu();
		// Position 4 opens toy 5; MenuInt reaches 1 within 0.2 s and 2 by 0.4 s, and the choice is
		// logged as Oruzje_klik: 5.
		menuHolderS.weaponPosition = 4;
		UnityEngine.Object.FindObjectOfType<buttonStart>().selectButton();
		Assert.Equal(5, _TheGame.ToyInt);
		Host.Seconds(0.2f);
		Assert.Equal(1, _TheGame.MenuInt);
		Host.Seconds(0.2f);
		Assert.Equal(2, _TheGame.MenuInt);
		Assert.Contains(Host.ActivityCalls, c => c.Method == "callFlurry_single" && (string)c.Args[0] == "Oruzje_klik: 5");
	}

	static _toyInst Toy()
	{
		MainScene();
		ToMenu();
		OpenToy();
		return GameObject.Find("ToyInst(Clone)").GetComponent<_toyInst>();
	}

	static string Text(GameObject go) => go.GetComponent<TextMesh>().text;
	static bool Lit(GameObject go) => go.GetComponent<SpriteRenderer>().enabled;

	[Fact]
	public void ToyScreenButtons()
	{
		_toyInst t = Toy();
		// With BrMetaka at 0 the count text is empty; the other-bullets text shows BrGranata only
		// while otherBullets is set.
		_toyInst.BrMetaka = 0;
		Host.Frame();
		Assert.Equal("", Text(t.text));
		_toyInst.otherBullets = true; _toyInst.BrGranata = 2;
		Host.Frame();
		Assert.Equal("2", Text(t.textOthBullets));
		_toyInst.otherBullets = false;
		Host.Frame();
		Assert.Equal("", Text(t.textOthBullets));

		// Vibrate and auto each toggle their flag and the sprite's enabled state together, so two
		// taps on auto leave it off.
		Build.Tap(t.vibrate);
		Assert.True(_TheGame.vibrateB && Lit(t.vibrate));
		Build.Tap(t.auto); Build.Tap(t.auto);
		Assert.False(_TheGame.autoB || Lit(t.auto));

		// The flash asks for the camera permission; only the activity's answer turns it on.
		Build.Tap(t.flash);
		// The first tap only asks for the permission; an answer of true turns the flash on and
		// stores FlashUkljucen as 1, and after that taps toggle it.
		Assert.Equal(1, Build.Count("RequestCameraPremission"));
		Assert.False(_TheGame.flashB || Lit(t.flash));
		t.GivePremissionToCameraFromAS("true");
		Assert.True(_TheGame.flashB && Lit(t.flash));
		Assert.Equal(1, PlayerPrefs.GetInt("FlashUkljucen"));
		Build.Tap(t.flash);
		Assert.False(_TheGame.flashB || Lit(t.flash));
		Build.Tap(t.flash);
		Assert.True(_TheGame.flashB);

		// Leaving with back also removes a HitEffect object from the scene, along with the toy.
		Build.Obj("HitEffect");
		Build.Tap(t.back);
		Host.Seconds(1);
		Assert.Null(GameObject.Find("HitEffect"));
		Assert.Null(GameObject.Find("ToyInst(Clone)"));
		Assert.True(Program.Menu.activeSelf);
	}

	[Fact]
	public void ToyScreenLoadsTheWeaponScaledWithItsAddOn()
	{
		MainScene();
		var pistol = (GameObject)Resources.Load("1");
		// Lamp and Optika children are added to resource 1 before the toy opens; build then shows
		// and hides buildObj and buildOpt together.
		Build.Obj("Lamp", pistol.transform);
		Build.Obj("Optika", pistol.transform);
		ToMenu();
		OpenToy();
		_toyInst t = GameObject.Find("ToyInst(Clone)").GetComponent<_toyInst>();
		Assert.Equal(Vector3.one, GameObject.Find("pistol(Clone)").transform.localScale);
		Assert.False(t.buildObj.activeSelf || t.buildOpt.activeSelf);
		Build.Tap(t.build);
		Assert.True(t.buildObj.activeSelf && t.buildOpt.activeSelf && Lit(t.build));
		Build.Tap(t.build);
		Assert.False(t.buildObj.activeSelf || t.buildOpt.activeSelf);

		Build.Tap(t.back); Host.Seconds(1);
		// On a 1024×768 screen the reopened pistol is scaled to 0.7 instead of 1.
		Screen.width = 1024; Screen.height = 768;
		OpenToy();
		Assert.Equal(0.7f, GameObject.Find("pistol(Clone)").transform.localScale.x, 3);
	}
}
