// Stand-in engine: the transform hierarchy, the camera, and the components that only hold and
// remember what the scripts set or play (audio, animation, particles, renderers, text meshes).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => scale; set => scale = value; }

		public Vector3 position
		{
			get => parentField == null ? localPos : parentField.TransformPoint(localPos);
			set => localPos = parentField == null ? value : parentField.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentField == null ? localRot : parentField.rotation * localRot;
			set => localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentField == null ? scale : Vector3.Scale(parentField.lossyScale, scale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = localPos + localRot * Vector3.Scale(scale, p);
			return parentField == null ? l : parentField.TransformPoint(l);
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 l = parentField == null ? w : parentField.InverseTransformPoint(w);
			Vector3 p = Quaternion.Inverse(localRot) * (l - localPos);
			return new Vector3(Div(p.x, scale.x), Div(p.y, scale.y), Div(p.z, scale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root => parentField == null ? this : parentField.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public int GetSiblingIndex() => parentField == null ? Host.scene.FindAll(g => g.transform.parentField == null).IndexOf(gameObject) : parentField.children.IndexOf(this);
		/// <summary>
		/// A root object is left where it is here, whereas Unity moves it to the front of the
		/// scene's root order.
		/// </summary>
		public void SetAsFirstSibling() { if (parentField != null) { parentField.children.Remove(this); parentField.children.Insert(0, this); } }
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// <summary>
		/// Only a direct child whose name matches exactly is found, whereas Unity's Find also takes
		/// a slash-separated path.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform c in children) if (c.name == n) return c;
			return null;
		}

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.SetParent(null, true);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			if (parentField != null) parentField.children.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool inScene = p == null ? gameObject.inScene : p.gameObject.inScene;
			if (inScene != gameObject.inScene) SetScene(inScene);
			if (wasActive != gameObject.activeInHierarchy && !Host.loading) Host.Activate(gameObject, !wasActive);
		}

		internal void SetScene(bool inScene)
		{
			gameObject.inScene = inScene;
			if (inScene) { if (!Host.scene.Contains(gameObject)) Host.scene.Add(gameObject); }
			else Host.scene.Remove(gameObject);
			foreach (Transform c in children) c.SetScene(inScene);
		}

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(Vector3 v, Space relativeTo) => position += relativeTo == Space.Self ? TransformDirection(v) : v;

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// Always returns true and needs a camera, whereas Unity returns false when the point
		/// misses the rectangle's plane and accepts null for overlay canvases.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)));
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public float aspect => (float)Screen.width / Screen.height;
		public int pixelHeight => Screen.height;

		/// <summary>
		/// The projection is always orthographic, with the camera taken as unrotated and looking
		/// along +z whatever orthographic and its rotation say, whereas Unity honours both.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2f * h * aspect, c.y + (s.y / Screen.height - 0.5f) * 2f * h, c.z + s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(((w.x - c.x) / (2f * h * aspect) + 0.5f) * Screen.width, ((w.y - c.y) / (2f * h) + 0.5f) * Screen.height, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
	}

	public class Sprite : Object
	{
		public float pixelsPerUnit = 100f;
		public Rect rect = new Rect(0, 0, 100, 100);
		public Sprite() { name = "Sprite"; }
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// The same Material is returned on every read, whereas Unity's Renderer.material hands
		/// back a per-renderer copy on first access.
		/// </summary>
		public Material material = new Material();
		public int sortingOrder;

		/// <summary>A unit box at the object's position, times its lossy scale.</summary>
		public Bounds bounds => new Bounds(transform.position, new Vector3(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y), Math.Abs(transform.lossyScale.z)));
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public AudioClip() { name = "AudioClip"; }
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Holds its settings and remembers what was played: Play counts, one-shot clips in order.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute;
		/// <summary>
		/// Stays true after Play until Stop is called, whereas Unity clears it when the clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		[NonSerialized] public int plays;
		[NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>The names of every clip played, in order, by Play (the source's own clip) or PlayOneShot.</summary>
		[NonSerialized] public List<string> played = new List<string>();

		public void Play() { isPlaying = true; plays++; played.Add(clip != null ? clip.name : "(clip)"); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c)
		{
			oneShots.Add(c);
			played.Add(c != null ? c.name : "(null)");
		}
	}

	/// <summary>Remembers the last state played and every state played, in order.</summary>
	public class Animator : Behaviour
	{
		public string state;
		[NonSerialized] public List<string> played = new List<string>();
		public void Play(string stateName) { state = stateName; played.Add(stateName); }
		public void StopPlayback() { }
	}

	public class Animation : Behaviour
	{
		public string state;
		[NonSerialized] public List<string> played = new List<string>();
		/// <summary>
		/// Returns true for any name, whereas Unity returns false when no such animation exists.
		/// </summary>
		public bool Play(string n) { state = n; played.Add(n); return true; }
	}

	/// <summary>Holds its settings and counts the particles emitted.</summary>
	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;
		bool emissionOn = true;
		public bool enableEmission { get => emissionOn; set => emissionOn = value; }
		public bool isPlaying { get; private set; } = true;
		[NonSerialized] public int emitted;
		[NonSerialized] public int plays;

		/// <summary>
		/// Only adds to the count and no particles exist, unlike Unity, which spawns them.
		/// </summary>
		public void Emit(int count) { emitted += count; }
		public void Play() { isPlaying = true; plays++; }
		public void Play(bool withChildren) => Play();
		public void Stop() { isPlaying = false; }

		public EmissionModule emission => new EmissionModule(this);

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get => ps.emissionOn; set => ps.emissionOn = value; }
		}
	}

}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}
