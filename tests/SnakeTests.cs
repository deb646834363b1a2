/*
 * Exercises Snake vs Block through a scene where the camera carries SnakeCamControl and a Snake
 * parent holds the head and one spacer. It also builds two rows of five blocks tagged "hehe", each
 * with a TextMesh child, and five pickups tagged "Ball". The head points back to the camera script
 * as its levelGenerator, and the camera script reaches the head through snakeHead, so both links
 * are set before Build.Fill runs. Touch sends a contact from the head to any component, which is
 * how the tests eat pickups and strike blocks. Block and pickup values are read back as numbers
 * from their GameObject names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Snake vs Block: SnakeCamControl, SnakeControl and FollowParent.</summary>
public class SnakeTests
{
	/// <summary>
	/// Both statics are replaced by each Scene; Snake and Touch depend on head.
	/// </summary>
	static SnakeCamControl m;
	static SnakeControl head;

	static void Scene()
	{
		m = Build.Camera().gameObject.AddComponent<SnakeCamControl>();
		Transform snake = Build.Obj("Snake").transform;
		head = Build.Obj("Head", snake, 0, -3, typeof(CircleCollider2D)).AddComponent<SnakeControl>();
		// The spacer is added right after the head, so it comes before any segments the game puts
		// under Snake.
		Build.Obj("Spacer", snake, 0, -3.5f);
		head.playeryerSpeed = 10;
		head.playerY = -3;
		head.levelGenerator = m;
		head.killEffect = Build.Obj("Kill", null, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		head.bodyPrefab = Host.Prefab(Build.Obj("Body", null, 0, 0, typeof(FollowParent)));
		m.snakeHead = head.transform;
		m.blocksGroups = new Transform[2];
		for (int g = 0; g < 2; g++)
		{
			m.blocksGroups[g] = Build.Obj("Row" + g).transform;
			for (int i = 0; i < 5; i++)
			{
				GameObject block = Build.Trigger("Block", m.blocksGroups[g]);
				block.AddComponent<SpriteRenderer>();
				// Blocks and pickups are told apart by tag: "hehe" for blocks, "Ball" for pickups.
				block.tag = "hehe";
				Build.Obj("Number", block.transform, 0, 0, typeof(TextMesh));
			}
		}
		m.eatables = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			m.eatables[i] = Build.Trigger("Eatable", null, 0, 0).transform;
			m.eatables[i].gameObject.AddComponent<SpriteRenderer>();
			m.eatables[i].tag = "Ball";
		}
		Build.Fill(m);
	}

	static SnakeCamControl Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		return m;
	}

	static Transform Snake => head.transform.parent;
	static void Touch(Component c) { Host.Contact(Build.Coll(head), Build.Coll(c)); }

	[Fact]
	public void SnakeClimbsSteersEatsPickupsAndBreaksBlocks()
	{
		Start();
		m.StartGame();
		Host.Frame(2);
		// After two frames of play Snake has five children: the head, the spacer and the segments
		// the game added.
		Assert.Equal(5, Snake.childCount);
		Assert.Equal("5", m.lifesDisplay.text);
		float y = head.transform.position.y;
		Host.Frame();
		float step = head.transform.position.y - y;
		Host.Frame(100);
		// The climb speeds up: across 101 frames the head travels further than 101 times its first
		// measured step.
		Assert.True(head.transform.position.y - y > 101 * step);
		// The camera trails 1.3 to 1.5 units above the head.
		Assert.InRange(m.transform.position.y - head.transform.position.y, 1.3f, 1.5f);

		// Holding steers the head; each segment trails the one before at the same distance.
		Host.PointAt(new Vector3(2, 0, 0)); Host.Press(); Host.Frame(30);
		Host.Release(); Host.Frame();
		Assert.True(head.transform.position.x > 1);
		// The distance is compared to 3 decimal places.
		Assert.Equal(SnakeControl.offset, Vector3.Distance(Snake.GetChild(1).position, Snake.GetChild(2).position), 3);

		Transform pickup = m.eatables.First(e => e.gameObject.activeSelf);
		// A pickup's name is its growth, so eating it should give 5 plus that number of children.
		int grow = int.Parse(pickup.name);
		Touch(pickup);
		Assert.Equal(5 + grow, Snake.childCount);
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.False(pickup.gameObject.activeSelf);

		// The lowest-valued block in the first row is chosen by its numeric name, so the snake is
		// long enough to break it.
		Transform block = m.blocksGroups[0].Cast<Transform>().OrderBy(b => int.Parse(b.name)).First();
		int value = int.Parse(block.name);
		Assert.True(value < Snake.childCount);
		int segments = Snake.childCount;
		Touch(block);
		y = head.transform.position.y;
		// For a block of value v, the head holds still for 3v - 1 frames and has lost v - 1
		// segments by then; two more frames finish the block. With v = 3, that is 8 still frames
		// and 2 segments gone.
		Host.Frame(3 * value - 1);
		Assert.Equal(y, head.transform.position.y);
		Assert.Equal(segments - value + 1, Snake.childCount);
		Host.Frame(2);
		Assert.False(block.gameObject.activeSelf);
		Assert.Equal("2", m.scoreDisplay.text);
		// Breaking a block in the first row leaves the second row active.
		Assert.True(m.blocksGroups[1].gameObject.activeSelf);
		Assert.True(head.transform.position.y > y);

		// A block larger than the snake ends the game.
		block = m.blocksGroups[1].GetChild(0);
		// Renaming to 99 sets the block's value above any length the snake reaches here.
		block.name = "99";
		Touch(block);
		// 3 * childCount + 3 frames gives time to spend every segment; only one child is left when
		// the game ends.
		Host.Frame(3 * Snake.childCount + 3);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal("2", m.gameOverCoindDispay.text);
		Assert.Equal(1, Snake.childCount);
	}

	[Fact]
	public void SnakeRules()
	{
		Build.SharedRules(Start, g => g.StartGame(), false);
		Assert.True(SnakeCamControl.gameOn);

		// A diamond roll turns its own lane's pickup into a diamond; every pickup gets a fresh sprite.
		int farDiamonds = 0;
		for (int n = 0; n < 300; n++)
		{
			// Each round clears every pickup and its sprite first, so any sprite found afterwards
			// was set by this GenerateEatables call.
			foreach (Transform e in m.eatables) { e.gameObject.SetActive(false); e.GetComponent<SpriteRenderer>().sprite = null; }
			m.GenerateEatables();
			Assert.All(m.eatables.Where(e => e.gameObject.activeSelf), e => Assert.NotNull(e.GetComponent<SpriteRenderer>().sprite));
			// Skip(2) counts only pickups from index 2 on; over 300 rounds at least one diamond
			// must land there.
			farDiamonds += m.eatables.Skip(2).Count(e => e.GetComponent<SpriteRenderer>().sprite == m.diamondSprite);
		}
		Assert.True(farDiamonds > 0);
		// A "Diamond" counts a gem.
		while (m.eatables[0].name != "Diamond") m.GenerateEatables();
		Touch(m.eatables[0]);
		Assert.Equal("1", m.diamondsDisplay.text);
		Assert.False(m.eatables[0].gameObject.activeSelf);
	}
}
