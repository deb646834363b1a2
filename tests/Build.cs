using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The one builder helper: resets the stand-in and the game's statics (a fresh app start), and
/// builds the scene parts that a test's scripts read.
/// </summary>
static class Build
{
	public static void Reset(int seed = 1)
	{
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

	/// <summary>A 2D trigger collider the host reports contacts with.</summary>
	public static GameObject Trigger(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y, typeof(BoxCollider2D));
		go.GetComponent<Collider2D>().isTrigger = true;
		return go;
	}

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

	/// <summary>Gives each unset public field of a scene script a plain part: a clip, sprite, text, image,
	/// sound or particle object, a transform, or a game object, inactive like a menu that is not showing.</summary>
	public static T Fill<T>(T mb) where T : MonoBehaviour
	{
		foreach (FieldInfo f in mb.GetType().GetFields())
		{
			if (f.IsStatic || f.GetValue(mb) != null) continue;
			Type t = f.FieldType;
			object v = t == typeof(AudioClip) ? new AudioClip(f.Name)
				: t == typeof(Sprite) ? new Sprite(f.Name)
				: t == typeof(Gradient) ? new Gradient()
				: t == typeof(GameObject) ? Off(f.Name)
				: t == typeof(Transform) ? Obj(f.Name).transform
				: t == typeof(RectTransform) ? Obj(f.Name, null, 0, 0, typeof(RectTransform)).transform
				: typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) ? Obj(f.Name, null, 0, 0, t).GetComponent(t)
				: null;
			if (v != null) f.SetValue(mb, v);
		}
		return mb;
	}

	/// <summary>A tap anywhere on the screen.</summary>
	public static void Click() { Host.Press(); Host.Frame(); Host.Release(); Host.Frame(); }
	public static void Escape() { Host.Key(KeyCode.Escape); Host.Frame(); }
	public static Collider2D Coll(string name) => GameObject.Find(name).GetComponent<Collider2D>();
	public static Collider2D Coll(Component c) => c.GetComponent<Collider2D>();
	public static Collider2D Coll(GameObject go) => go.GetComponent<Collider2D>();

	/// <summary>Checks the rules that every mini-game shares, through its own fields and methods: music and
	/// effects follow musicOn/effectsOn (1 is off); Escape on the start menu goes home; Escape during play
	/// pauses and a second Escape resumes. start(music) loads the game's scene; the game is left playing.</summary>
	public static T SharedRules<T>(Func<int, T> start, Action<T> play, bool home = true) where T : MonoBehaviour
	{
		T m = start(1);
		Assert.False(Get<AudioSource>(m, "musicAsrc").isPlaying);
		Assert.True(Get<AudioSource>(m, "effectsAsrc").mute);
		if (home)
		{
			Escape();
			Host.Frame();
			Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
			Assert.Equal(1, PlayerPrefs.GetInt("upaliMGames"));
		}
		m = start(0);
		Assert.True(Get<AudioSource>(m, "musicAsrc").isPlaying && !Get<AudioSource>(m, "effectsAsrc").mute);
		play(m);
		Escape();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Get<GameObject>(m, "exitMenu").activeSelf);
		Escape();
		Assert.Equal(1, Time.timeScale);
		return m;
	}

	static F Get<F>(object o, string field) => (F)o.GetType().GetField(field).GetValue(o);

	/// <summary>A fresh start of a portrait mini-game scene, with music and effects on (0) or off (1).</summary>
	public static void Portrait(Action scene, int music = 0)
	{
		Reset();
		PlayerPrefs.SetInt("musicOn", music);
		PlayerPrefs.SetInt("effectsOn", music);
		Screen.width = 720; Screen.height = 1280;
		Host.Load(scene);
		Host.Frame();
	}

	public static void Tap(GameObject go) => Host.Tap(go.transform.position);
	public static void Tap(string name) => Tap(GameObject.Find(name));

	public static string[] Calls() => Host.ActivityCalls.Select(c => c.Method).ToArray();
	public static int Count(string method) => Host.ActivityCalls.Count(c => c.Method == method);
	public static string[] Played(GameObject go) => go.GetComponent<Animator>().played.ToArray();
}
