/*
 * Checks the small helper components, each in its own freshly reset scene: the ad and analytics
 * wrappers and the vibration request, the ZSound clip player, the smoothed and shaking
 * CameraFollow, the spinning, sorting and emitting decorations, the looping background and the two
 * screen-sized cameras. Each test builds only the objects its component needs inside Host.Load and
 * then drives the component with frames or seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ads and sound helpers, the camera follow, and the scene decorations.</summary>
public class HelpersTests
{
	[Fact]
	public void AdWrappersAskTheActivity()
	{
		Build.Reset();
		AdManager ads = null;
		androidOps ops = null;
		Host.Load(() => { ads = Build.Add<AdManager>("Ads"); ops = Build.Add<androidOps>("Ops"); });
		AdManager.ShowBanner(); AdManager.HideBanner(); AdManager.CheckIfVideoAvailable(); AdManager.ShowRewardVideo();
		AdManager.ShowFirstStartInterstitial(); AdManager.ShowInterstitial(); AdManager.FlurrySingle("e");
		AdManager.FlurryStackedEvent("name", "value");
		// Each static wrapper makes one activity call, in this order: CheckIfVideoAvailable maps
		// to ImaLiVideoReward and ShowRewardVideo to ShowRewardVide0.
		Assert.Equal(new[] { "ShowBanner", "HideBanner", "ImaLiVideoReward", "ShowRewardVide0", "Eclipse_Reklame_FirstStart",
			"Eclipse_Reklame", "callFlurry_single", "callFlurry" }, Build.Calls());
		// FlurryStackedEvent joins the name and the value with *** into a single argument.
		Assert.Equal("name***value", Host.ActivityCalls.Last().Args[0]);

		// The two activity callbacks set the video-available and watched flags, and showing a
		// video clears both.
		ads.IzAS_statusRewardVideo();
		ads.IzAS_OdgledaoVideo();
		Assert.True(AdManager.isVideoAvailable && AdManager.didFinishWatchingVideo);
		AdManager.ShowRewardVideo();
		Assert.False(AdManager.isVideoAvailable || AdManager.didFinishWatchingVideo);

		// Requests within one frame make one vibration.
		androidOps.vibracija = true; androidOps.vibracija = true;
		Host.Frame(3);
		Assert.Equal(1, Build.Count("Vibracija"));
	}

	[Fact]
	public void ZSoundPlaysItsClipsAtTheirPitches()
	{
		Build.Reset();
		ZSound z = null;
		Host.Load(() => z = Build.Add<ZSound>("ZSound", null, typeof(AudioSource)));
		z._audioSrc = z.GetComponent<AudioSource>();
		z.Anim_1 = new AudioClip("a1"); z.Anim_2 = new AudioClip("a2"); z.Anim_3 = new AudioClip("a3");
		z.pitch1 = 1.5f; z.pitch2 = 0.8f;
		z.ZSoundClick1();
		// Click1 sets volume 0.7 and pitch1; clips 2 and 3 both play at pitch2, and all three
		// clips play in order.
		Assert.Equal((0.7f, 1.5f), (z._audioSrc.volume, z._audioSrc.pitch));
		z.ZSoundClick2();
		Assert.Equal(0.8f, z._audioSrc.pitch);
		z.ZSoundClick3();
		Assert.Equal(0.8f, z._audioSrc.pitch);
		Assert.Equal(new[] { "a1", "a2", "a3" }, z._audioSrc.played);
	}

	[Fact]
	public void CameraFollowsSmoothlyAndShakesForAWhile()
	{
		Build.Reset();
		CameraFollow follow = null;
		GameObject player = null;
		Host.Load(() =>
		{
			follow = Build.Camera().gameObject.AddComponent<CameraFollow>();
			follow.smoothTimeX = follow.smoothTimeY = 0.3f;
			follow.player = player = Build.Obj("Player", null, 3, 2);
		});
		Host.Frame();
		Vector3 p = follow.transform.position;
		// With a smooth time of 0.3, one frame moves the camera only part of the way toward the
		// player at x 3; y is above 0 and z stays at -10.
		Assert.True(p.x > 0 && p.x < 1 && p.y > 0 && p.z == -10);
		Host.Seconds(3);
		// Three seconds are enough to settle on the player to one decimal place.
		Assert.Equal(3, follow.transform.position.x, 1);
		Assert.Equal(2, follow.transform.position.y, 1);

		follow.ShakeCamera(0.5f, 0.5f);
		Host.Frame();
		// A shake of 0.5 moves the camera off x 3; once the shake has run out, a further frame
		// leaves the position unchanged.
		Assert.NotEqual(3, follow.transform.position.x, 2);
		Host.Seconds(3);
		p = follow.transform.position;
		Host.Frame();
		Assert.Equal(p, follow.transform.position);
	}

	[Fact]
	public void DecorationsTurnSpinAndEmit()
	{
		Build.Reset();
		HexSpinner hex = null; rotate rot = null; MC_AutoRotate auto = null; rendererOrder order = null;
		CFX_ShurikenThreadFix fix = null; tesTada spiral = null;
		Host.Load(() =>
		{
			Build.Camera();
			hex = Build.Add<HexSpinner>("Hex", null, typeof(Animator));
			rot = Build.Add<rotate>("Rotate");
			rot.speed = 90;
			auto = Build.Add<MC_AutoRotate>("AutoRotate");
			auto.rotation = new Vector3(0, 0, 45);
			order = Build.Add<rendererOrder>("Order", null, typeof(SpriteRenderer));
			order.renderOrder = 7;
			GameObject fx = Build.Off("Effect");
			Build.Obj("Sparks", fx.transform, 0, 0, typeof(ParticleSystem));
			fix = fx.AddComponent<CFX_ShurikenThreadFix>();
			spiral = Build.Add<tesTada>("Spiral");
			spiral.pointObject = Host.Prefab(Build.Obj("Point"));
		});
		Host.Seconds(1);
		// After one second, speed 90 gives 90 degrees, and the rotation of 45 on z gives 45
		// degrees.
		Assert.Equal(90, rot.transform.eulerAngles.z, 1);
		Assert.Equal(45, auto.transform.eulerAngles.z, 1);
		Assert.Equal(7, order.GetComponent<Renderer>().sortingOrder);
		// The hex animator sits in hexStop, starts on the next frame, and is back in hexStop after
		// hexInt seconds.
		Assert.Equal("hexStop", hex.GetComponent<Animator>().state);
		Host.Frame();
		Assert.Equal("hexStart", hex.GetComponent<Animator>().state);
		Host.Seconds(hex.hexInt);
		Assert.Equal("hexStop", hex.GetComponent<Animator>().state);
		// The spiral lays one point a frame after its 1.5 s wait.
		Host.Seconds(1.5f - hex.hexInt % 1.5f);
		int points = Object.FindObjectsOfType<Transform>().Count(t => t.name == "Point(Clone)");
		Host.Frame(10);
		Assert.Equal(points + 10, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Point(Clone)"));

		ParticleSystem sparks = fix.GetComponentInChildren<ParticleSystem>(true);
		fix.gameObject.SetActive(true);
		// Activating the effect object leaves the child emitter off until the next frame, when it
		// is enabled and played once.
		Assert.False(sparks.enableEmission);
		Host.Frame();
		Assert.True(sparks.enableEmission && sparks.plays == 1);
	}

	[Fact]
	public void BackgroundScrollsAndRecyclesItsLeftmostPart()
	{
		Build.Reset();
		animBack back = null;
		Host.Load(() =>
		{
			Build.Camera();
			back = Build.Add<animBack>("Background");
			back.isLooping = true;
			for (int i = 0; i < 3; i++)
				Build.Obj("Part" + i, back.transform, 20 * i, 0, typeof(SpriteRenderer)).transform.localScale = new Vector3(20, 10, 1);
		});
		Host.Seconds(1);
		// One second scrolls the background to x -10; by two seconds part 0, which has gone left
		// of the view, is moved to local x 60, after the last part at 40.
		Assert.Equal(-10, back.transform.position.x, 1);
		Assert.Equal(0, back.transform.GetChild(0).localPosition.x, 1);
		Host.Seconds(1);
		Assert.Equal(60, back.transform.GetChild(0).localPosition.x, 1);
	}

	[Fact]
	public void CameraSizesFollowTheScreen()
	{
		Build.Reset();
		Camera cam = null;
		Host.Load(() =>
		{
			cam = Build.Camera();
			cam.gameObject.AddComponent<PixelDensityCamera>();
		});
		Screen.width = 1080; Screen.height = 1920;
		Host.Frame();
		// A 1080×1920 screen gives size 9.6 with PixelDensityCamera, and 5.69 once
		// ScaleWidthCamera replaces it.
		Assert.Equal(9.6f, cam.orthographicSize, 3);
		Object.Destroy(cam.GetComponent<PixelDensityCamera>());
		cam.gameObject.AddComponent<ScaleWidthCamera>();
		Host.Frame(2);
		Assert.Equal(5.69f, cam.orthographicSize, 3);
	}
}
