/*
 * Builds the objects of the main scene and of the toy prefabs through Host, with no engine behind
 * them, then plays one scripted session of taps and prints what is on screen after each step. Main
 * must call Host.Reset first, because Reset also clears PlayerPrefs; the LastPlayDate key is
 * therefore written after it and before the scene's scripts wake. BuildMainScene wires every field
 * inside a single Host.Load, so the scripts' Awake and OnEnable only run once all the references
 * are set. After each step, Show runs two seconds of frames and reports which screen is up, along
 * with any Android activity calls made since the previous step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the main scene and no more. It builds the objects that
/// mainScene and the prefabs ToyInst and 1 (the magazine pistol) hold for the scripts, only those
/// the scripts read, then plays one session and prints what a user would see after each step.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set inside BuildMainScene and null before it runs.
	/// </summary>
	public static _TheGame Game;
	public static GameObject Splash, SplashTap, Menu;

	public static void Main()
	{
		Host.Reset();
		// A player who already played today: no daily reward panel, the splash shows.
		PlayerPrefs.SetString("LastPlayDate", Convert.ToString(DateTime.Now));
		BuildMainScene();
		// Index into Host.ActivityCalls of the first call not yet printed, so each step prints
		// only the calls made since the previous step.
		int seen = 0;
		void Show(string step)
		{
			// Two seconds is 120 frames at 1/60 s, which gives the step's invokes, coroutines and
			// delays time to finish before the screen is read.
			Host.Seconds(2);
			// An instantiated prefab is named after its source plus "(Clone)", and Find matches
			// only active objects, so the toy screen is seen only while it exists and is shown; it
			// takes priority over the menu, and the menu over the splash.
			GameObject toy = GameObject.Find("ToyInst(Clone)");
			string screen = toy != null ? "toy" : Menu.activeSelf ? "menu" : Splash.activeSelf ? "splash" : "none";
			// Reads the TextMesh on the ammoText object that BuildToyPrefabs gives _toyInst as its
			// text field.
			string ammo = toy != null ? "  ammo: \"" + toy.GetComponent<_toyInst>().text.GetComponent<TextMesh>().text + "\"" : "";
			Console.WriteLine("== " + step + " -> screen: " + screen + ammo);
			for (; seen < Host.ActivityCalls.Count; seen++) Console.WriteLine("   activity: " + Host.ActivityCalls[seen]);
		}
		Show("start");
		Host.Tap(SplashTap.transform.position);
		Show("tap the splash");
		// Calls the button's handler directly instead of tapping it. FindObjectOfType skips
		// inactive objects, so this finds StartButton only while Menu is active.
		UnityEngine.Object.FindObjectOfType<buttonStart>().selectButton();
		Show("choose weapon 1");
		Tap("magacin", "drop the magazine");
		Tap("metak", "load a round");
		Tap("metak", "load a round");
		Tap("magacin", "put the magazine back");
		Tap("repetir", "rack");
		Tap("okidac", "pull the trigger");
		Tap("back", "back");
		// Find returns null when no active object has that name, so tapping a part that is hidden
		// at that step throws here.
		void Tap(string part, string step) { Host.Tap(GameObject.Find(part).transform.position); Show(step); }
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types)
	{
		var go = new GameObject(name, types);
		// With worldPositionStays false the parent's transform is not compensated, so the x and y
		// set next are local to the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A part the user taps: a unit box collider, with its animation, sound and sprite.</summary>
	public static GameObject Part(string name, Transform parent, float x, float y) =>
		Obj(name, parent, x, y, typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));

	/// <summary>
	/// While inside Host.Load, SetActive does not run the engine's activation, and Load skips
	/// inactive objects, so scripts under these objects get no Awake until something shows them.
	/// </summary>
	static GameObject Off(string name, Transform parent) { GameObject go = Obj(name, parent); go.SetActive(false); return go; }

	/// <summary>mainScene's objects for the menu scripts, and the prefabs ToyInst and 1.</summary>
	public static void BuildMainScene()
	{
		// Components added inside Load get no Awake at once. Load runs Awake and OnEnable on the
		// new active roots after this lambda returns, so the scripts see every field assigned
		// below.
		Host.Load(() =>
		{
			GameObject cam = Obj("Main Camera", null, 0, 0, typeof(Camera));
			// Tagged so that Camera.main finds it; Host.Tap turns world points into screen points
			// through that camera.
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			Obj("HexParticle", null, 0, 0, typeof(ParticleSystem));
			Obj("hex", null, 0, 0, typeof(ParticleSystem));

			GameObject root = Obj("TheGame", null, 0, 0, typeof(AudioSource));
			Splash = Obj("Splash", root.transform);
			SplashTap = Obj("splashTap", Splash.transform, 0, 1, typeof(splashSc), typeof(Animator), typeof(AudioSource), typeof(BoxCollider));
			SplashTap.transform.localScale = new Vector3(6, 3, 1);
			var splash = SplashTap.GetComponent<splashSc>();
			splash.ShareObj = Part("Share", Splash.transform, -6, -4);
			splash.RateObj = Part("Rate", Splash.transform, 0, -4);
			splash.MoreObj = Part("More", Splash.transform, 6, -4);
			Menu = Obj("Menu", root.transform);

			// Added during loading, so the _TheGame script has not woken yet and the fields
			// assigned next are in place before its Awake.
			Game = root.AddComponent<_TheGame>();
			Game.audSrc = root.GetComponent<AudioSource>();
			Game.menuObj = Menu;
			Game.splashObj = Splash;
			Game.MoreGames1 = Off("MoreGames1", root.transform);
			Game.MoreGames2 = Off("MoreGames2", root.transform);
			Game.privacy1 = Off("privacy1", root.transform);
			Game.privacy2 = Off("privacy2", root.transform);
			Game.MiniGames1 = Off("MiniGames1", root.transform);
			Game.MiniGames2 = Off("MiniGames2", root.transform);
			Game.ExitPanel = Off("ExitPanel", root.transform);
			Game.rewardPanel = Off("rewardPanel", root.transform);
			Game.NoVideoPanel = Off("NoVideoPanel", root.transform);

			var holder = Obj("Canvas").AddComponent<menuHolderS>();
			holder.Menu = Menu;
			holder.Splash = Splash;
			holder.rewardPanel = Game.rewardPanel;
			holder.NoVideoPanel = Game.NoVideoPanel;
			holder.menuHolder = Obj("Pages", Menu.transform);
			for (int i = 1; i <= 3; i++) Obj("Page" + i, holder.menuHolder.transform);
			holder.ImageToChange = Obj("WeaponImage", Menu.transform, 0, 0, typeof(Image), typeof(Animator), typeof(AudioSource));
			holder.weaponsImages = new Sprite[20];
			// Index i holds the sprite named weapon(i+1): index 0 is "weapon1" and index 19 is
			// "weapon20".
			for (int i = 0; i < 20; i++) holder.weaponsImages[i] = new Sprite("weapon" + (i + 1));
			holder.swapW = new AudioClip("swapW");
			Obj("StartButton", Menu.transform, 0, 0, typeof(buttonStart), typeof(AudioSource));

			var daily = Obj("Daily", null, 0, 0, typeof(AudioSource)).AddComponent<dailyScript>();
			daily.DailyPanel = Off("DailyPanel", null);
			Obj("Marker", Obj("Track", daily.DailyPanel.transform).transform);
			daily.holdGO = Obj("Holders").transform;
			daily.pozicije = new float[7];
			daily.locksGOS = new GameObject[7];
			daily.claimBtns = new GameObject[7];
			daily.dailyText = new Text[7];
			for (int i = 0; i < 7; i++)
			{
				Transform day = Obj("Day" + (i + 1), daily.DailyPanel.transform).transform;
				// Evenly spaced positions from -300 for Day1 to 300 for Day7.
				daily.pozicije[i] = -300 + 100 * i;
				Obj("weapon", day, 0, 0, typeof(Animator));
				daily.locksGOS[i] = Obj("lock", day);
				daily.claimBtns[i] = Obj("claim", day, 0, 0, typeof(Image), typeof(Animator));
				daily.dailyText[i] = Obj("text", day, 0, 0, typeof(Text)).GetComponent<Text>();
				Off("burst", daily.dailyText[i].transform);
			}
			// The bounds are inclusive, so this makes eight holders, Holder0 to Holder7, one more
			// than the seven days.
			for (int i = 0; i <= 7; i++) Obj("Holder" + i, daily.holdGO);
			daily.explSound = new AudioClip("expl");
			daily.emitterSound = new AudioClip("emitter");
			daily.clickSnd = new AudioClip("click");
			// Taken out of the scene and kept as a template that Resources.Load finds under this
			// name.
			Host.Prefab(Obj("Circle_Emitter_REW", null, 0, 0, typeof(ParticleSystem)), "Circle_Emitter_REW");

			var hub = Obj("MiniGamesHub").AddComponent<MiniGameSceneScript>();
			hub.MiniGamesGO = Game.MiniGames1;
			hub.buttons = new Animator[2];
			for (int i = 0; i < 2; i++) hub.buttons[i] = Obj("GameButton" + i, null, 0, 0, typeof(Animator), typeof(Button)).GetComponent<Animator>();

			// Runs inside the same Load. Host.Prefab removes these objects from the scene, so
			// Load's activation pass skips them and their scripts wake only in clones.
			BuildToyPrefabs();
		});
	}

	/// <summary>The prefab ToyInst (the toy screen) and 1 (the magazine pistol).</summary>
	public static void BuildToyPrefabs()
	{
		GameObject toy = Obj("ToyInst", null, 0, 0, typeof(AudioSource));
		var t = toy.AddComponent<_toyInst>();
		t.back = Part("back", toy.transform, -8, 4);
		t.auto = Part("auto", toy.transform, -5, 4);
		t.vibrate = Part("vibrate", toy.transform, -2, 4);
		t.flash = Part("flash", toy.transform, 1, 4);
		t.build = Part("build", toy.transform, 4, 4);
		t.text = Obj("ammoText", toy.transform, 7, 4, typeof(TextMesh));
		t.textOthBullets = Obj("grenadeText", toy.transform, 7, 3, typeof(TextMesh));
		t.guiObj = Obj("gui", toy.transform);
		t.collidingDetector = Obj("collidingDetector", toy.transform);
		// Instances of this template are named "ToyInst(Clone)", the name that Show looks for.
		Host.Prefab(toy, "ToyInst");

		GameObject pistol = Obj("pistol", null, 0, 0, typeof(AudioSource));
		var c = pistol.AddComponent<control>();
		c.magacin = Part("magacin", pistol.transform, -6, -1);
		c.repetir = Part("repetir", pistol.transform, -3, -1);
		c.okidac = Part("okidac", pistol.transform, 0, -1);
		c.kocnica = Part("kocnica", pistol.transform, 3, -1);
		c.metak = Part("metak", pistol.transform, 6, -1);
		c.moon = Part("moon", pistol.transform, 6, 1.5f);
		c.shoot = Obj("shoot", pistol.transform, 0, 1.5f, typeof(Animator), typeof(AudioSource));
		c.gun = Obj("gun", pistol.transform, 0, 0, typeof(Animator));
		c.metakD1 = Obj("metakD1", pistol.transform, -3, -4, typeof(SpriteRenderer));
		c.metakD2 = Obj("metakD2", pistol.transform, -1, -4, typeof(SpriteRenderer));
		c.metakD3 = Obj("metakD3", pistol.transform, 1, -4, typeof(SpriteRenderer));
		c.metakD4 = Obj("metakD4", pistol.transform, 3, -4, typeof(SpriteRenderer));
		// Registered under the Resources name "1", the slot of weapon 1 that the session chooses.
		Host.Prefab(pistol, "1");
	}
}
