// STAND-IN of the Unity engine (and of the app's Android activity), not Unity itself.
// A plain engine that lets the game's scripts run: objects, components, messages, a frame loop,
// coroutines, a transform hierarchy, input, PlayerPrefs and scene loading. No rendering, no physics
// simulation beyond moving bodies by their velocity, no collision detection, no asset files.
// Audio, animation, particles and renderers only hold and remember what the scripts set or play.
//
// Host calls (class Host), for the tests and the example, which play the engine's and the scene's part:
//   Host.Reset()                       clear the scene, prefabs, PlayerPrefs, input, time, records
//   Host.Load(build)                   build scene objects; Awake/OnEnable run after build returns
//   Host.Prefab(go, name)              make go a template (out of the scene), under its Resources name
//   Host.Frame(n) / Host.Seconds(s)    run frames of 1/60 s unscaled
//   Host.Pointer(x, y), Host.PointAt(world), Host.Press(), Host.Release(), Host.Key(code)
//                                      input for the next frame; Host.Tap(world) presses and releases
//   Host.Contact(a, b), Host.EndContact(a, b)   a contact between two 2D colliders begins or ends
//   Host.SceneBuilder                  builds a scene (inside Load) when SceneManager loads it
//   Host.ActivityCalls, Host.OpenedUrls, Host.Quit   what was asked of the Android side
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeCall> invokes = new List<InvokeCall>();
		internal static List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		internal static string pendingScene;
		internal static int pendingIndex = -1;
		internal static int frame;

		/// <summary>Every call that the scripts made on the Android activity, in order.</summary>
		public static readonly List<AndroidCall> ActivityCalls = new List<AndroidCall>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool Quit;
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Builds the scene of that name (and build index) when SceneManager loads it.</summary>
		public static Action<string, int> SceneBuilder;
		/// <summary>Scene names by build index, for LoadScene(int).</summary>
		public static readonly Dictionary<int, string> BuildScenes = new Dictionary<int, string>();

		public static void Reset()
		{
			scene.Clear(); resources.Clear(); coroutines.Clear(); invokes.Clear();
			delayedDestroys.Clear(); destroyQueue.Clear(); ActivityCalls.Clear(); OpenedUrls.Clear();
			Errors.Clear(); BuildScenes.Clear(); SceneBuilder = null; Quit = false;
			loading = false; pendingScene = null; pendingIndex = -1; frame = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Screen.Reset(); Physics2D.gravity = new Vector2(0, -9.81f);
			SceneManager.active = new SceneManagement.Scene { name = "mainScene", buildIndex = 0 };
			// Each Reset seeds the random generator with 0, so every run draws the same numbers,
			// unlike Unity, which seeds it differently at each start.
			UnityEngine.Random.InitState(0);
		}

		/// <summary>Builds scene objects; their Awake and OnEnable run once all are built, as at a scene's load.</summary>
		public static void Load(Action build)
		{
			bool was = loading;
			var before = new HashSet<GameObject>(scene);
			loading = true;
			try { build(); }
			finally { loading = was; }
			if (!was)
				foreach (GameObject go in scene.ToArray())
					if (!before.Contains(go) && (go.transform.parent == null || before.Contains(go.transform.parent.gameObject)) && go.activeInHierarchy)
						Activate(go, true);
		}

		/// <summary>Makes go (and its children) a template: out of the scene, found by Resources.Load under name.</summary>
		public static GameObject Prefab(GameObject go, string name = null)
		{
			go.transform.SetScene(false);
			if (name != null) resources[name] = go;
			return go;
		}

		public static void Pointer(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
		/// <summary>Puts the pointer over a world point, as the main camera sees it.</summary>
		public static void PointAt(Vector3 world) { Input.mousePosition = Camera.main.WorldToScreenPoint(world); }
		public static void Press() { Input.pendingDown = true; Input.held = true; }
		public static void Release() { Input.pendingUp = true; Input.held = false; }
		public static void Key(KeyCode k) { Input.pendingKeys.Add(k); }

		/// <summary>Taps (press, a frame, release, a frame) at a world point.</summary>
		public static void Tap(Vector3 world) { PointAt(world); Press(); Frame(); Release(); Frame(); }

		public static void Contact(Collider2D a, Collider2D b) { SendContact(a, b, true); }
		public static void EndContact(Collider2D a, Collider2D b) { SendContact(a, b, false); }

		static void SendContact(Collider2D a, Collider2D b, bool enter)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			for (int side = 0; side < 2; side++)
			{
				Collider2D self = side == 0 ? a : b, other = side == 0 ? b : a;
				if (!self || !other) continue;
				object arg = trigger ? (object)other : new Collision2D(other, self);
				string msg = trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerExit2D") : (enter ? "OnCollisionEnter2D" : "OnCollisionExit2D");
				foreach (Component c in self.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && self.gameObject.activeInHierarchy) Send(mb, msg, arg);
			}
		}

		public static void Frame(int n = 1) { for (int i = 0; i < n; i++) OneFrame(); }
		public static void Seconds(float s) { Frame(Mathf.CeilToInt(s / FrameTime - 0.001f)); }

		static void OneFrame()
		{
			frame++;
			Input.BeginFrame();
			// Every frame lasts exactly 1/60 s scaled by timeScale, unlike Unity, where deltaTime
			// follows the real frame time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs exactly once per frame here, with the frame's own delta, unlike
				// Unity, which runs it on its own fixed step zero or more times per frame.
				Time.fixedDeltaTime = Time.deltaTime;
				ForEachBehaviour(mb => Send(mb, "FixedUpdate"));
				Physics2D.Step(Time.deltaTime);
			}
			RunStarts();
			ForEachBehaviour(mb => Send(mb, "Update"));
			TickCoroutines(false);
			TickInvokes();
			ForEachBehaviour(mb => Send(mb, "LateUpdate"));
			TickCoroutines(true);
			FlushDestroys();
			LoadPendingScene();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.started && mb.enabled && go.activeInHierarchy && !mb.destroyed)
					{
						mb.started = true;
						object r = Send(mb, "Start");
						if (r is IEnumerator e) mb.StartCoroutine(e);
					}
		}

		static void ForEachBehaviour(Action<MonoBehaviour> a)
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && mb.enabled && go.activeInHierarchy && !mb.destroyed) a(mb);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type t, string name, bool parameterless)
		{
			var key = (t, parameterless ? name + "()" : name);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
				foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && (!parameterless || mi.GetParameters().Length == 0) && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methods[key] = m;
			return m;
		}

		/// <summary>Sends a message by name: the method may be private, and may take the argument or none.</summary>
		internal static object Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name, false);
			if (m == null) return null;
			return Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.WriteLine("Exception in " + m.DeclaringType.Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (on)
				{
					if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
					if (mb.enabled && go.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
				}
				else
				{
					if (mb.enabled) Send(mb, "OnDisable");
					coroutines.RemoveAll(co => co.owner == mb);
				}
			}
			foreach (Transform ch in go.transform.children.ToArray())
				if (ch.gameObject.activeSelf) Activate(ch.gameObject, on);
		}

		static void TickCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				bool go;
				if (endOfFrame) go = co.wait is WaitForEndOfFrame;
				else if (co.wait is WaitForEndOfFrame) go = false;
				else if (co.wait is WaitForSeconds w) go = co.stepFrame != frame && Time.time >= co.resumeAt - 1e-4f;
				else if (co.wait is Coroutine other) go = other.done;
				else go = co.stepFrame != frame;
				if (go) co.Step();
			}
		}

		static void TickInvokes()
		{
			foreach (InvokeCall ic in invokes.ToArray())
			{
				if (!invokes.Contains(ic)) continue;
				if (!ic.owner) { invokes.Remove(ic); continue; }
				if (Time.time < ic.due - 1e-4f) continue;
				if (ic.rate > 0) ic.due += ic.rate; else invokes.Remove(ic);
				MethodInfo m = Method(ic.owner.GetType(), ic.name, true);
				if (m != null) Call(ic.owner, m, null);
			}
			foreach (var d in delayedDestroys.ToArray())
				if (Time.time >= d.Value - 1e-4f) { delayedDestroys.Remove(d); Object.Destroy(d.Key); }
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		internal static void LoadPendingScene()
		{
			if (pendingScene == null && pendingIndex < 0) return;
			string name = pendingScene; int index = pendingIndex;
			pendingScene = null; pendingIndex = -1;
			if (name == null) BuildScenes.TryGetValue(index, out name);
			else foreach (var kv in BuildScenes) if (kv.Value == name) index = kv.Key;
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null) go.DestroyNow();
			coroutines.RemoveAll(c => !c.owner);
			invokes.RemoveAll(i => !i.owner);
			SceneManager.active = new SceneManagement.Scene { name = name, buildIndex = index };
			if (SceneBuilder != null) Load(() => SceneBuilder(name, index));
		}
	}

	public class AndroidCall
	{
		public string Method;
		public object[] Args;
		public override string ToString() => Args.Length == 0 || (Args.Length == 1 && Equals(Args[0], "")) ? Method : Method + "(" + string.Join(", ", Args) + ")";
	}

	internal class InvokeCall
	{
		public MonoBehaviour owner; public string name; public float due, rate;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal float resumeAt;
		internal int stepFrame;
		internal bool done;

		internal void Step()
		{
			stepFrame = Host.frame;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e)
			{
				Host.Errors.Add(e);
				Console.WriteLine("Exception in coroutine " + name + ": " + e);
				more = false;
			}
			if (!more) { done = true; Host.coroutines.Remove(this); return; }
			wait = routine.Current;
			if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
		}
	}

	public class Object
	{
		string objName;
		internal bool destroyed;
		public virtual string name { get => objName; set => objName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static void Destroy(Object obj)
		{
			if (!obj || Host.destroyQueue.Contains(obj)) return;
			Host.destroyQueue.Add(obj);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			Host.delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);
		public static Object Instantiate(Object original) => Clone(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation);

		static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null, false);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component from && !(from is Transform)) CopyFields(from, kv.Value, map, from is MonoBehaviour && !(from.GetType().Assembly == typeof(Object).Assembly));
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			root.transform.localScale = src.transform.lossyScale;
			if (parent != null) root.transform.SetParent(parent, false);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			if (root.activeInHierarchy && !Host.loading) Host.Activate(root, true);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag; go.activeSelfField = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cg = CopyTree(ch.gameObject, map);
				cg.transform.parentField = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map != null && map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a && !(v is string))
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n2 = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n2.Add(Remap(e, map));
				return n2;
			}
			return v;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool serializedOnly)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.FieldType == typeof(GameObject) && f.Name == "gameObject") continue;
					if (f.DeclaringType.Assembly == typeof(Object).Assembly && (t == typeof(Component) || t == typeof(MonoBehaviour))) continue;
					if (serializedOnly && f.DeclaringType.Assembly != typeof(Object).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<object>();
			foreach (GameObject go in Host.scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) found.Add(go);
				else foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static T FindObjectOfType<T>() where T : Object { T[] a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool inScene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			inScene = true;
			Host.scene.Add(this);
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => inScene && !destroyed && activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy && !Host.loading) Host.Activate(this, value);
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Host.loading)
			{
				mb.awoken = true;
				Host.Send(mb, "Awake");
				if (mb.enabled) Host.Send(mb, "OnEnable");
			}
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, l, includeInactive, true);
			return l.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> l, bool inactive, bool top)
		{
			if (!inactive && !go.activeSelf && !(top && go.activeInHierarchy)) { if (!go.activeSelf) return; }
			foreach (Component c in go.components) if (c is T t && !c.destroyed) l.Add(t);
			foreach (Transform ch in go.transform.children) Collect(ch.gameObject, l, inactive, false);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.scene) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}


		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Host.Activate(this, false);
			foreach (Transform ch in transform.children.ToArray()) ch.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
			{
				// OnDestroy is sent here even to scripts that never woke, unlike Unity, which
				// sends it only to objects that were active at some point.
				if (c is MonoBehaviour mb) Host.Send(mb, "OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
			if (transform.parentField != null) transform.parentField.children.Remove(transform);
			Host.scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is MonoBehaviour mb && mb.enabled && gameObject.activeInHierarchy) { Host.Send(mb, "OnDisable"); Host.coroutines.RemoveAll(c => c.owner == mb); }
			// As with a GameObject, OnDestroy is sent here even if this script never had Awake,
			// unlike Unity.
			if (this is MonoBehaviour m2) Host.Send(m2, "OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && !Host.loading)
				{
					if (value && !mb.awoken) { mb.awoken = true; Host.Send(mb, "Awake"); }
					Host.Send(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.Method(GetType(), methodName, true);
			if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started");
			return Begin((IEnumerator)m.Invoke(this, null), methodName);
		}

		Coroutine Begin(IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = this, routine = routine, name = name };
			// Starting a coroutine on an inactive object silently returns a finished coroutine
			// here, while Unity logs an error.
			if (!gameObject.activeInHierarchy) { co.done = true; return co; }
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName) { Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }
		public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; Host.coroutines.Remove(co); } }
		public void StopCoroutine(IEnumerator routine) { Host.coroutines.RemoveAll(c => c.owner == this && c.routine == routine); }

		public void Invoke(string methodName, float time) => Host.invokes.Add(new InvokeCall { owner = this, name = methodName, due = Time.time + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.invokes.Add(new InvokeCall { owner = this, name = methodName, due = Time.time + time, rate = Math.Max(repeatRate, 1e-3f) });
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public static class Debug
	{
		/// <summary>
		/// Writes only the message to the console, without Unity's log type or stack trace.
		/// </summary>
		public static void Log(object message) => Console.WriteLine(message);
	}
}
