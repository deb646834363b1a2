/*
 * Plays Stack against a scene where the camera carries both CameraFollow and StackMain and every
 * box shares one mesh. Four corner markers each hold children A and B at world x = -5 and 5.
 * StackMain places moving cubes from the Cube prefab, which has CubeScript, and trimmed offcuts
 * from CubeFalloff. Cube returns the last CubeScript that FindObjectsOfType yields. Play starts a
 * game and waits 0.6 seconds so a cube is moving before the tests read it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Stack: StackMain and CubeScript.</summary>
public class StackTests
{
	static StackMain m;
	/// <summary>
	/// Static readonly, so every Box in every test shares this single mesh instance.
	/// </summary>
	static readonly Mesh mesh = new Mesh { vertices = new Vector3[24] };

	static GameObject Box(string name, params System.Type[] extra)
	{
		GameObject go = Build.Obj(name, null, 0, 0, typeof(MeshFilter), typeof(MeshRenderer));
		go.GetComponent<MeshFilter>().mesh = mesh;
		foreach (System.Type t in extra) go.AddComponent(t);
		return go;
	}

	static Transform Corner(string name)
	{
		Transform c = Build.Obj(name, null, -5, 0).transform;
		Build.Obj("A", c, 0, 1);
		Build.Obj("B", c, 10, 1);
		return c;
	}

	static void Scene()
	{
		GameObject cam = Build.Camera().gameObject;
		cam.AddComponent<CameraFollow>().player = cam;
		m = cam.AddComponent<StackMain>();
		m.cube = Box("TopCube");
		m.cubesParent = Box("Base").transform;
		m.cubePositions = Build.Obj("CubePositions").transform;
		m.leftUp = Corner("leftUp"); m.leftDown = Corner("leftDown"); m.rightUp = Corner("rightUp"); m.rightDown = Corner("rightDown");
		m.cubeFalloffPrefab = Host.Prefab(Box("CubeFalloff"));
		m.cubePrefab = Host.Prefab(Box("Cube", typeof(CubeScript)));
		Build.Fill(m);
	}

	static StackMain Start(int music = 0)
	{
		Build.Portrait(Scene, music);
		Host.Seconds(0.2f);
		return m;
	}

	static void Play() { m.StartGame(); Host.Seconds(0.6f); }

	static Transform Cube => Object.FindObjectsOfType<CubeScript>().Last().transform;

	[Fact]
	public void CubesLandTrimmedThenAMissEndsTheGame()
	{
		Start();
		Play();
		Transform cube = Cube;
		// The moving cube starts to the right of x = -5.
		Assert.True(cube.position.x > -5);
		float speed = StackMain.cubeSpeed;
		while (cube.localPosition.x < 0.3f) Host.Frame();
		Build.Click();
		float r = cube.localScale.x;
		Assert.InRange(r, 0.55f, 0.7f);
		// The offcut takes the trimmed part: with r = 0.65, the falloff is 0.35 wide, to 3 places.
		Assert.Equal(1 - r, GameObject.Find("CubeFalloff(Clone)").transform.localScale.x, 3);
		Assert.Equal("1", m.scoreDisplay.text);
		Assert.Contains(m.stackInPlace, m.effectsAsrc.oneShots);

		// The next cube arrives between 1.1 and 1.3 seconds after the stop, and cubeSpeed has
		// grown.
		Host.Seconds(0.9f);
		Assert.Same(cube, Cube);
		Host.Seconds(0.2f);
		Assert.NotSame(cube, Cube);
		Assert.True(StackMain.cubeSpeed > speed);

		// Clicking at once on the new cube is a miss; the game-over menu follows between 1.4 and
		// 1.6 seconds later.
		Build.Click();
		Assert.Contains(m.stackFallen, m.effectsAsrc.oneShots);
		Host.Seconds(1.4f);
		Assert.False(m.gameOverMenu.activeSelf);
		Host.Seconds(0.2f);
		Assert.True(m.gameOverMenu.activeSelf);
		Assert.Equal(("1", "0"), (m.gameOverCoindDispay.text, m.gameOverDiamondDispay.text));
	}

	[Fact]
	public void StackRules()
	{
		Build.SharedRules(Start, g => Play());
		// A stop within 0.025 of the centre snaps without a trim.
		Transform cube = Cube;
		// The loop stops once x + step reaches -0.02, so the click falls between -0.02 - step and
		// -0.02, inside the 0.025 band while one frame's step is under 0.005.
		float step = StackMain.cubeSpeed * Host.FrameTime;
		while (cube.localPosition.x + step < -0.02f) Host.Frame();
		Build.Click();
		// A snap places the cube at exactly local (0, 1, 0) with full width, emits five particles
		// and plays rightInCenter.
		Assert.Equal(Vector3.up, cube.localPosition);
		Assert.Equal(1, cube.localScale.x);
		Assert.Null(GameObject.Find("CubeFalloff(Clone)"));
		Assert.Equal(5, m.collisionEffect.emitted);
		Assert.Contains(m.rightInCenter, m.effectsAsrc.oneShots);
		Assert.Equal("1", m.scoreDisplay.text);
	}
}
