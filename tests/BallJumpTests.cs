using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Ball Jump: BallJumpMain, BallJumpPlayer and ObstacleScript.</summary>
public class BallJumpTests
{
	static BallJumpMain m;

	static GameObject Obstacle(float y)
	{
		// Only the ObsBar child carries a collider, so a hit on an obstacle is reported against
		// that child rather than the obstacle's root.
		GameObject o = Build.Obj("Obstacle", null, 0, y, typeof(ObstacleScript));
		Build.Obj("ObsBar", o.transform, 0, 0, typeof(BoxCollider2D));
		return o;
	}

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		m = cam.AddComponent<BallJumpMain>();
		m.player = Build.Obj("Ball", null, 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BallJumpPlayer)).transform;
		m.leftWalls = new Transform[3];
		m.rightWalls = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			m.leftWalls[i] = Build.Obj("LeftWall", null, 0, 0, typeof(BoxCollider2D)).transform;
			m.rightWalls[i] = Build.Obj("RightWall", null, 0, 0, typeof(BoxCollider2D)).transform;
		}
		m.firstObstacle = Obstacle(3).transform;
		// The game clones this template, and the first test finds the clone by the name
		// Obstacle(Clone).
		m.obstacles = new[] { Host.Prefab(Obstacle(0)) };
		Build.Fill(m);
	}

	static BallJumpMain Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		return m;
	}

	static Rigidbody2D Ball => m.player.GetComponent<Rigidbody2D>();

	/// <summary>Taps every 0.35 s until the ball is above y.</summary>
	static void ClimbTo(float y) { while (m.player.position.y < y) { Build.Click(); Host.Seconds(0.3f); } }

	[Fact]
	public void TapsClimbPastAnObstacleThenAnObstacleEndsTheGame()
	{
		Start();
		// 2.8125 is the view's half-width: orthographic size 5 times the portrait aspect 720/1280
		// gives 5 × 0.5625.
		Assert.Equal(-2.8125f, m.leftWalls[0].position.x, 3);
		Assert.Equal(2.8125f, m.rightWalls[0].position.x, 3);
		m.StartGame();
		Assert.Equal(1.5f, Ball.gravityScale);
		Host.Press(); Host.Frame();
		Assert.True(Ball.velocity.x > 0);
		Assert.Equal(7.5f, Ball.velocity.y);
		Host.Release(); Host.Frame();
		Host.Contact(Build.Coll(m.player), Build.Coll(m.rightWalls[0]));
		Assert.Contains(m.wallHitSound, m.effectsAsrc.oneShots);
		float vx = Ball.velocity.x;
		// After the right wall is hit, a tap must lower the x velocity below its value before the
		// tap.
		Build.Click();
		Assert.True(Ball.velocity.x < vx);

		GameObject first = m.firstObstacle.gameObject;
		ClimbTo(8.5f);
		while (m.scoreDisplay.text == "0") { Build.Click(); Host.Seconds(0.3f); }
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.Equal(5.25f, BallJumpPlayer.sideForceMultiplier);
		GameObject next = GameObject.Find("Obstacle(Clone)");
		Assert.True(next.transform.position.y > 9);
		Host.Seconds(1);
		// A destroyed object converts to false, so this checks that the first obstacle is gone
		// about a second after it was passed.
		Assert.False(first);

		// The contact is made with the bar of the spawned obstacle, GetChild(0), and it ends the
		// game with one coin and no diamonds.
		Host.Contact(Build.Coll(m.player), Build.Coll(next.transform.GetChild(0)));
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("1", m.gameOverCoindDispay.text);
		Assert.Equal("0", m.gameOverDiamondDispay.text);
		Assert.False(BallJumpMain.gameOn);
	}

	[Fact]
	public void BallJumpRules()
	{
		Build.SharedRules(Start, g => g.StartGame());
		// While paused, a tap on the exit menu's buttons neither pushes the ball nor counts as a tap.
		Build.Escape();
		Vector2 v = Ball.velocity;
		Build.Click();
		Assert.Equal(v, Ball.velocity);
		Assert.DoesNotContain(m.tapSound, m.effectsAsrc.oneShots);
		Build.Escape();

		// The walls are recycled 20 up as the ball climbs.
		ClimbTo(31);
		for (int i = 0; i < 3; i++) Build.Click();
		Assert.Equal(60, m.leftWalls[0].position.y);
		Assert.Equal(60, m.rightWalls[0].position.y);

		// Replay reloads build index 15 and starts at once.
		Host.BuildScenes[15] = "BallJump";
		// Any scene name or index rebuilds this scene, so m points at the new scene's script once
		// Replay's load has run.
		Host.SceneBuilder = (name, index) => Scene();
		m.Replay();
		Host.Frame(2);
		Assert.Equal(15, SceneManager.GetActiveScene().buildIndex);
		Assert.True(BallJumpMain.gameOn);
		Assert.True(m.gameMenu.activeSelf && !m.startMenu.activeSelf);
	}
}
