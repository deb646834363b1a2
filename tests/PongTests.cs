/*
 * Drives the Pong mini-game through a built scene. Scene assembles a paddle carrying
 * PongMiniGameScript, four inactive pooled balls and a death zone below the paddle. Start loads
 * that scene in portrait and returns the script, and the tests then feed ball contacts through Hit
 * and Lost. The static m is replaced on every load, so each test calls Start, directly or through
 * Build.SharedRules, before touching the helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Pong: PongMiniGameScript and PongDeathScript.</summary>
public class PongTests
{
	/// <summary>
	/// Assigned by Scene on each load; Active, Hit and Lost all read it, so it is only meaningful
	/// after Start.
	/// </summary>
	static PongMiniGameScript m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = Build.Obj("Paddle", null, 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D)).AddComponent<PongMiniGameScript>();
		// Zero gravity keeps the paddle at its starting y, which the drag check compares exactly.
		m.GetComponent<Rigidbody2D>().gravityScale = 0;
		Build.Obj("PaddleSprite", m.transform, 0, 0, typeof(Animator));
		// The pool holds four balls while PongRules expects at most three in play, so one slot
		// stays spare.
		m.balls = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			m.balls[i] = Build.Obj("Ball" + i, null, 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer)).transform;
			m.balls[i].tag = "Ball";
			m.balls[i].GetComponent<Rigidbody2D>().gravityScale = 0;
			m.balls[i].gameObject.SetActive(false);
		}
		m.ballSprites = new[] { new Sprite("red"), new Sprite("blue") };
		// The death zone sits at y = -7; Lost reports a contact with it by name instead of moving
		// a ball there.
		Build.Obj("Death", null, 0, -7, typeof(BoxCollider2D), typeof(PongDeathScript));
		Build.Fill(m);
	}

	static PongMiniGameScript Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	/// <summary>
	/// Recomputed on each read, so indices shift as balls switch on and off; Active[0] is the first
	/// live ball in m.balls order.
	/// </summary>
	static Transform[] Active => m.balls.Where(b => b.gameObject.activeSelf).ToArray();
	static void Hit(Transform ball) => Host.Contact(Build.Coll(ball), Build.Coll(m));
	static void Lost(Transform ball) => Host.Contact(Build.Coll(ball), Build.Coll("Death"));

	[Fact]
	public void PaddleScoresServesMoreBallsAndLosesLives()
	{
		Start();
		Assert.True(m.startMenu.activeSelf);
		m.StartGame();
		Assert.Equal("3", m.lifes.text);
		Assert.Single(Active);
		Assert.True(Active[0].GetComponent<Rigidbody2D>().velocity.y < 0);

		// A drag moves the paddle along its line.
		Vector3 start = m.transform.position;
		Host.Pointer(360, 200); Host.Press(); Host.Frame(2);
		Host.Pointer(460, 300); Host.Frame(2);
		Host.Release(); Host.Frame();
		Assert.True(m.transform.position.x > start.x);
		Assert.Equal(start.y, m.transform.position.y);

		// Seven hits keep a single ball; the eighth raises the score to 8, plays pongAnim and
		// serves a second ball.
		for (int i = 0; i < 7; i++) Hit(Active[0]);
		Assert.Single(Active);
		Hit(Active[0]);
		Assert.Equal("8", m.score.text);
		Assert.Equal("pongAnim", m.GetComponentInChildren<Animator>().state);
		Assert.Equal(2, Active.Length);

		// A lost ball costs a life but is replaced, so two stay active until the lives run out.
		Lost(Active[1]);
		Assert.Equal("2", m.lifes.text);
		Assert.Equal(2, Active.Length);
		Lost(Active[0]); Lost(Active[0]);
		Assert.Equal("0", m.lifes.text);
		Assert.False(m.gameOverMenu.activeSelf);
		// The game-over menu appears on the next frame, not during the contact that took the last
		// life.
		Host.Frame();
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal(("8", "0"), (m.gameOverCoindDispay.text, m.gameOverDiamondDispay.text));
		Assert.Empty(Active);
	}

	[Fact]
	public void PongRules()
	{
		Build.SharedRules(Start, g => g.StartGame());
		// A serve skips balls still in play, so losing two balls out of order keeps three in play.
		for (int i = 0; i < 24; i++) Hit(Active[0]);
		Lost(m.balls[1]); Lost(m.balls[2]);
		Assert.Equal(3, Active.Length);
		// No more than three balls are served.
		for (int i = 0; i < 100; i++) Hit(Active[0]);
		Assert.Equal(3, Active.Length);
	}
}
