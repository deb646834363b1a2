using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The one builder helper: resets the stand-in and the game's statics (a fresh app start), and
/// builds the scene parts that a test's scripts read.
/// </summary>
static class Build
{
	public static void Reset(int seed = 1)
	{
		foreach (var e in Host.Errors) System.IO.File.AppendAllText("/tmp/errors.txt", e.ToString() + "\n");
		Host.Reset();
		foreach (Type t in typeof(_TheGame).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		_TheGame.menuSlide = 1;
		BallShootMain.activeCannon0 = true;
		UnityEngine.Random.InitState(seed);
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types) =>
		Program.Obj(name, parent, x, y, types);

	public static GameObject Part(string name, Transform parent, float x, float y) => Program.Part(name, parent, x, y);

	public static T Add<T>(string name, Transform parent = null, params Type[] types) where T : Component =>
		Obj(name, parent, 0, 0, types).AddComponent<T>();

	public static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	public static Camera Camera(float size = 5)
	{
		GameObject cam = Obj("Main Camera", null, 0, 0, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.GetComponent<Camera>().orthographicSize = size;
		return cam.GetComponent<Camera>();
	}

	public static void Tap(GameObject go) => Host.Tap(go.transform.position);
	public static void Tap(string name) => Tap(GameObject.Find(name));

	public static string[] Calls() => Host.ActivityCalls.Select(c => c.Method).ToArray();
	public static int Count(string method) => Host.ActivityCalls.Count(c => c.Method == method);
	public static string[] Played(GameObject go) => go.GetComponent<Animator>().played.ToArray();
}
