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
			Program.BuildToyPrefabs();
			c = ((GameObject)Object.Instantiate(Resources.Load("1"))).GetComponent<control>();
		});
		Host.Frame();
		return c;
	}

	static void Tap(string part, float wait = 0.5f) { Build.Tap(part); Host.Seconds(wait); }

	[Fact]
	public void PistolLoadsTwoRoundsAndFiresOne()
	{
		control c = Pistol();
		Tap("magacin");
		Tap("metak"); Tap("metak", 1);
		Tap("magacin");
		Tap("repetir");
		Tap("okidac", 1);
		Assert.Equal(1, c.brojMetaka);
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
		Tap("okidac");
		Assert.Equal(1, c.brojMetaka);
		Assert.Equal(0, c.shoot.GetComponent<AudioSource>().plays);
		// Auto mode fires without racking; with vibrate on the shot asks the activity to vibrate.
		_TheGame.autoB = true;
		_TheGame.vibrateB = true;
		Tap("okidac", 1);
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
			Tap("magacin"); Tap("moon", 1); Tap("magacin");
			for (int i = 0; i < 4; i++) Tap("okidac");
		}
		Assert.Equal(8, c.shoot.GetComponent<AudioSource>().plays);
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		Tap("magacin");
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
		Tap("magacin"); Tap("magacin");
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}
}
