/*
 * Plays Stick Hero against three trigger platforms at y = -3, each with a PlatformEnd and a Bonus
 * child. The scene also holds a thin stick whose inactive Tip child carries StickTipScript, a
 * player at x = -3 with gravity off, and a collectable diamond. Platform spacing is set to 3–5
 * units and scale to 1–2 before Build.Fill. Drop holds for ten frames to grow the stick, releases
 * it, optionally reports where the tip landed, then waits 0.8 seconds for the fall. The tests
 * drive landing, walking, the bonus, the flip under the stick and death by sending contacts to the
 * tip or the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Stick Hero: StickHeroScript, StickHeroPlayerScript and StickTipScript.</summary>
public class StickHeroTests
{
	static StickHeroScript m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = cam.AddComponent<StickHeroScript>();
		// The tests land on platforms[1], and platforms[2] is the next one placed.
		m.platforms = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			m.platforms[i] = Build.Trigger("Platform", null, 0, -3).transform;
			m.platforms[i].gameObject.AddComponent<SpriteRenderer>();
			m.platforms[i].localScale = new Vector3(1.5f, 4, 1);
			Build.Trigger("PlatformEnd", m.platforms[i]);
			Build.Trigger("Bonus", m.platforms[i]);
		}
		m.stick = Build.Obj("Stick").transform;
		m.stick.localScale = new Vector3(0.1f, 0.05f, 1);
		// The tip starts inactive; the first test shows it switches on at release and off after it
		// lands.
		Build.Trigger("Tip", m.stick).AddComponent<StickTipScript>().gameObject.SetActive(false);
		m.player = Build.Obj("Player", null, -3, -0.4f, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(StickHeroPlayerScript)).transform;
		m.player.GetComponent<Rigidbody2D>().gravityScale = 0;
		m.collectableDiamond = Build.Trigger("Diamond").transform;
		m.minXplatformDistance = 3; m.maxXplatformDistance = 5;
		m.platformYpos = -3;
		m.minPlatformScale = 1; m.maxPlatformScale = 2;
		Build.Fill(m);
	}

	static StickHeroScript Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	static void Play() { m.StartGame(); Host.Seconds(0.6f); }

	/// <summary>
	/// GetChild(0) is the tip because it is the stick's only child.
	/// </summary>
	static Collider2D Tip => Build.Coll(m.stick.GetChild(0));

	/// <summary>Holds to grow the stick, then releases it.</summary>
	static void Drop(Collider2D lands = null)
	{
		Host.Press(); Host.Frame(10);
		Host.Release(); Host.Frame();
		if (lands != null) Host.Contact(Tip, lands);
		Host.Seconds(0.8f);
	}

	[Fact]
	public void StickReachesThePlatformAndTheHeroWalksAcross()
	{
		Start();
		Play();
		Assert.True(m.gameMenu.activeSelf);
		float start = m.stick.localScale.y;
		Host.Press(); Host.Frame(10);
		Assert.True(m.stick.localScale.y > start);
		Host.Release(); Host.Frame();
		Assert.True(m.stick.GetChild(0).gameObject.activeSelf);
		Assert.Contains(m.stickFalling, m.effectsAsrc.oneShots);
		// Landing on the platform scores 1 and switches the tip off; 0.8 seconds later the stick
		// lies at 270 degrees.
		Host.Contact(Tip, Build.Coll(m.platforms[1]));
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.False(m.stick.GetChild(0).gameObject.activeSelf);
		Host.Seconds(0.8f);
		Assert.Equal(270, m.stick.eulerAngles.z, 1);

		float x = m.player.position.x;
		Host.Seconds(1);
		Assert.True(m.player.position.x > x + 2);
		// The camera ends 3 units to the right of the walking player.
		Assert.Equal(m.player.position.x + 3, m.transform.position.x, 1);
		Assert.True(m.platforms[2].gameObject.activeSelf);
		Host.Seconds(2);
		// After the walk the next platform sits 3 to 5 units past the current one, the bounds set
		// in Scene.
		Assert.InRange(m.platforms[2].localPosition.x - m.platforms[1].localPosition.x, 3, 5);

		// Reaching PlatformEnd stops the hero and resets the stick 0.25 ahead of him, at its
		// starting length and upright.
		Host.Contact(Build.Coll(m.player), Build.Coll(m.platforms[1].GetChild(0)));
		x = m.player.position.x;
		Host.Frame(5);
		Assert.Equal(x, m.player.position.x);
		Assert.Equal(x + 0.25f, m.stick.position.x, 3);
		Assert.Equal(start, m.stick.localScale.y);
		Assert.Equal(0, m.stick.eulerAngles.z);
	}

	[Fact]
	public void StickHeroRules()
	{
		Build.SharedRules(Start, g => Play());
		// A short stick drops the hero when he reaches its tip.
		Drop();
		// With no landing reported, the hero meets the tip, his gravity becomes 2, and the
		// game-over menu shows within 1.6 seconds with no coins.
		Host.Contact(Tip, Build.Coll(m.player));
		Assert.Equal(2, m.player.GetComponent<Rigidbody2D>().gravityScale);
		Host.Seconds(1.6f);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("0", m.gameOverCoindDispay.text);

		// The bonus gives two points; a tap while walking flips the hero under the stick, where a
		// diamond counts and a platform kills.
		Start();
		Play();
		// Child 1 is the Bonus, so this landing scores 2 instead of 1.
		Drop(Build.Coll(m.platforms[1].GetChild(1)));
		Assert.Equal("2", m.scoreDisplay.text);
		// While paused, a tap on the exit menu's buttons does not flip him.
		Build.Escape(); Build.Click(); Build.Escape();
		Assert.Equal(Vector3.zero, m.player.eulerAngles);
		Build.Click();
		Assert.NotEqual(Vector3.zero, m.player.eulerAngles);
		Host.Contact(Build.Coll(m.player), Build.Coll(m.collectableDiamond));
		Assert.Equal("1", m.diamondDisplay.text);
		// Touching a platform while flipped sets isDead, and the game-over screen then shows score
		// 2 and the one diamond.
		Host.Contact(Build.Coll(m.player), Build.Coll(m.platforms[1]));
		Assert.True(StickHeroScript.isDead);
		Host.Seconds(1.6f);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal(("2", "1"), (m.gameOverCoindDispay.text, m.gameOverDiamondDispay.text));
	}
}
