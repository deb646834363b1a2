using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Cube Escape: CubeEscapeMainScript.</summary>
public class CubeEscapeTests
{
	static CubeEscapeMainScript m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		cam.AddComponent<BoxCollider2D>();
		m = cam.AddComponent<CubeEscapeMainScript>();
		m.currentTrack = Build.Obj("Track").transform;
		m.currentTrack.localScale = new Vector3(1, 8, 1);
		m.trackPrefab = Host.Prefab(Build.Obj("Track"));
		m.player = Build.Obj("Block", null, 0, 0, typeof(SpriteRenderer)).transform;
		Build.Obj("Particles", m.player, 0, 0, typeof(ParticleSystem));
		Build.Obj("ScaleUp", m.player);
		m.collectableGem = Build.Obj("Diamond", null, 0, 0, typeof(BoxCollider2D));
		m.collectableGem.GetComponent<Collider2D>().isTrigger = true;
		Build.Fill(m);
	}

	static CubeEscapeMainScript Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	/// <summary>Lets the block slide until it is this far (in track units) from the far end's stop, then taps.</summary>
	static void TapAt(float fromStop)
	{
		while (m.player.localPosition.y < 0.4375f + fromStop) Host.Frame();
		Build.Click();
	}

	[Fact]
	public void APerfectStopScoresTwoAndZoomsThenSlidingOffEndsTheRun()
	{
		Start();
		Assert.True(m.startMenu.activeSelf);
		Assert.Equal(-0.4375f, m.player.localPosition.y, 4);
		m.StartGame();
		Assert.True(m.player.lossyScale.y > 0.99f);
		TapAt(-0.01f);
		Assert.Equal("2", m.scoreDisplay.text);
		Assert.True(m.player.lossyScale.y > 0.99f);
		Assert.True(Camera.main.orthographicSize > 5);
		Host.Seconds(0.3f);
		Assert.Equal(4.875f, Camera.main.orthographicSize, 3);
		Assert.NotSame(GameObject.Find("Track"), m.player.parent.gameObject);

		Host.Seconds(30);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("2", m.gameOverCoindDispay.text);
		Assert.False(m.player.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void CubeEscapeRules()
	{
		// A stop past the end trims the overshoot.
		Build.SharedRules(Start, g => g.StartGame());
		// While paused, a tap on the exit menu's buttons is not judged.
		Build.Escape(); Build.Click(); Build.Escape();
		Assert.True(CubeEscapeMainScript.gameOn);
		TapAt(0.04f);
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.InRange(m.player.lossyScale.y, 0.6f, 0.7f);
		Assert.Equal(5, Camera.main.orthographicSize);
		// A diamond counts a gem.
		Host.Contact(Build.Coll(Camera.main), Build.Coll(m.collectableGem));
		Assert.Equal("1", m.gemDisplay.text);
		Assert.False(m.collectableGem.activeSelf);

		// A tap far from the end ends the run.
		Start();
		m.StartGame();
		TapAt(-0.5f);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("0", m.gameOverCoindDispay.text);

		// Replay reloads the scene and starts at once.
		Host.SceneBuilder = (name, index) => Scene();
		m.Replay();
		Host.Seconds(0.3f);
		Assert.Equal("CubeEscape", SceneManager.GetActiveScene().name);
		Assert.True(CubeEscapeMainScript.gameOn);
		Assert.True(m.gameMenu.activeSelf);
	}
}
