// Stands in for the Unity engine: 2D physics with box colliders. Each fixed step moves the bodies
// (velocity, gravity x gravityScale, forces), pushes a body out of solid colliders it overlaps,
// stopping its velocity into the contact so that it can rest on the ground, and sends the trigger
// and collision messages (Enter, Stay, Exit) to the scripts on both sides. Boxes are axis-aligned
// and scaled by the transform; rotation is not taken into account.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float angularVelocity;
		public RigidbodyConstraints2D constraints;
		/// <summary>Moved only by its velocity: no gravity, and contacts do not push it.</summary>
		public bool isKinematic;
		internal Vector2 force;

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse)
			{
				velocity += force / mass;
			}
			else
			{
				this.force += force;
			}
		}

		/// <summary>
		/// This stub adds torque / mass to angularVelocity at once. Unity divides by the body's
		/// rotational inertia instead of its mass. In its default Force mode, Unity also spreads
		/// the torque over the physics step.
		/// </summary>
		public void AddTorque(float torque)
		{
			angularVelocity += torque / mass;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 Size
		{
			get { return new Vector2(1f, 1f); }
		}

		internal Rigidbody2D body
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		internal Vector2 Min
		{
			get { return Center - Half; }
		}

		internal Vector2 Max
		{
			get { return Center + Half; }
		}

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}

		internal Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Mathf.Abs(Size.x * s.x) / 2f, Mathf.Abs(Size.y * s.y) / 2f);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 Size
		{
			get { return size; }
		}
	}

	/// <summary>A one-way platform: it holds up what lands on it from above only.</summary>
	public class PlatformEffector2D : Behaviour
	{
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		int mask;

		/// <summary>
		/// Only Unity's five built-in layer names are known here, so GetMask adds no bit for a
		/// layer named in a project's settings, while Unity adds that layer's bit.
		/// </summary>
		internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask { mask = intVal };
		}

		/// <summary>An unknown name adds nothing, as in Unity.</summary>
		public static int GetMask(params string[] layerNames)
		{
			int result = 0;
			foreach (string n in layerNames)
			{
				if (names.TryGetValue(n, out int layer))
				{
					result |= 1 << layer;
				}
			}
			return result;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		sealed class Pair
		{
			public Collider2D a;
			public Collider2D b;
			public bool trigger;
			public Collision2D forA;
			public Collision2D forB;
		}

		static Dictionary<(Collider2D, Collider2D), Pair> touching = new Dictionary<(Collider2D, Collider2D), Pair>();

		internal static void Reset()
		{
			touching.Clear();
			gravity = new Vector2(0f, -9.81f);
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.live)
				{
					continue;
				}
				foreach (Component c in go.GetComponents())
				{
					if (c is Collider2D col && col.enabled && !col.destroyed)
					{
						list.Add(col);
					}
				}
			}
			return list;
		}

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody2D rb = go.live ? go.GetComponent<Rigidbody2D>() : null;
				if (rb == null)
				{
					continue;
				}
				if (!rb.isKinematic)
				{
					rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
				}
				rb.force = Vector2.zero;
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
				{
					rb.velocity.x = 0f;
				}
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
				{
					rb.velocity.y = 0f;
				}
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && rb.angularVelocity != 0f)
				{
					rb.transform.Rotate(0f, 0f, rb.angularVelocity * dt);
				}
			}
			Dictionary<(Collider2D, Collider2D), Pair> now = new Dictionary<(Collider2D, Collider2D), Pair>();
			List<Collider2D> all = Colliders();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Pair p = Contact(all[i], all[j], dt);
					if (p != null)
					{
						now[(all[i], all[j])] = p;
					}
				}
			}
			Dictionary<(Collider2D, Collider2D), Pair> before = touching;
			touching = now;
			foreach (KeyValuePair<(Collider2D, Collider2D), Pair> entry in now)
			{
				Pair p = entry.Value;
				bool wasTouching = before.TryGetValue(entry.Key, out Pair old) && old.trigger == p.trigger;
				Notify(p, wasTouching ? "Stay2D" : "Enter2D");
			}
			foreach (KeyValuePair<(Collider2D, Collider2D), Pair> entry in before)
			{
				if (!now.ContainsKey(entry.Key))
				{
					Notify(entry.Value, "Exit2D");
				}
			}
		}

		static void Notify(Pair p, string phase)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase;
			Deliver(p.a, message, p.trigger ? (object)p.b : p.forA);
			Deliver(p.b, message, p.trigger ? (object)p.a : p.forB);
		}

		static void Deliver(Collider2D self, string message, object argument)
		{
			if (self.destroyed || !self.owner.live)
			{
				return;
			}
			Engine.SendTo(self.gameObject, message, argument, true);
			Rigidbody2D rb = self.body;
			if (rb != null && rb.gameObject != self.gameObject)
			{
				Engine.SendTo(rb.gameObject, message, argument, true);
			}
		}

		static bool Pushable(Rigidbody2D rb)
		{
			return rb != null && !rb.isKinematic;
		}

		static Pair Contact(Collider2D a, Collider2D b, float dt)
		{
			Rigidbody2D ra = a.body, rbB = b.body;
			if ((ra == null && rbB == null) || (ra != null && ra == rbB))
			{
				return null;
			}
			const float skin = 0.001f;
			float overlapX = Math.Min(a.Max.x, b.Max.x) - Math.Max(a.Min.x, b.Min.x);
			float overlapY = Math.Min(a.Max.y, b.Max.y) - Math.Max(a.Min.y, b.Min.y);
			if (overlapX < -skin || overlapY < -skin)
			{
				return null;
			}
			if (a.isTrigger || b.isTrigger)
			{
				return new Pair { a = a, b = b, trigger = true };
			}
			// The normal points from b to a, along the axis of least overlap.
			Vector2 d = a.Center - b.Center;
			Vector2 normal = overlapX < overlapY ? new Vector2(Math.Sign(d.x) == 0 ? 1f : Math.Sign(d.x), 0f) : new Vector2(0f, Math.Sign(d.y) == 0 ? 1f : Math.Sign(d.y));
			float depth = Math.Max(0f, overlapX < overlapY ? overlapX : overlapY);
			if (!OneWayAllows(b, ra, normal, depth, dt) || !OneWayAllows(a, rbB, -normal, depth, dt))
			{
				return null;
			}
			bool pushA = Pushable(ra), pushB = Pushable(rbB);
			if (!pushA && !pushB)
			{
				return null;
			}
			else
			{
				float shareA = pushA && pushB ? 0.5f : (pushA ? 1f : 0f);
				Separate(ra, normal, depth * shareA, pushA);
				Separate(rbB, -normal, depth * (1f - shareA), pushB);
			}
			float minX = Math.Max(a.Min.x, b.Min.x), maxX = Math.Min(a.Max.x, b.Max.x);
			float minY = Math.Max(a.Min.y, b.Min.y), maxY = Math.Min(a.Max.y, b.Max.y);
			Vector2 point = new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f);
			return new Pair
			{
				a = a,
				b = b,
				forA = Collision(b, point, normal),
				forB = Collision(a, point, -normal)
			};
		}

		/// <summary>A one-way platform holds a body only when it comes down onto its top.</summary>
		static bool OneWayAllows(Collider2D platform, Rigidbody2D mover, Vector2 normal, float depth, float dt)
		{
			// Here the effector alone makes the collider one-way. In Unity it acts only on
			// colliders whose usedByEffector is set.
			if (platform.GetComponent<PlatformEffector2D>() == null)
			{
				return true;
			}
			return normal.y > 0f && mover != null && mover.velocity.y <= 0.01f && depth <= Math.Abs(mover.velocity.y) * dt + 0.05f;
		}

		static void Separate(Rigidbody2D rb, Vector2 normal, float distance, bool pushable)
		{
			if (!pushable)
			{
				return;
			}
			// Constraints are not read here, so a body with FreezePositionX or FreezePositionY is
			// still moved along that axis when a contact pushes it out; Unity keeps a frozen axis
			// fixed during contacts too.
			rb.transform.position += (Vector3)(normal * distance);
			float into = rb.velocity.x * normal.x + rb.velocity.y * normal.y;
			if (into < 0f)
			{
				rb.velocity -= normal * into;
			}
		}

		static Collision2D Collision(Collider2D other, Vector2 point, Vector2 normal)
		{
			Rigidbody2D rb = other.body;
			return new Collision2D
			{
				gameObject = other.gameObject,
				transform = rb != null ? rb.transform : other.transform,
				contacts = new ContactPoint2D[] { new ContactPoint2D { point = point, normal = normal } }
			};
		}

		static bool InMask(Collider2D c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			foreach (Collider2D c in Colliders())
			{
				if (!InMask(c, layerMask))
				{
					continue;
				}
				Vector2 min = c.Min, max = c.Max;
				float tNear = 0f, tFar = distance;
				Vector2 normal = -dir;
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? dir.x : dir.y;
					float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
					if (Math.Abs(v) < 1E-07f)
					{
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					float enter = Math.Min(t1, t2), exit = Math.Max(t1, t2);
					if (enter > tNear)
					{
						tNear = enter;
						normal = axis == 0 ? new Vector2(-Math.Sign(v), 0f) : new Vector2(0f, -Math.Sign(v));
					}
					tFar = Math.Min(tFar, exit);
					miss = tNear > tFar;
				}
				if (!miss && tNear < bestT)
				{
					bestT = tNear;
					best = new RaycastHit2D { collider = c, point = origin + dir * tNear, normal = normal, distance = tNear };
				}
			}
			return best;
		}

		/// <summary>
		/// The angle argument is ignored here, so the box always stays axis-aligned. Unity turns
		/// the box by angle degrees.
		/// </summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Vector2 half = new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f);
			return Colliders().FindAll(c => InMask(c, layerMask) && c.Min.x <= point.x + half.x && c.Max.x >= point.x - half.x && c.Min.y <= point.y + half.y && c.Max.y >= point.y - half.y).ToArray();
		}

		/// <summary>The last-made collider under a world point (for the mouse messages).</summary>
		internal static Collider2D ColliderAt(Vector2 point)
		{
			return Colliders().FindLast(c => c.Min.x <= point.x && c.Max.x >= point.x && c.Min.y <= point.y && c.Max.y >= point.y);
		}
	}
}
