using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Ball Shoot: BallShootMain, CannonScript and CannonballScript as the scene joins them.</summary>
public class BallShootTests
{
	static BallShootMain main;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		main = cam.AddComponent<BallShootMain>();
		main.effectsAsrc = cam.AddComponent<AudioSource>();
		main.musicAsrc = Build.Obj("Music", null, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		main.pucanj = new AudioClip("pucanj");
		main.bullsEye = new AudioClip("bullsEye");
		main.crashSound = new AudioClip("crash");
		main.ball = Build.Obj("Ball", null, 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(CannonballScript));
		// With no gravity, a ball that was never fired keeps the zero velocity that the no-fire
		// checks compare against.
		main.ball.GetComponent<Rigidbody2D>().gravityScale = 0;
		Build.Off("Explosion", main.ball.transform);
		main.leftWalls = new Transform[5];
		main.rightWalls = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			main.leftWalls[i] = Build.Obj("LeftWall" + i, null, 0, 0, typeof(BoxCollider2D)).transform;
			main.rightWalls[i] = Build.Obj("RightWall" + i, null, 0, 0, typeof(BoxCollider2D)).transform;
		}
		main.cannon0 = Cannon(0);
		main.cannon1 = Cannon(1);
		Build.Obj("Death", null, 0, -8, typeof(BoxCollider2D));
		main.scoreDisplay = Build.Obj("Score", null, 0, 0, typeof(Text)).GetComponent<Text>();
		main.startMenu = Build.Obj("StartMenu");
		main.gameMenu = Build.Obj("GameMenu");
		main.exitMenu = Build.Obj("ExitMenu");
		main.gameOverMenu = Build.Off("GameOverMenu");
		main.gameOverCoindDispay = Build.Obj("GOScore", null, 0, 0, typeof(Text)).GetComponent<Text>();
		main.gameOverDiamondDispay = Build.Obj("GODiamonds", null, 0, 0, typeof(Text)).GetComponent<Text>();
	}

	static GameObject Cannon(int n)
	{
		GameObject c = Build.Obj("Cannon" + n);
		var cs = c.AddComponent<CannonScript>();
		cs.dots = new GameObject[3];
		for (int i = 0; i < 3; i++) cs.dots[i] = Build.Obj("Dot" + i);
		// Landing in a cannon is reported as a contact with this collider, 0.5 below the cannon.
		// BotColl1 scores, while BotColl0, under the firing cannon, ends the round.
		Build.Obj("BotColl" + n, c.transform, 0, -0.5f, typeof(BoxCollider2D));
		return c;
	}

	static void Start()
	{
		Build.Portrait(Scene);
		Host.Seconds(0.5f);
	}

	/// <summary>Presses below and left of the active cannon, drags, and releases.</summary>
	static void Shoot()
	{
		Vector3 at = BallShootMain.currentActiveCannon.transform.position;
		// The press lands at (-1,-1) from the cannon and the drag ends at (-1.5,-2), down and to
		// the left. The first test expects the ball to leave up and to the right, against the
		// drag.
		Host.PointAt(at + new Vector3(-1, -1, 0)); Host.Press(); Host.Frame();
		Host.PointAt(at + new Vector3(-1.5f, -2, 0)); Host.Frame(3);
		Host.Release(); Host.Frame();
	}

	[Fact]
	public void ShootIntoTheOtherCannonScoresThenDeathEndsTheRound()
	{
		Start();
		main.StartGame();
		Host.Seconds(0.3f);
		Shoot();
		Rigidbody2D ball = main.ball.GetComponent<Rigidbody2D>();
		Assert.True(ball.velocity.y > 0 && ball.velocity.x > 0);
		Assert.Contains(main.pucanj, main.effectsAsrc.oneShots);
		Assert.True(CannonScript.isBallThrown);

		Host.Contact(main.ball.GetComponent<Collider2D>(), Build.Coll("BotColl1"));
		// The score and the switch to cannon1 are checked two frames after the contact, not at
		// once. By then cannon0's script is disabled and the ball sits on cannon1.
		Host.Frame(2);
		Assert.Equal("1", main.scoreDisplay.text);
		Assert.Same(main.cannon1, BallShootMain.currentActiveCannon);
		Assert.True(main.cannon1.GetComponent<CannonScript>().enabled);
		Assert.False(main.cannon0.GetComponent<CannonScript>().enabled);
		Assert.True(main.ball.activeSelf);
		Assert.Equal(main.cannon1.transform.position, main.ball.transform.position);

		Shoot();
		Host.Contact(main.ball.GetComponent<Collider2D>(), Build.Coll("Death"));
		Host.Frame();
		Assert.True(main.gameOverMenu.activeSelf);
		Assert.Equal("1", main.gameOverCoindDispay.text);
		Assert.Equal("0", main.gameOverDiamondDispay.text);
	}

	[Fact]
	public void BallShootRules()
	{
		// A press while the start menu shows fires nothing.
		Start();
		Shoot();
		Assert.Equal(Vector2.zero, main.ball.GetComponent<Rigidbody2D>().velocity);
		Assert.Empty(main.effectsAsrc.oneShots);

		// Falling back into the firing cannon ends the round.
		main.StartGame();
		Host.Seconds(0.3f);
		// While paused, a drag on the exit menu fires nothing.
		Build.Escape(); Shoot(); Build.Escape();
		Assert.Equal(Vector2.zero, main.ball.GetComponent<Rigidbody2D>().velocity);
		Shoot();
		Host.Contact(main.ball.GetComponent<Collider2D>(), Build.Coll("BotColl0"));
		Host.Frame();
		Assert.False(BallShootMain.gameOn);
		Assert.True(main.gameOverMenu.activeSelf);
		Assert.Equal("0", main.scoreDisplay.text);

		// Replay loads BallShoot, and the new scene starts the game by itself.
		Host.SceneBuilder = (name, index) => Scene();
		main.Replay();
		Host.Seconds(0.5f);
		Assert.Equal("BallShoot", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(main.startMenu.activeSelf);
		Assert.True(main.gameMenu.activeSelf);
		Assert.True(BallShootMain.gameOn);
	}

	[Fact]
	public void ComingBackAfterLeavingAFlyingBallThroughHomeStartsAFreshRound()
	{
		Start();
		main.StartGame();
		Host.Seconds(0.3f);
		Shoot();
		Build.Escape();
		// GoHome and the menu's LoadScene both go through this builder: the name BallShoot
		// rebuilds this scene, and any other name builds the main scene.
		Host.SceneBuilder = (name, index) => { if (name == "BallShoot") Scene(); else Program.BuildMainScene(); };
		// No Build.Reset runs between leaving and coming back. Statics set by the shot still in
		// flight, such as CannonScript.isBallThrown, can only be cleared by the game itself.
		main.GoHome();
		Host.Frame();
		// The test expects build index 9 to bring BallShoot back.
		Object.FindObjectOfType<MiniGameSceneScript>().LoadScene(9);
		Host.Seconds(1);
		Assert.Equal("BallShoot", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		// The start menu fires nothing; after Play the ball waits in Cannon0 and fires again.
		Shoot();
		Assert.Equal(Vector2.zero, main.ball.GetComponent<Rigidbody2D>().velocity);
		Assert.DoesNotContain(main.pucanj, main.effectsAsrc.oneShots);
		main.StartGame();
		Host.Seconds(0.3f);
		Assert.Equal(main.cannon0.transform.position, main.ball.transform.position);
		Shoot();
		Assert.True(main.ball.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.Contains(main.pucanj, main.effectsAsrc.oneShots);
	}
}
