// Stand-in for Unity's 2D physics, plain: colliders are axis-aligned boxes from position, offset,
// size and scale; there is no gravity and no collision response. Bodies that are not static move
// by their velocity, raycasts find the nearest solid collider, and trigger and collision messages
// go to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), extentsSize()); } }

		internal virtual Vector3 extentsSize()
		{
			return Vector3.zero;
		}

		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector3 extentsSize()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector3 extentsSize()
		{
			Vector3 s = transform.lossyScale;
			float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return new Vector3(d, d, 0f);
		}
	}

	public enum RigidbodyType2D
	{
		Dynamic, Kinematic, Static
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

		/// <summary>Adds force / mass over one physics step to the velocity.</summary>
		public void AddForce(Vector2 force)
		{
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position)
		{
			// The position is ignored, so no turning is added to angularVelocity, whereas Unity
			// also applies torque when the force acts away from the centre of mass.
			AddForce(force);
		}
	}

	public class HingeJoint2D : Component
	{
	}

	public struct RaycastHit2D
	{
		public float distance { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider ? collider.GetComponent<Rigidbody2D>() : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider;
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>The nearest solid collider of an active object on a layer in the mask; a ray that
		/// starts inside one hits it at distance 0.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D { distance = float.MaxValue };
			direction = direction.normalized;
			foreach (Collider2D c in Engine.components.OfType<Collider2D>())
			{
				// Triggers are always skipped here, whereas Unity's raycasts hit trigger colliders
				// too under the default Physics2D.queriesHitTriggers setting.
				if (!c.live || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				float enter = 0f, leave = distance;
				Vector2 normal = -direction;
				if (!slab(origin.x, direction.x, b.min.x, b.max.x, new Vector2(-1f, 0f), ref enter, ref leave, ref normal)
					|| !slab(origin.y, direction.y, b.min.y, b.max.y, new Vector2(0f, -1f), ref enter, ref leave, ref normal))
					continue;
				if (enter < best.distance)
					best = new RaycastHit2D { distance = enter, point = origin + direction * enter, normal = normal, collider = c };
			}
			return best.collider ? best : new RaycastHit2D();
		}

		static bool slab(float o, float d, float min, float max, Vector2 minNormal, ref float enter, ref float leave, ref Vector2 normal)
		{
			if (Math.Abs(d) < 1e-9f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			Vector2 n = minNormal;
			if (t1 > t2)
			{
				float t = t1;
				t1 = t2;
				t2 = t;
				n = -minNormal;
			}
			if (t1 > enter)
			{
				enter = t1;
				normal = n;
			}
			leave = Math.Min(leave, t2);
			return enter <= leave;
		}

		/// <summary>One physics step: bodies move, then trigger and collision messages go out.</summary>
		internal static void step(float dt)
		{
			foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().ToArray())
				if (!body.destroyed && body.bodyType != RigidbodyType2D.Static && body.gameObject.activeInHierarchy)
				{
					body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
					if (body.angularVelocity != 0f)
						body.transform.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * body.transform.rotation;
				}

			Collider2D[] all = Engine.components.OfType<Collider2D>().Where(c => c.live).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>()))
						continue;
					if (touching(a.bounds, b.bounds, a.isTrigger || b.isTrigger ? 0f : 0.005f))
						now.Add((a, b));
				}
			foreach (var pair in now)
				message(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in contacts)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
					message(pair, "Exit");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static bool touching(Bounds a, Bounds b, float margin)
		{
			return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
		}

		static void message((Collider2D, Collider2D) pair, string phase)
		{
			bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
			// Solid pairs get Enter and Exit but never OnCollisionStay2D here, whereas Unity sends
			// OnCollisionStay2D on every step that they stay in contact.
			if (!trigger && phase == "Stay")
				return;
			send(pair.Item1, pair.Item2, trigger, phase);
			send(pair.Item2, pair.Item1, trigger, phase);
		}

		static void send(Collider2D to, Collider2D other, bool trigger, string phase)
		{
			if (!to || !other)
				return;
			object arg = trigger ? (object)other : new Collision2D { collider = other };
			to.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
		}
	}
}
