// Stand-in engine: colliders and bodies that hold their values, a fixed step that moves bodies by
// their velocity and gravity, and a raycast against 3D box colliders. No contact is detected: the
// host reports contacts (Host.Contact).
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
		FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	/// <summary>A box of size times the object's lossy scale, around center.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}


	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public bool freezeRotation;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled 3D collider whose world box the ray passes through.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			float best = float.MaxValue;
			foreach (GameObject go in Host.scene)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (!(c is Collider col) || !col.enabled || c.destroyed) continue;
					// Any collider other than BoxCollider counts as a unit box, and every box
					// stays axis-aligned whatever the rotation, whereas Unity tests each
					// collider's real, rotated shape.
					Vector3 center = col is BoxCollider b ? go.transform.TransformPoint(b.center) : go.transform.position;
					Vector3 size = col is BoxCollider b2 ? b2.size : Vector3.one;
					Vector3 ls = go.transform.lossyScale;
					Vector3 half = new Vector3(Math.Abs(size.x * ls.x), Math.Abs(size.y * ls.y), Math.Abs(size.z * ls.z)) * 0.5f;
					if (Slab(ray, center - half, center + half, out float d) && d < best)
					{
						best = d;
						hit = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
					}
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit) && hit.distance <= maxDistance;

		static bool Slab(Ray r, Vector3 min, Vector3 max, out float dist)
		{
			float t0 = float.MinValue, t1 = float.MaxValue;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { dist = 0; return false; }
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float t = a; a = b; b = t; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
			}
			dist = Math.Max(t0, 0);
			return t0 <= t1 && t1 >= 0;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody2D rigidbody => collider.GetComponent<Rigidbody2D>();
		public ContactPoint2D[] contacts;

		internal Collision2D(Collider2D other, Collider2D self)
		{
			collider = other;
			Vector2 p = (Vector2)other.transform.position + ((Vector2)self.transform.position - (Vector2)other.transform.position) * 0.5f;
			contacts = new[] { new ContactPoint2D { point = p } };
		}
	}

	/// <summary>Moved by its velocity, and that by gravity times gravityScale, each fixed step.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;

		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// Moves the body at once, whereas Unity moves it during the next physics step.
		/// </summary>
		public void MovePosition(Vector2 p) => position = p;

		/// <summary>
		/// Nothing collides and angularVelocity never turns the body here, unlike Unity.
		/// </summary>
		internal void Step(float dt)
		{
			velocity += Physics2D.gravity * gravityScale * dt;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		internal static void Step(float dt)
		{
			foreach (GameObject go in Host.scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Rigidbody2D rb && !rb.destroyed) rb.Step(dt);
		}
	}
}
