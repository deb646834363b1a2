/*
 * Exercises MiniGameSceneScript, which Hub builds with an inactive panel and two disabled buttons,
 * and the mini-games panels of the full main scene. LoadScene takes a game id from 2 to 11,
 * disables the buttons, logs the game's name and after about half a second leaves mainScene for
 * that game's scene. The tests also cover the buttons waking up, the upaliMGames check, the hidden
 * Cube Escape door and the store links, with Host.SceneBuilder rebuilding the hub or the main
 * scene whenever mainScene loads again.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The mini-games hub of the main scene, and the panel that reopens after a mini-game.</summary>
public class MiniGamesHubTests
{
	static MiniGameSceneScript Hub()
	{
		MiniGameSceneScript hub = null;
		Host.Load(() =>
		{
			hub = Build.Add<MiniGameSceneScript>("Hub");
			hub.MiniGamesGO = Build.Off("MiniGamesPanel");
			hub.buttons = new Animator[2];
			for (int i = 0; i < 2; i++)
			{
				hub.buttons[i] = Build.Obj("Button" + i, null, 0, 0, typeof(Animator), typeof(Button)).GetComponent<Animator>();
				hub.buttons[i].GetComponent<Button>().interactable = false;
			}
		});
		return hub;
	}

	static bool Interactable(MiniGameSceneScript hub) => hub.buttons[0].GetComponent<Button>().interactable;

	[Fact]
	public void LoadSceneStartsTheMiniGameOfThatId()
	{
		// Both arrays are indexed by id, and 0 and 1 are unused; scene names and logged names can
		// differ, for example id 2 loads StickHerooo but logs StickHero.
		string[] scenes = { null, null, "StickHerooo", "StackScene", "PongMini", "SpaceShooter", "FootballScene", "SnakeVsBlock", "ChillySki", "BallShoot", "CubeEscape", "DropTheBall" };
		string[] names = { null, null, "StickHero", "Stack", "Pong", "SpaceDefender", "Football", "SnakeVBlock", "ChillySki", "BallShoot", "CubeEscape", "DropTheBall" };
		for (int id = 2; id <= 11; id++)
		{
			Build.Reset();
			MiniGameSceneScript hub = Hub();
			Host.Seconds(0.6f);
			Assert.True(Interactable(hub));
			hub.LoadScene(id);
			Assert.False(Interactable(hub));
			Host.Seconds(0.4f);
			// At 0.4 s the main scene is still active, and by 0.6 s the game's scene is.
			Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
			Host.Seconds(0.2f);
			Assert.Equal(scenes[id], SceneManager.GetActiveScene().name);
			Assert.Equal("MiniGameStarted_MENU***" + names[id], Host.ActivityCalls[0].Args[0]);
			// Only id 9 stores prviUlazStanje as 1.
			Assert.Equal(id == 9 ? 1 : 0, PlayerPrefs.GetInt("prviUlazStanje"));
		}
	}

	[Fact]
	public void HubRules()
	{
		// Buttons wake half a second after the hub starts.
		Build.Reset();
		MiniGameSceneScript hub = Hub();
		// The buttons are still disabled at 0.3 s and enabled by 0.6 s.
		Host.Seconds(0.3f);
		Assert.False(Interactable(hub));
		Host.Seconds(0.3f);
		Assert.True(Interactable(hub));
		// A fresh install opens the panel a second later; a stored 0 does not.
		hub.checkForminiGames();
		Host.Seconds(0.9f);
		Assert.False(hub.MiniGamesGO.activeSelf);
		Host.Seconds(0.2f);
		Assert.True(hub.MiniGamesGO.activeSelf);
		hub.MiniGamesGO.SetActive(false);
		PlayerPrefs.SetInt("upaliMGames", 0);
		hub.checkForminiGames();
		Host.Seconds(1.2f);
		Assert.False(hub.MiniGamesGO.activeSelf);
		// The secret Cube Escape door opens on the 20th tap.
		for (int i = 0; i < 19; i++) hub.LoadCubeJump();
		Host.Frame();
		Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
		hub.LoadCubeJump();
		Host.Frame();
		Assert.Equal("CubeEscape", SceneManager.GetActiveScene().name);
		// The store links open the market.
		hub = Hub();
		hub.ToyGunsGunSimulatorVol1(); hub.ToyGunsGunSimulatorVol2(); hub.ToyGunsimulatorVol3(); hub.ToyGunWeaponSimulator();
		hub.ToyGunsSimulator(); hub.FreeToyGunWeaponApp(); hub.ToyGunJungleSim(); hub.ToyGunsMilitarySim();
		// The eight store methods each open a different market URL.
		Assert.Equal(8, Host.OpenedUrls.Count);
		Assert.All(Host.OpenedUrls, u => Assert.StartsWith("market://details?id=", u));
		Assert.Equal(8, new System.Collections.Generic.HashSet<string>(Host.OpenedUrls).Count);
	}

	[Fact]
	public void EveryThirdLaunchAcrossMenuVisitsShowsAnInterstitial()
	{
		Build.Reset();
		// The hub is rebuilt each time mainScene loads, so FindObjectOfType finds a fresh one on
		// every pass.
		Host.SceneBuilder = (name, index) => { if (name == "mainScene") Hub(); };
		Hub();
		for (int launch = 1; launch <= 7; launch++)
		{
			UnityEngine.Object.FindObjectOfType<MiniGameSceneScript>().LoadScene(3);
			Host.Seconds(0.6f);
			Assert.Equal("StackScene", SceneManager.GetActiveScene().name);
			// The launch count survives the trips back to mainScene: launches 1 to 3 make no
			// request, 4 to 6 make one, and 7 makes a second.
			Assert.Equal(launch >= 7 ? 2 : launch >= 4 ? 1 : 0, Build.Count("Eclipse_Reklame"));
			SceneManager.LoadScene("mainScene");
			Host.Frame();
		}
	}

	[Fact]
	public void MiniGamesPanelReopensAfterAMiniGameUntilCleared()
	{
		Build.Reset();
		PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now));
		PlayerPrefs.SetInt("upaliMGames", 1);
		Program.BuildMainScene();
		// With upaliMGames 1, MiniGames2 opens on the splash between 0.9 and 1.1 s, and MiniGames1
		// stays shut.
		Host.Seconds(0.9f);
		Assert.False(Program.Game.MiniGames2.activeSelf);
		Host.Seconds(0.2f);
		Assert.True(Program.Game.MiniGames2.activeSelf);
		Assert.False(Program.Game.MiniGames1.activeSelf);

		// Back from a mini-game to the menu screen: its own panel opens.
		Host.SceneBuilder = (name, index) => Program.BuildMainScene();
		// MenuInt 1 makes the rebuilt scene return to the menu screen, where MiniGames1 opens
		// instead.
		_TheGame.MenuInt = 1;
		SceneManager.LoadScene("mainScene");
		Host.Seconds(1.2f);
		Assert.True(Program.Game.MiniGames1.activeSelf);
		Assert.False(Program.Game.MiniGames2.activeSelf);

		// SetujMGnaNulu clears the stored setting, so the next rebuild opens neither panel.
		Program.Game.SetujMGnaNulu();
		SceneManager.LoadScene("mainScene");
		Host.Seconds(1.2f);
		Assert.False(Program.Game.MiniGames1.activeSelf || Program.Game.MiniGames2.activeSelf);
	}
}
