using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main scene's screens, back key and menus, on the example's scene building.</summary>
public class MainMenuTests
{
	static void MainScene()
	{
		Build.Reset();
		PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now));
		Program.BuildMainScene();
		Host.Seconds(1);
	}

	static void ToMenu() { Build.Tap(Program.SplashTap); Host.Seconds(2); }
	static void OpenToy() { UnityEngine.Object.FindObjectOfType<buttonStart>().selectButton(); Host.Seconds(2); }
	static void Escape() { Host.Key(KeyCode.Escape); Host.Frame(); }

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
		foreach (string part in new[] { "magacin", "metak", "metak", "magacin" }) { Build.Tap(part); Host.Seconds(1); }
		Assert.Equal("2", toy.GetComponent<_toyInst>().text.GetComponent<TextMesh>().text);

		Build.Tap("back");
		Host.Seconds(1);
		Assert.Null(GameObject.Find("ToyInst(Clone)"));
		Assert.True(Program.Menu.activeSelf);

		// Every third toy opened asks for an interstitial.
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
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
		Escape();
		Assert.False(Program.Game.MoreGames1.activeSelf);
		Assert.True(Program.Game.MiniGames2.activeSelf);
		Escape();
		Assert.False(Program.Game.MiniGames2.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("upaliMGames", 1));
		Assert.True(Program.Game.NoVideoPanel.activeSelf);
		Escape();
		Assert.False(Program.Game.NoVideoPanel.activeSelf);
		Assert.True(Program.Menu.activeSelf);
		Escape();
		Assert.Equal(0, _TheGame.MenuInt);
		Assert.True(Program.Splash.activeSelf);
		Assert.False(Program.Menu.activeSelf);
		Escape();
		Assert.True(Program.Game.ExitPanel.activeSelf);
		Escape();
		Assert.False(Program.Game.ExitPanel.activeSelf);
		Program.Game.ExitGame();
		Assert.True(Host.Quit);
	}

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
		Build.Tap(m.ShareObj); Build.Tap(m.RateObj); Build.Tap(m.MoreObj);
		Assert.Equal(new[] { "Share", "Rate", "More" }, Build.Calls());
		Assert.Equal(Color.white, m.ShareObj.GetComponent<SpriteRenderer>().color);

		MainScene();
		Host.ActivityCalls.Clear();
		foreach (string b in new[] { "Share", "Rate", "More" }) Build.Tap(b);
		Assert.Equal(new[] { "Share", "Rate", "More" }, Build.Calls());
		Assert.True(Program.Splash.activeSelf);
	}
}
