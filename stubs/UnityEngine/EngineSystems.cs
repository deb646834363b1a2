// Stand-in engine: input, time, screen, PlayerPrefs in memory, resources, scene loading, the
// application, and the app's Android activity, which records each call and never answers by itself.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274, Mouse0 = 323 }

	public static class Input
	{
		internal static bool pendingDown, pendingUp, held, down, up;
		internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
		static readonly List<KeyCode> keys = new List<KeyCode>();
		static GameObject mouseDownOn;
		public static Vector3 mousePosition;

		internal static void Reset()
		{
			pendingDown = pendingUp = held = down = up = false;
			pendingKeys.Clear(); keys.Clear(); mouseDownOn = null;
			mousePosition = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			down = pendingDown; up = pendingUp; pendingDown = pendingUp = false;
			keys.Clear(); keys.AddRange(pendingKeys); pendingKeys.Clear();
			if (down && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out RaycastHit hit))
			{
				mouseDownOn = hit.collider.gameObject;
				SendMouse(mouseDownOn, "OnMouseDown");
			}
			if (up && mouseDownOn != null)
			{
				GameObject go = mouseDownOn;
				mouseDownOn = null;
				SendMouse(go, "OnMouseUp");
			}
		}

		static void SendMouse(GameObject go, string msg)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled) Host.Send(mb, msg);
		}

		internal static void EndFrame() { down = up = false; keys.Clear(); }

		public static bool GetMouseButtonDown(int b) => b == 0 && down;
		public static bool GetMouseButtonUp(int b) => b == 0 && up;
		public static bool GetMouseButton(int b) => b == 0 && (held || down);
		public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
		public static bool GetKey(KeyCode k) => keys.Contains(k);
		public static int touchCount => held ? 1 : 0;
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, fixedDeltaTime = 0.02f, timeScale = 1f;
		public static int frameCount;
		public static float timeSinceLevelLoad => time;
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static float dpi = 320;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout;
		internal static void Reset() { width = 1280; height = 720; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	/// <summary>In memory, for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string k) => GetInt(k, 0);
		public static int GetInt(string k, int d) => values.TryGetValue(k, out object v) && v is int i ? i : d;
		public static float GetFloat(string k) => GetFloat(k, 0f);
		public static float GetFloat(string k, float d) => values.TryGetValue(k, out object v) && v is float f ? f : d;
		public static string GetString(string k) => GetString(k, "");
		public static string GetString(string k, string d) => values.TryGetValue(k, out object v) && v is string s ? s : d;
		public static void SetInt(string k, int v) { values[k] = v; }
		public static void SetFloat(string k, float v) { values[k] = v; }
		public static void SetString(string k, string v) { values[k] = v; }
		public static bool HasKey(string k) => values.ContainsKey(k);
		public static void DeleteKey(string k) { values.Remove(k); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Application
	{
		/// <summary>False: the stand-in plays the device, an Android build.</summary>
		public static bool isEditor => false;
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.Quit = true; }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Resources
	{
		public static Object Load(string path) => Host.resources.TryGetValue(path, out Object o) ? o : null;
		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			if (o is T t) return t;
			if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
			return null;
		}
	}

	/// <summary>The Java class; only UnityPlayer.currentActivity is served, the stand-in activity.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Records each Call (method and arguments) in Host.ActivityCalls; Call&lt;T&gt; answers the default value.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public T GetStatic<T>(string field)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && field == "currentActivity") return (T)(object)new AndroidJavaObject("currentActivity");
			return default;
		}
		public void Call(string method, params object[] args) { Host.ActivityCalls.Add(new AndroidCall { Method = method, Args = args ?? new object[0] }); }
		public T Call<T>(string method, params object[] args) { Call(method, args); return default; }
		public void Dispose() { }
	}

	public static class Handheld { public static void Vibrate() { Host.ActivityCalls.Add(new AndroidCall { Method = "Handheld.Vibrate", Args = new object[0] }); } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	/// <summary>A scene loads at the end of the frame: its objects are destroyed, then Host.SceneBuilder builds the new one.</summary>
	public static class SceneManager
	{
		internal static Scene active = new Scene { name = "mainScene", buildIndex = 0 };
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) { Host.pendingScene = name; Host.pendingIndex = -1; }
		public static void LoadScene(int index) { Host.pendingIndex = index; Host.pendingScene = null; }
		internal static void RaiseLoaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position, delta;
		public int pointerId;
	}

	public interface IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic { }

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action a) => listeners.Add(a);
			public void RemoveAllListeners() => listeners.Clear();
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}
	}

	public class Toggle : Selectable { public bool isOn; }
	public class Slider : Selectable { public float value, minValue, maxValue = 1; }
}
