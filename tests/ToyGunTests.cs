/*
 * Exercises the toy guns by tapping named parts and checking round counts, animator states, audio
 * plays and counted calls such as Vibrate, Flash and the interstitial requests. Pistol loads the
 * prefab "1" from Resources after Program.BuildToyPrefabs. Gun<T> builds every other gun from
 * scratch: it makes one tappable part for each public GameObject field of T and for each extra
 * name, lays them out on a grid eight wide, fills matching fields by reflection and runs an
 * optional setup before the first frame. Tap waits after each tap so timed steps can finish. The
 * static switches _TheGame.autoB, vibrateB and flashB change the firing rules and the effects.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The toy guns, tapped through Input and Physics.Raycast from the main camera.</summary>
public class ToyGunTests
{
	static control Pistol()
	{
		Build.Reset();
		control c = null;
		Host.Load(() =>
		{
			Build.Camera();
			// The prefabs are built before Resources.Load("1") looks for the pistol.
			Program.BuildToyPrefabs();
			c = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("1"))).GetComponent<control>();
		});
		// One frame lets the loaded gun run its start-up before the first tap.
		Host.Frame();
		return c;
	}

	static void Tap(string part, float wait = 0.5f) { Build.Tap(part); Host.Seconds(wait); }

	[Fact]
	public void PistolLoadsTwoRoundsAndFiresOne()
	{
		control c = Pistol();
		Tap("magacin");
		// With the magazine out, two metak taps load two rounds; after closing and racking, one
		// shot leaves 1 round, with metakD1 shown and metakD2 hidden.
		Tap("metak"); Tap("metak", 1);
		Tap("magacin");
		Tap("repetir");
		Tap("okidac", 1);
		Assert.Equal(1, c.brojMetaka);
		// _toyInst.BrMetaka follows the gun's own count.
		Assert.Equal(1, _toyInst.BrMetaka);
		Assert.True(c.metakD1.GetComponent<Renderer>().enabled);
		Assert.False(c.metakD2.GetComponent<Renderer>().enabled);
		Assert.Contains("shake", Build.Played(c.gun));
		Assert.Contains("shoot", Build.Played(c.shoot));
		Assert.Equal(1, c.shoot.GetComponent<AudioSource>().plays);
	}

	[Fact]
	public void PistolRules()
	{
		// Manual mode: no shot without racking.
		control c = Pistol();
		Tap("magacin"); Tap("metak"); Tap("magacin");
		// In manual mode without repetir, the trigger neither spends a round nor plays the shot
		// sound.
		Tap("okidac");
		Assert.Equal(1, c.brojMetaka);
		Assert.Equal(0, c.shoot.GetComponent<AudioSource>().plays);
		// Auto mode fires without racking; with vibrate on the shot asks the activity to vibrate. A
		// second pull within the slide's cycle finds the round spent.
		_TheGame.autoB = true;
		_TheGame.vibrateB = true;
		Tap("okidac", 0.2f); Tap("okidac", 1);
		Assert.Equal(0, c.brojMetaka);
		Assert.Equal(1, c.shoot.GetComponent<AudioSource>().plays);
		Assert.Equal(1, Build.Count("Vibrate"));
		// The moon refills an empty gun to 4 only with the magazine out.
		Tap("moon", 1);
		Assert.Equal(0, c.brojMetaka);
		Tap("magacin"); Tap("moon", 1);
		Assert.Equal(4, c.brojMetaka);
		Assert.True(c.metakD4.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void PistolAsksForOneInterstitialAfterEightShots()
	{
		control c = Pistol();
		_TheGame.autoB = true;
		for (int mag = 0; mag < 2; mag++)
		{
			// Each pass opens, refills to 4, closes and fires four times in auto mode, so two
			// passes give eight shots.
			Tap("magacin"); Tap("moon", 1); Tap("magacin");
			for (int i = 0; i < 4; i++) Tap("okidac");
		}
		Assert.Equal(8, c.shoot.GetComponent<AudioSource>().plays);
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		// The request comes on the magacin tap after the eighth shot, not on the shot itself, and
		// later taps do not repeat it.
		Tap("magacin");
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
		Tap("magacin"); Tap("magacin");
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}

	/// <summary>A gun with a tappable part for each of its GameObject fields, and the named parts it finds.</summary>
	static T Gun<T>(Action<T> setup = null, params string[] found) where T : MonoBehaviour
	{
		Build.Reset();
		T gun = null;
		Host.Load(() =>
		{
			Build.Camera();
			// The gun object is named after T and carries an AudioSource and an Animator.
			gun = Build.Add<T>(typeof(T).Name, null, typeof(AudioSource), typeof(Animator));
			int k = 0;
			foreach (string n in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)).Select(f => f.Name).Concat(found))
			{
				// Eight parts per row, 2.2 apart from x = -8 and 1.3 apart upward from y = -4.5; k
				// is incremented only after the x term uses it. For k = 9: x = -8 + 1 * 2.2 =
				// -5.8, y = -4.5 + 1 * 1.3 = -3.2.
				GameObject part = Build.Part(n, gun.transform, -8 + k % 8 * 2.2f, -4.5f + k++ / 8 * 1.3f);
				// Only a part named "blow" gets a ParticleSystem.
				if (n == "blow") part.AddComponent<ParticleSystem>();
				// GetField returns null for extra names with no matching field, so those parts
				// exist only in the scene.
				typeof(T).GetField(n)?.SetValue(gun, part);
			}
			setup?.Invoke(gun);
		});
		Host.Frame();
		return gun;
	}

	/// <summary>
	/// Reads the Animator state of the named part, "gun" by default; Shots counts the clips played
	/// on "shoot".
	/// </summary>
	static string Gun(string part = "gun") => GameObject.Find(part).GetComponent<Animator>().state;
	static int Shots() => GameObject.Find("shoot").GetComponent<AudioSource>().played.Count;
	static bool Shown(string part) => GameObject.Find(part).GetComponent<Renderer>().enabled;

	[Fact]
	public void SingleShotLoadsOneRoundAndFiresIt()
	{
		control2 g = Gun<control2>();
		Tap("magacin");
		// A second metak still leaves one round; this gun holds one.
		Tap("metak"); Tap("metak");
		Assert.Equal(1, g.brojMetaka);
		// With the breech open the trigger plays nothing.
		Tap("okidac");
		Assert.Equal(0, Shots());
		Tap("magacin");
		Tap("okidac", 1);
		Assert.Equal(0, g.brojMetaka);
		Assert.Equal(1, Shots());
		Assert.Contains("shake", Build.Played(g.gun));
		Assert.Contains("shoot", Build.Played(g.shoot));
	}

	[Fact]
	public void SingleShotRules()
	{
		// In auto mode it fires with no round, and the readout shows 0.
		control2 g = Gun<control2>();
		_TheGame.autoB = true;
		Tap("okidac");
		Assert.Equal(1, Shots());
		// The readout shows 0 even though a shot played.
		Assert.Equal(0, _toyInst.BrMetaka);
		// Every seventh manual opening asks for an interstitial.
		_TheGame.autoB = false;
		// Taps alternate between opening and closing, so eleven taps hold six openings and the
		// thirteenth tap is the seventh.
		for (int i = 0; i < 11; i++) Tap("magacin", 0.2f);
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		Tap("magacin", 0.2f);
		Tap("magacin", 0.2f);
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}

	static readonly string[] energy = { "Energija1", "Energija2", "Energija3", "EnergijaRed" };

	[Fact]
	public void RifleFiresOneRoundAPullWhenUnlockedLoadedAndRacked()
	{
		control3 g = Gun<control3>(r => r.energyDisplay = true, energy);
		Tap("magacin");
		// Opening the rifle's magazine gives 14 rounds.
		Assert.Equal(14, g.brojMetaka);
		Tap("repetir");
		// Even after racking, the trigger only shakes empty until kocnica is tapped.
		Tap("okidac");
		Assert.Equal("shakeEmpty", Gun());
		Assert.Equal(14, g.brojMetaka);
		Tap("kocnica");
		for (int i = 0; i < 3; i++) Tap("okidac");
		Assert.Equal(11, g.brojMetaka);
		Assert.Equal(3, Shots());
		// Round parts are numbered by count: after three shots from 14, metak11 shows and metak12
		// and metak14 are hidden.
		Assert.False(Shown("metak14") || Shown("metak12"));
		Assert.True(Shown("metak11"));
		// At 11 rounds Energija1 is off and Energija2 is still lit.
		Assert.False(Shown("Energija1"));
		Assert.True(Shown("Energija2"));
	}

	/// <summary>
	/// Each pull waits 0.3 seconds.
	/// </summary>
	static void Fire(int pulls) { for (int i = 0; i < pulls; i++) Tap("okidac", 0.3f); }

	[Fact]
	public void RifleRules()
	{
		// Nine rounds with DiffNoBull; unlocked from the start with NoLock.
		control3 g = Gun<control3>(r => { r.DiffNoBull = true; r.NoLock = true; r.energyDisplay = true; }, energy.Append("ReleaseButt").ToArray());
		Tap("ReleaseButt");
		// ReleaseButt loads nine rounds when DiffNoBull is set.
		Assert.Equal(9, g.brojMetaka);
		Tap("repetir");
		Fire(5);
		// The bars step down with the count: Energija2 goes out after 5 shots with 4 left,
		// Energija3 after 8 with 1 left, and EnergijaRed plays redDisplay once the ninth shot
		// empties the gun.
		Assert.False(Shown("Energija2"));
		Assert.True(Shown("Energija3"));
		Fire(3);
		Assert.False(Shown("Energija3"));
		Assert.NotEqual("redDisplay", GameObject.Find("EnergijaRed").GetComponent<Animator>().state);
		Fire(1);
		Assert.Equal("redDisplay", GameObject.Find("EnergijaRed").GetComponent<Animator>().state);
		// The last round un-racks: an empty gun only shakes.
		Fire(1);
		Assert.Equal(0, g.brojMetaka);
		Assert.Equal("shakeEmpty", Gun());
		// Dropping the magazine refills it and un-racks.
		for (int mag = 2; mag <= 3; mag++)
		{
			Tap("magacin"); Tap("magacin");
			// Two magacin taps refill to 9, but the next pull fires nothing until repetir.
			Assert.Equal(9, g.brojMetaka);
			Fire(1);
			Assert.Equal(9, g.brojMetaka);
			Tap("repetir");
			Fire(9);
		}
		// 27 shots: nine from the first load and nine from each of the two refills.
		Assert.Equal(27, Shots());
		Assert.Equal(0, Build.Count("reklama_Home_NoAdmob"));
		Tap("magacin");
		// The reklama_Home_NoAdmob call comes on the magacin tap after the 27th shot.
		Assert.Equal(1, Build.Count("reklama_Home_NoAdmob"));
		// In auto mode a pull on the emptied gun fires nothing.
		_TheGame.autoB = true;
		Tap("magacin");
		// Ten auto pulls add nine shots, 27 + 9 = 36; the tenth pull finds the gun empty.
		Fire(10);
		Assert.Equal(36, Shots());
	}

	static readonly string[] grenades = { "granata1", "granata2", "granata3", "grenadeobj", "grenadeTrigger", "RepetirGrenade", "grenadeShoot" };

	[Fact]
	public void GrenadeRifleFiresItsThreeGrenadesAndRefills()
	{
		control4 g = Gun<control4>(r => { r.otherBullets = true; r.noLock = true; }, grenades);
		// granata3 is hidden at first and shown after half a second, when _toyInst reports three
		// grenades and otherBullets.
		Assert.False(Shown("granata3"));
		Host.Seconds(0.5f);
		Assert.True(Shown("granata3"));
		Assert.Equal(3, _toyInst.BrGranata);
		Assert.True(_toyInst.otherBullets);
		// The grenade slide arms nothing while the rifle's magazine is out.
		Tap("RepetirGrenade");
		Tap("grenadeTrigger");
		Assert.Equal("shakeEmpty", Gun());
		Assert.Equal(3, g.brojGranata);
		// With the magazine closed, RepetirGrenade arms the grenade trigger; one shot drops the
		// count to 2, plays shakeGrenade and starts grenadeShoot with shootgr.
		Tap("magacin");
		Tap("RepetirGrenade");
		Tap("grenadeTrigger");
		Assert.Equal(2, _toyInst.BrGranata);
		Assert.Contains("shakeGrenade", Build.Played(g.gun));
		Assert.Equal("shootgr", Build.Played(GameObject.Find("grenadeShoot")).First());
		Assert.False(Shown("granata3"));
		Tap("grenadeTrigger"); Tap("grenadeTrigger");
		Assert.Equal(0, g.brojGranata);
		// A fourth pull with no grenades only shakes; tapping grenadeobj refills to 3.
		Tap("grenadeTrigger");
		Assert.Equal("shakeEmpty", Gun());
		Assert.Equal(0, g.brojGranata);
		Tap("grenadeobj");
		Assert.Equal(3, _toyInst.BrGranata);
		Assert.True(Shown("granata1"));
		// The rifle part fires as the rifle does.
		Tap("repetir");
		Tap("okidac");
		// The rifle part starts from 14 like the rifle, so one shot leaves 13.
		Assert.Equal(13, g.brojMetaka);
		Assert.Contains("shoot", Build.Played(g.shoot));
		// Without grenades the rifle part still answers taps.
		g = Gun<control4>(r => r.noLock = true);
		Tap("magacin"); Tap("repetir"); Tap("okidac");
		Assert.Equal(13, g.brojMetaka);
	}

	static control6 Revolver()
	{
		return Gun<control6>(r =>
		{
			// The cylinder is built here with an Animation and spustiCyl, beside a chamber
			// carrying ChamberControl.
			GameObject cyl = Build.Part("cylinder", r.transform, 6, 3);
			cyl.AddComponent<Animation>();
			cyl.AddComponent<spustiCyl>();
			Build.Add<ChamberControl>("chamber", r.transform);
		});
	}

	[Fact]
	public void RevolverLoadsTenRoundsAndFiresWithTheCylinderUp()
	{
		control6 g = Revolver();
		Assert.Equal(0, control6.brojMetaka);
		// The revolver fills itself over time: metak6 is shown and metak10 hidden at 0.8 seconds,
		// and ten rounds are in by 1.1 seconds.
		Host.Seconds(0.8f);
		Assert.True(Shown("metak6"));
		Assert.False(Shown("metak10"));
		Host.Seconds(0.3f);
		Assert.Equal(10, control6.brojMetaka);
		Tap("kocnica");
		Tap("repetir");
		Tap("okidac");
		Assert.Equal(10, control6.brojMetaka);
		Assert.Equal("shakeEmpty", Gun());
		// A quick cylinder tap plays podignicil and leaves chamberDown false; only then does the
		// trigger fire.
		Tap("cylinder", 0.1f);
		Assert.False(spustiCyl.chamberDown);
		Assert.Equal("podignicil", GameObject.Find("cylinder").GetComponent<Animation>().state);
		Tap("okidac", 3);
		Assert.Equal(9, control6.brojMetaka);
		Assert.Equal(1, Shots());
		Assert.False(Shown("metak10"));
		Transform chamber = GameObject.Find("chamber").transform;
		// A dot product above 0.999 accepts a rotation within about 5 degrees of 324 about the x
		// axis.
		Assert.True(Quaternion.Dot(chamber.rotation, Quaternion.AngleAxis(324, Vector3.right)) > 0.999f);
		// metak brings the count back to 10.
		Tap("metak", 1);
		Assert.Equal(10, control6.brojMetaka);
	}

	[Fact]
	public void RevolverRules()
	{
		control6 g = Revolver();
		Host.Seconds(1);
		Tap("kocnica"); Tap("repetir");
		// Clicks on the cylinder within half a second are ignored; a later one lowers it.
		Tap("cylinder", 0.1f); Tap("cylinder", 0.5f);
		Assert.False(spustiCyl.chamberDown);
		Tap("cylinder");
		Assert.True(spustiCyl.chamberDown);
		// With the cylinder down the trigger fires nothing.
		Tap("okidac");
		Assert.Equal(10, control6.brojMetaka);
		// Raised, but with the safety locked again: nothing fires.
		Tap("cylinder");
		Tap("kocnica");
		Tap("okidac");
		Assert.Equal(10, control6.brojMetaka);
		Tap("kocnica");
		Tap("okidac");
		Assert.Equal(9, control6.brojMetaka);
		// In auto mode an empty gun only shakes.
		_TheGame.autoB = true;
		// Ten auto pulls take the count from 9 to 0, and the last pull only shakes.
		for (int i = 0; i < 10; i++) Tap("okidac", 0.3f);
		Assert.Equal(0, control6.brojMetaka);
		Assert.Equal("shakeEmpty", Gun());
	}

	[Fact]
	public void BowFiresALoadedArrow()
	{
		bowScript b = Gun<bowScript>();
		Tap("repetir");
		// Racking with no arrow plays bowstop on repetir and leaves the bow's animator with no
		// state.
		Assert.Equal("bowstop", Gun("repetir"));
		Assert.Null(Gun("bow"));
		Tap("arrow");
		Tap("repetir", 1.2f);
		// The loaded shot plays telo then telostop on the bow and one shoot on the arrow.
		Assert.Equal(new[] { "telo", "telostop" }, Build.Played(b.bow));
		Assert.Contains("shoot", Build.Played(b.arrow));
		Assert.Equal(1, b.arrow.GetComponent<AudioSource>().plays);
		// The readout is 0 or below after the shot.
		Assert.True(_toyInst.BrMetaka <= 0);
	}

	[Fact]
	public void BowRules()
	{
		// In auto mode one press and release is a full shot that reloads itself.
		bowScript b = Gun<bowScript>();
		_TheGame.autoB = true;
		// Two auto taps give two shots with no arrow tap and no interstitial.
		Tap("repetir", 1.2f); Tap("repetir", 1.2f);
		Assert.Equal(2, b.arrow.GetComponent<AudioSource>().plays);
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		// Every sixth manual shot asks for an interstitial.
		_TheGame.autoB = false;
		// The auto shots above do not count toward the manual tally: five manual shots after them
		// still bring no request.
		for (int i = 0; i < 5; i++) { Tap("arrow"); Tap("repetir", 1.2f); }
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		Tap("arrow"); Tap("repetir", 1.2f);
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}

	[Fact]
	public void EveryGunVibratesAndFlashesOnAShot()
	{
		// Each entry builds a gun and lists the taps that lead to one shot; every tap but the last
		// is made before vibrate and flash are switched on, so only the shot itself can trigger
		// them.
		var guns = new (Action build, string[] taps)[]
		{
			(() => Pistol(), new[] { "magacin", "moon", "magacin", "okidac" }),
			(() => Gun<control2>(), new[] { "okidac" }),
			(() => Gun<control3>(r => r.NoLock = true), new[] { "okidac" }),
			(() => Gun<control4>(r => { r.noLock = true; r.otherBullets = true; }, grenades), new[] { "okidac" }),
			(() => Revolver(), new[] { "kocnica", "cylinder", "okidac" }),
			(() => Gun<bowScript>(), new[] { "repetir" }),
		};
		foreach (var (build, taps) in guns)
		{
			build();
			_TheGame.autoB = true;
			// The 1.2-second wait lets start-up work finish, such as the revolver's self-loading.
			Host.Seconds(1.2f);
			foreach (string t in taps.Take(taps.Length - 1)) Tap(t, 1);
			_TheGame.vibrateB = _TheGame.flashB = true;
			Tap(taps.Last());
			// Exactly one of each is expected for every gun, so each rebuild must start the counts
			// afresh.
			Assert.Equal((1, 1), (Build.Count("Vibrate"), Build.Count("Flash")));
		}
	}
}
