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
		/// <summary>
		/// Only button 0 is tracked here, so GetMouseButton, GetMouseButtonDown and
		/// GetMouseButtonUp give false for buttons 1 and 2. Unity reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int b) => b == 0 && (held || down);
		public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
	}

	public static class Time
	{
		public static float deltaTime, time, fixedDeltaTime = 0.02f, timeScale = 1f;
		internal static void Reset() { deltaTime = time = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		internal static void Reset() { width = 1280; height = 720; orientation = ScreenOrientation.LandscapeLeft; }
	}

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
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Save does nothing in this stub, and the values stay in memory for the run. Unity writes
		/// the preferences to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		/// <summary>False: the stand-in plays the device, an Android build.</summary>
		public static bool isEditor => false;
		/// <summary>
		/// No URL is opened in this stub; it is only added to Host.OpenedUrls. Unity hands it to
		/// the device.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		/// <summary>
		/// Quit only sets Host.Quit, and the run goes on in this stub. In Unity the player exits.
		/// </summary>
		public static void Quit() { Host.Quit = true; }
	}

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

}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	/// <summary>A scene loads at the end of the frame: its objects are destroyed, then Host.SceneBuilder builds the new one.</summary>
	public static class SceneManager
	{
		internal static Scene active = new Scene { name = "mainScene", buildIndex = 0 };
		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) { Host.pendingScene = name; Host.pendingIndex = -1; }
		public static void LoadScene(int index) { Host.pendingIndex = index; Host.pendingScene = null; }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { public bool interactable = true; }

}
