using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Chilly Ski: ChillySkiMain, ChillySkiPlayer and ChillySkiBonus.</summary>
public class ChillySkiTests
{
	static ChillySkiMain m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = cam.AddComponent<ChillySkiMain>();
		m.leftWall = Build.Trigger("LeftWall").transform;
		m.rightWall = Build.Trigger("RightWall").transform;
		GameObject skier = Build.Obj("Skier", null, 0, 2, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(TrailRenderer), typeof(CircleCollider2D));
		skier.AddComponent<ChillySkiPlayer>().bonusPrefab = Host.Prefab(Build.Obj("Bonus", null, 0, 0, typeof(ChillySkiBonus)));
		m.playerRB = skier.GetComponent<Rigidbody2D>();
		m.bg = Build.Obj("Background").transform;
		GameObject tree = Build.Trigger("Tree");
		Build.Obj("pine", tree.transform, 0, 0, typeof(SpriteRenderer));
		m.obstaclePrefab = Host.Prefab(tree);
		m.diamondPrefab = Host.Prefab(Build.Trigger("Gem"));
		m.pineSprites = new[] { new Sprite("pine1"), new Sprite("pine2") };
		Build.Trigger("Death", null, 0, -30);
		Build.Fill(m);
	}

	static ChillySkiMain Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	static Collider2D Skier => Build.Coll(m.playerRB);

	[Fact]
	public void SkierTurnsScoresCollectsAndCrashes()
	{
		Start();
		Assert.Equal(300, m.bg.Cast<Transform>().Count(t => t.name == "Border"));
		Assert.Equal(15, m.bg.Cast<Transform>().Count(t => t.name == "Diamond"));
		Assert.StartsWith("pine", m.bg.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(m.mainMenu.activeSelf);

		m.StartGame();
		float vx = m.playerRB.velocity.x;
		// The skier starts at 2 units a second sideways, in either direction, and a tap must
		// reverse that velocity exactly.
		Assert.Equal(2, Mathf.Abs(vx));
		Host.Seconds(1);
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.True(m.playerRB.transform.position.y < 2);
		Build.Click();
		Assert.Equal(-vx, m.playerRB.velocity.x);
		Assert.Contains(m.skiTurn, m.effectsAsrc.oneShots);

		Transform tree = m.bg.GetChild(0);
		tree.position = m.playerRB.transform.position;
		Host.Contact(Skier, Build.Coll(tree));
		Assert.Equal("2", m.scoreDisplay.text);
		Transform bonus = GameObject.Find("Bonus(Clone)").transform;
		Host.Seconds(0.3f);
		// 0.3 s after a tree hit, the bonus is expected at the tree's x, above the tree, and grown
		// past scale 0.2.
		Assert.Equal(tree.position.x, bonus.position.x, 3);
		Assert.True(bonus.position.y > tree.position.y + 0.2f);
		Assert.True(bonus.localScale.x > 0.2f);

		// Child 300 is taken as a gem, which relies on the 300 Border children coming first under
		// the background.
		GameObject gem = m.bg.GetChild(300).gameObject;
		Host.Contact(Skier, gem.GetComponent<Collider2D>());
		Assert.Equal("1", m.diamondDisplay.text);
		Assert.False(gem.activeSelf);

		Host.Contact(Skier, Build.Coll("Death"));
		// The Death contact alone does not show the menu; it appears one frame later.
		Assert.False(m.gameOverMenu.activeSelf);
		Host.Frame();
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal(m.score.ToString(), m.gameOverCoindDispay.text);
		Assert.Equal("1", m.gameOverDiamondDispay.text);
		Assert.False(ChillySkiMain.gameOn);
	}

	[Fact]
	public void ChillySkiRules()
	{
		Build.SharedRules(Start, g => g.StartGame());
		// A wall ends the run too.
		Host.Contact(Skier, Build.Coll(m.leftWall));
		Host.Frame();
		Assert.True(m.gameOverMenu.activeSelf);
		// Every third start after the first shows an interstitial.
		m.StartGame(); m.StartGame();
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		// This is the fourth StartGame since the fresh start in SharedRules: one in its play step
		// and two just above. So starts two and three show no interstitial, and the fourth shows
		// one Eclipse_Reklame call.
		m.StartGame();
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}
}
