/*
 * Builds a football pitch with two players at x = 5 and x = -5, a ball at the origin, goal
 * triggers at x = ±8.5 and a game-over menu, all with gravity off, and plays it through drags,
 * goal contacts and simulated time. Start clears stored state, sets the music and effects
 * preferences, loads Scene and runs one frame, after which the static m holds the match. The tests
 * cover a match against the AI to three goals, drag limits, the reset after each goal, the coin
 * and diamond rewards and the two-player result.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Football: FootballScript, FootballBallScript and FootballPlayerScript.</summary>
public class FootballTests
{
	static FootballScript m;

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = cam.AddComponent<FootballScript>();
		m.canvasRect = (RectTransform)Build.Obj("Canvas", null, 0, 0, typeof(RectTransform)).transform;
		m.playerOne = Build.Obj("Player1", null, 5, 0, typeof(Rigidbody2D), typeof(CircleCollider2D)).AddComponent<FootballPlayerScript>();
		m.playerTwo = Build.Obj("Player2", null, -5, 0, typeof(Rigidbody2D), typeof(CircleCollider2D)).AddComponent<FootballPlayerScript>();
		m.ball = Build.Obj("Ball", null, 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FootballBallScript)).transform;
		foreach (Rigidbody2D rb in new[] { m.playerOne.GetComponent<Rigidbody2D>(), m.playerTwo.GetComponent<Rigidbody2D>(), m.ball.GetComponent<Rigidbody2D>() })
			rb.gravityScale = 0;
		Build.Trigger("RightGoal", null, 8.5f, 0);
		Build.Trigger("LeftGoal", null, -8.5f, 0);
		m.gameOverMenu = Build.Off("GameOverMenu");
		// AiResult and PlayersResult become the menu's children 0 and 1; FootballRules expects
		// child 1 to be shown after a two-player match.
		Build.Obj("AiResult", m.gameOverMenu.transform);
		Build.Obj("PlayersResult", m.gameOverMenu.transform);
		Build.Fill(m);
	}

	static FootballScript Start(int music = 0)
	{
		Build.Reset();
		PlayerPrefs.SetInt("musicOn", music); PlayerPrefs.SetInt("effectsOn", music);
		Host.Load(Scene);
		// One frame lets the scene's start logic run before any assertion.
		Host.Frame();
		return m;
	}

	static Collider2D Ball => Build.Coll(m.ball);
	/// <summary>
	/// Each contact of the ball with the named goal trigger counts as one goal, so the goals are
	/// scored back to back.
	/// </summary>
	static void Goal(string goal, int times = 1) { for (int i = 0; i < times; i++) Host.Contact(Ball, Build.Coll(goal)); }
	static void Drag(FootballPlayerScript p, float x, float y)
	{
		// OnDrag takes a screen position, so the world point is converted with the main camera.
		p.OnDrag(new PointerEventData { position = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)) });
	}

	[Fact]
	public void AgainstTheAiTheFirstToThreeEndsTheMatch()
	{
		Start();
		Assert.True(m.startPanel.activeSelf);
		m.StartGame(true);
		Host.Frame();
		Assert.NotEqual(0, m.ball.GetComponent<Rigidbody2D>().velocity.x);
		Drag(m.playerOne, 6, 2);
		Assert.Equal(new Vector3(6, 2, 0), m.playerOne.transform.position);
		Drag(m.playerOne, -4, 5);
		// A drag to (-4, 5) ends at (2, 3.85): player one is kept right of x 2 and below y 3.85.
		Assert.Equal(new Vector3(2, 3.85f, 0), m.playerOne.transform.position);
		// The AI does not answer drags; it chases the ball in its half.
		Drag(m.playerTwo, -3, 3);
		// In AI mode a drag on player two leaves it at its start.
		Assert.Equal(new Vector3(-5, 0, 0), m.playerTwo.transform.position);
		m.ball.position = new Vector3(-4, 2, 0);
		Host.Seconds(0.5f);
		Vector3 ai = m.playerTwo.transform.position;
		// After 0.5 s the AI has moved right and up, toward the ball at (-4, 2).
		Assert.True(ai.x > -5 && ai.y > 0);

		// A goal in RightGoal raises the first number, and three of these make the human player
		// lose with no coins.
		Goal("RightGoal");
		Assert.Equal("1 : 0", m.score.text);
		// After a goal both players are back at their starts, and about a second later the ball is
		// near the centre line.
		Assert.Equal(new Vector3(5, 0, 0), m.playerOne.transform.position);
		Assert.Equal(new Vector3(-5, 0, 0), m.playerTwo.transform.position);
		Host.Seconds(1.1f);
		Assert.InRange(m.ball.position.x, -0.2f, 0.2f);
		Assert.Equal(0, m.ball.position.y);
		Goal("LeftGoal");
		Assert.Equal("1 : 1", m.score.text);
		Goal("RightGoal", 2);
		Assert.Equal("3 : 1", m.score.text);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("You Lose", m.winLoseText.text);
		Assert.Equal("0", m.gameOverCoindDispay.text);
		Assert.False(FootballScript.gameOn);
	}

	[Fact]
	public void FootballRules()
	{
		// Beating the AI gives 25 coins and a diamond.
		Build.SharedRules(Start, g => g.StartGame(true));
		Goal("LeftGoal", 3);
		Assert.Equal("You Win", m.winLoseText.text);
		// A 3 : 0 win against the AI pays 25 coins and 1 diamond.
		Assert.Equal(("25", "1"), (m.gameOverCoindDispay.text, m.gameOverDiamondDispay.text));

		// Between two players the winner's colour is named, and player two is moved by drag too.
		Start();
		m.StartGame(false);
		Drag(m.playerTwo, -6, 1);
		Assert.Equal(new Vector3(-6, 1, 0), m.playerTwo.transform.position);
		Goal("LeftGoal", 3);
		// Three goals in LeftGoal give the two-player result Blue Player Wins in blue text and
		// show the PlayersResult child.
		Assert.Equal("Blue Player Wins", m.playerWinsText.text);
		Assert.Equal(Color.blue, m.playerWinsText.color);
		Assert.True(m.gameOverMenu.transform.GetChild(1).gameObject.activeSelf);
	}
}
