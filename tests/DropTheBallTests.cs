/*
 * Builds a Drop the Ball scene by hand, with four start positions, eight pooled blocks that each
 * carry a lives label, a ball, an arrow and a bottom collider, and drives it with simulated input,
 * contacts and time. Scene is passed to Build.Portrait by Start and stores the game in the shared
 * static m, which every helper and test reads afterwards, so Start must run first. The tests cover
 * aiming, launching, block hits, scoring, the new row after the ball reaches the bottom, and the
 * game-over and replay rules.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Drop the Ball: DropTheBallMain, UpMovingBalls and BottomCollider.</summary>
public class DropTheBallTests
{
	/// <summary>
	/// Set by Scene and read by every helper below; each test reassigns it by calling Start first.
	/// </summary>
	static DropTheBallMain m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = cam.AddComponent<DropTheBallMain>();
		m.canvas = (RectTransform)Build.Obj("Canvas", null, 0, 0, typeof(RectTransform)).transform;
		m.ballParent = Build.Obj("Blocks").transform;
		m.startPositions = new Transform[4];
		// Four starts one unit apart give x = -1.5, -0.5, 0.5 and 1.5, the positions the first row
		// is expected to take.
		for (int i = 0; i < 4; i++) m.startPositions[i] = Build.Obj("Start" + i, null, -1.5f + i, -3).transform;
		m.balls = new UpMovingBalls[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject block = Build.Obj("Block" + i, m.ballParent, 0, 0, typeof(RectTransform), typeof(Image), typeof(BoxCollider2D));
			// Lives reads child index 0, so each block's lives Text must be its first child.
			Build.Obj("Lives", block.transform, 0, 0, typeof(Text));
			m.balls[i] = block.AddComponent<UpMovingBalls>();
		}
		// The ball starts at y 4, the height it is expected back at after each bottom contact.
		m.ball = Build.Obj("Ball", null, 0, 4, typeof(RectTransform), typeof(Rigidbody2D), typeof(CircleCollider2D)).GetComponent<Rigidbody2D>();
		m.arrow = Build.Obj("Arrow", null, 0, 4).transform;
		Build.Obj("Bottom", null, 0, -5, typeof(BoxCollider2D), typeof(BottomCollider));
		Build.Fill(m);
	}

	static DropTheBallMain Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		return m;
	}

	/// <summary>
	/// Only blocks whose own activeSelf is true are listed, so a burst block drops out and the
	/// indices of the rest shift.
	/// </summary>
	static UpMovingBalls[] Active => m.balls.Where(b => b.gameObject.activeSelf).ToArray();
	/// <summary>
	/// Parses the label text, so a label that is not a number throws.
	/// </summary>
	static int Lives(UpMovingBalls b) => int.Parse(b.transform.GetChild(0).GetComponent<Text>().text);
	static void Hit(UpMovingBalls b) => Host.Contact(Build.Coll(m.ball), Build.Coll(b));
	static void Bottom() => Host.Contact(Build.Coll(m.ball), Build.Coll("Bottom"));

	[Fact]
	public void AimFireBurstABlockAndBringANewRow()
	{
		Start();
		m.StartGame();
		Assert.Equal(4, Active.Length);
		Assert.All(Active, b => Assert.InRange(Lives(b), 1, 6));
		Assert.Equal(new[] { -1.5f, -0.5f, 0.5f, 1.5f }, Active.Select(b => b.transform.position.x));

		// Aiming waits a second after the start.
		Host.PointAt(new Vector3(1, 2, 0)); Host.Press(); Host.Frame(); Host.Release(); Host.Frame();
		// This press comes before the one-second wait, so the ball stays at rest.
		Assert.Equal(Vector2.zero, m.ball.velocity);
		Host.Seconds(1);
		Host.PointAt(new Vector3(1, 2, 0)); Host.Press(); Host.Frame(3);
		Assert.NotEqual(0, m.arrow.eulerAngles.z);
		Host.Release(); Host.Frame();
		Vector2 v = m.ball.velocity;
		// Speed 10 to one decimal place: from the ball at (0, 4), pointing at (1, 2) gives the
		// direction (1, -2), so x is positive and y is negative.
		Assert.Equal(10, v.magnitude, 1);
		Assert.True(v.x > 0 && v.y < 0);
		Assert.True(m.trailGO.activeSelf && !m.arrow.gameObject.activeSelf);

		UpMovingBalls block = Active[0];
		int lives = Lives(block);
		Hit(block);
		// The first hit turns gravity on for the ball.
		Assert.Equal(1, m.ball.gravityScale);
		Assert.Equal(lives - 1, Lives(block));
		for (int i = 1; i < lives; i++) Hit(block);
		// A burst block stays active briefly; by 0.2 s it is gone and the score reads 1.
		Host.Seconds(0.2f);
		Assert.False(block.gameObject.activeSelf);
		Assert.Equal("1", m.scoreDisplay.text);

		float y = Active[0].transform.position.y;
		Bottom();
		Assert.Equal(0, m.ball.gravityScale);
		Assert.Equal(Vector2.zero, m.ball.velocity);
		Assert.Equal(4, m.ball.transform.position.y, 3);
		// A bottom contact resets the ball to y 4 with no velocity and gravity off, and the first
		// active block moves up by 1.05.
		Assert.Equal(y + 1.05f, Active[0].transform.position.y, 3);
		// Together with the new row, four to six blocks are active.
		Assert.InRange(Active.Length, 4, 6);
	}

	[Fact]
	public void DropTheBallRules()
	{
		// Build.SharedRules runs the rule checks shared with other games; the rest of this test
		// goes on from the game it leaves in m.
		Build.SharedRules(Start, g => g.StartGame());
		// While paused, a tap on the exit menu's buttons does not launch the ball.
		Host.Seconds(1);
		// Escape opens the exit menu, the click lands on it, and the second Escape closes it, and
		// the ball must still be at rest.
		Build.Escape(); Build.Click(); Build.Escape();
		Assert.Equal(Vector2.zero, m.ball.velocity);
		// A block showing the gem gives a diamond instead of a point.
		UpMovingBalls block = Active[1];
		// Swapping in gemSprite is enough to make the block pay out as a gem block.
		block.GetComponent<Image>().sprite = m.gemSprite;
		for (int i = Lives(block); i > 0; i--) Hit(block);
		Host.Seconds(0.2f);
		Assert.Equal("1", m.diamondDisplay.text);
		Assert.Equal("0", m.scoreDisplay.text);
		// A block passing 5 ends the game; the menu shows two seconds later.
		Host.Seconds(1);
		while (DropTheBallMain.gameOn) Bottom();
		Assert.True(m.gameOverX.gameObject.activeSelf);
		// The menu is still hidden at 1.9 s and shown by 2.1 s.
		Host.Seconds(1.9f);
		Assert.False(m.gameOverMenu.activeSelf);
		Host.Seconds(0.2f);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Empty(Active);
		// Every third replay shows an interstitial.
		m.StartGame(); m.StartGame();
		Assert.Equal(0, Build.Count("Eclipse_Reklame"));
		m.StartGame();
		Assert.Equal(1, Build.Count("Eclipse_Reklame"));
	}
}
