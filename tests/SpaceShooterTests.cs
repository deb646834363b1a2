/*
 * Runs Space Shooter against a scene with a player ship and a hidden explosion child, pooled
 * inactive bullets and meteors, a top edge at y = 15, and a bottom edge at y = -12 carrying
 * SpaceShooterBotEdge. Pooled builds each pool member the same way: a tagged trigger with a sprite
 * renderer and the given script, left inactive for the game to switch on. Meteors and Bullets
 * filter their pools to the active members on every read. Burst and Diamond drive collisions
 * directly through Host.Contact instead of moving objects. Diamond keeps sending meteors back to
 * the pool until one carries m.diamondSprite.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Space Shooter: SpaceShooterScript, MeteorScript, BulletScript and SpaceShooterBotEdge.</summary>
public class SpaceShooterTests
{
	static SpaceShooterScript m;

	static GameObject Pooled(string name, string tag, System.Type script)
	{
		GameObject go = Build.Trigger(name);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent(script);
		go.SetActive(false);
		return go;
	}

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = Build.Obj("Player", null, 0, -5, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<SpaceShooterScript>();
		Build.Off("Explosion", m.transform);
		m.bgMat = new Material();
		m.meteorExplosionParticles = new[] { Build.Off("Boom0"), Build.Off("Boom1") };
		// Five bullets tagged "Ball" and four untagged meteors; the meteors spawn under a parent
		// at y = 12.
		m.bullets = Enumerable.Range(0, 5).Select(i => Pooled("Bullet", "Ball", typeof(BulletScript)).transform).ToArray();
		m.meteorParent = Build.Obj("Meteors", null, 0, 12).transform;
		m.meteors = Enumerable.Range(0, 4).Select(i => Pooled("Meteor", "Untagged", typeof(MeteorScript))).ToArray();
		m.meteorSprites = new[] { new Sprite("rock") };
		Build.Trigger("Edge", null, 0, 15);
		Build.Trigger("BottomEdge", null, 0, -12).AddComponent<SpaceShooterBotEdge>();
		Build.Fill(m);
	}

	static SpaceShooterScript Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	static GameObject[] Meteors => m.meteors.Where(x => x.activeSelf).ToArray();
	static Transform[] Bullets => m.bullets.Where(x => x.gameObject.activeSelf).ToArray();

	/// <summary>Shoots the meteor until it bursts.</summary>
	static void Burst(GameObject meteor)
	{
		// At most three hits, stopping as soon as the meteor turns off, so a meteor that needs
		// fewer is not hit again; the hits reuse bullets 0 to 2 by index.
		for (int i = 0; i < 3 && meteor.activeSelf; i++)
			Host.Contact(Build.Coll(m.bullets[i]), Build.Coll(meteor));
	}

	/// <summary>Returns the rocks to their pool through the bottom edge each second until a diamond
	/// meteor shows, for up to five minutes.</summary>
	static GameObject Diamond()
	{
		// Up to 300 one-second rounds; if no diamond meteor shows, First throws and the test fails
		// there.
		for (int i = 0; i < 300 && !Meteors.Any(IsDiamond); i++)
		{
			foreach (GameObject rock in Meteors) Host.Contact(Build.Coll("BottomEdge"), Build.Coll(rock));
			Host.Seconds(1);
		}
		return Meteors.First(IsDiamond);
	}

	static bool IsDiamond(GameObject meteor) => meteor.GetComponent<SpriteRenderer>().sprite == m.diamondSprite;

	[Fact]
	public void ShipFiresWhileHeldBurstsMeteorsAndLosesLives()
	{
		Start();
		Assert.True(m.mainMenu.activeSelf);
		m.StartGame();
		// At 0.9 seconds the impact sound has played but gameOn is still false; by 2.4 seconds it
		// is true.
		Host.Seconds(0.9f);
		Assert.Contains(m.impactIn, m.effectsAsrc.oneShots);
		Assert.False(SpaceShooterScript.gameOn);
		Host.Seconds(1.5f);
		Assert.True(SpaceShooterScript.gameOn);

		Vector3 start = m.transform.position;
		// The drag goes from screen x 360 to 300, so the ship moves left; holding fires bullets
		// that appear above it.
		Host.Pointer(360, 300); Host.Press(); Host.Frame(2);
		Host.Pointer(300, 300); Host.Frame(20);
		Assert.True(m.transform.position.x < start.x);
		Assert.NotEmpty(Bullets);
		Assert.True(Bullets[0].position.y > m.transform.position.y);
		Host.Release(); Host.Frame();
		// The shot count taken after release must not grow over the next second, showing that
		// firing stops when the hold ends.
		int shots = m.effectsAsrc.oneShots.Count(c => c == m.shootingSound);
		Host.Seconds(1);
		Assert.Equal(shots, m.effectsAsrc.oneShots.Count(c => c == m.shootingSound));

		Assert.NotEmpty(Meteors);
		GameObject meteor = Meteors[0];
		// A live meteor has already moved below its spawn parent's y = 12.
		Assert.True(meteor.transform.position.y < 12);
		Burst(meteor);
		Assert.False(meteor.activeSelf);
		Assert.Equal("1", m.scoreDisplay.text);

		// Each meteor contact, a second apart, lowers the lives display through 2, 1 and 0.
		for (int life = 2; life >= 0; life--)
		{
			Host.Seconds(1);
			Host.Contact(Build.Coll(Meteors[0]), Build.Coll(m));
			Assert.Equal(life.ToString(), m.livesDisplay.text);
		}
		// One frame later the game-over menu shows score 1 and no diamonds, and every meteor is
		// back in the pool.
		Host.Frame();
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal(("1", "0"), (m.gameOverCoindDispay.text, m.gameOverDiamondDispay.text));
		Assert.Empty(Meteors);
	}

	[Fact]
	public void SpaceShooterRules()
	{
		Build.SharedRules(Start, g => { g.StartGame(); Host.Seconds(2.5f); });
		Assert.True(SpaceShooterScript.gameOn);
		// The bottom edge returns what reaches it to its pool.
		Host.Seconds(1);
		GameObject meteor = Meteors[0];
		Host.Contact(Build.Coll("BottomEdge"), Build.Coll(meteor));
		Assert.False(meteor.activeSelf);
		// A diamond meteor that hits the ship lets the next one spawn; a shot one gives a diamond.
		Host.Contact(Build.Coll(Diamond()), Build.Coll(m));
		Burst(Diamond());
		Assert.Equal("1", m.diamondsDisplay.text);
		Assert.Equal("0", m.scoreDisplay.text);
	}
}
