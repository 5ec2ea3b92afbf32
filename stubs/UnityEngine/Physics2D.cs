// Stand-in for the Unity engine's 2D physics, small: bodies move by their velocity with gravity,
// colliders are tested as boxes, dynamic bodies are pushed out of solid colliders (those with no
// dynamic body: the ground, the mincer), and contacts
// send OnCollisionEnter2D or OnTriggerEnter2D once when they begin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
		public float angularVelocity;
		public RigidbodyConstraints2D constraints;

		/// <summary>
		/// The mode is ignored and there is no mass: each call adds force times 0.02 to velocity,
		/// whereas Unity divides by mass, scales Force mode by the physics step and adds Impulse in
		/// full.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { velocity = velocity + force * 0.02f; }
		public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			double a = transform.rotation.zAngle * Math.PI / 180;
			AddForce(new Vector2((float)(force.x * Math.Cos(a) - force.y * Math.Sin(a)), (float)(force.x * Math.Sin(a) + force.y * Math.Cos(a))));
		}
		public void AddTorque(float torque) { angularVelocity += torque * 0.02f; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 half { get { return new Vector2(0, 0); } }
		internal Vector2 center { get { return (Vector2)transform.position + offset; } }
		internal Rigidbody2D body
		{
			get { var b = (Rigidbody2D)GetComponentInParent(typeof(Rigidbody2D)); return b != null && b.gameObject.activeInHierarchy ? b : null; }
		}
		internal bool Touches(Collider2D o, float tolerance)
		{
			return Math.Abs(center.x - o.center.x) < half.x + o.half.x + tolerance && Math.Abs(center.y - o.center.y) < half.y + o.half.y + tolerance;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// A circle counts as its bounding square in every overlap and line test, unlike Unity,
		/// which tests the round shape.
		/// </summary>
		internal override Vector2 half { get { return new Vector2(radius, radius); } }
	}

	public class SurfaceEffector2D : Behaviour { }

	public class Collision2D
	{
		internal Collision2D(Collider2D other)
		{
			collider = other;
			transform = other.body != null ? other.body.transform : other.transform;
		}
		public Collider2D collider { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return transform.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.body != null ? collider.body.transform : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		static Collider2D[] Colliders() { return Host.Find(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToArray(); }

		/// <summary>The nearest collider that the segment crosses.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			var hit = new RaycastHit2D();
			double best = double.MaxValue;
			foreach (Collider2D c in Colliders())
			{
				double t0 = 0, t1 = 1;
				if (!Slab(start.x, end.x - start.x, c.center.x - c.half.x, c.center.x + c.half.x, ref t0, ref t1)) continue;
				if (!Slab(start.y, end.y - start.y, c.center.y - c.half.y, c.center.y + c.half.y, ref t0, ref t1)) continue;
				if (t0 < best) { best = t0; hit.collider = c; }
			}
			return hit;
		}

		static bool Slab(double p, double d, double min, double max, ref double t0, ref double t1)
		{
			if (Math.Abs(d) < 1e-9) return p >= min && p <= max;
			double a = (min - p) / d, b = (max - p) / d;
			if (a > b) (a, b) = (b, a);
			t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
			return t0 <= t1;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D b in Host.Find(typeof(Rigidbody2D)).Cast<Rigidbody2D>())
			{
				// Constraints and angularVelocity are never applied when bodies move, while Unity
				// freezes the constrained axes and turns bodies by their angular velocity.
				if (!b.isKinematic) b.velocity = new Vector2(b.velocity.x, b.velocity.y - 9.81f * b.gravityScale * dt);
				b.transform.position = b.transform.position + (Vector3)(b.velocity * dt);
			}
			Collider2D[] all = Colliders();
			Collider2D[] solid = all.Where(c => !c.isTrigger && (c.body == null || c.body.isKinematic)).ToArray();
			foreach (Collider2D c in all)
			{
				Rigidbody2D b = c.body;
				if (c.isTrigger || b == null || b.isKinematic) continue;
				foreach (Collider2D s in solid)
					if (s.body != b && c.enabled && c.Touches(s, 0)) PushOut(b, c, s);
			}
			var now = new HashSet<(int, int)>();
			var begun = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], o = all[j];
					Rigidbody2D ba = a.body, bo = o.body;
					if ((ba == null && bo == null) || (ba != null && ba == bo) || !a.Touches(o, 0.02f)) continue;
					var key = (a.id, o.id);
					now.Add(key);
					if (!contacts.Contains(key)) begun.Add((a, o));
				}
			contacts = now;
			foreach ((Collider2D a, Collider2D o) in begun)
			{
				bool trigger = a.isTrigger || o.isTrigger;
				Enter(a, o, trigger);
				Enter(o, a, trigger);
			}
		}

		static void Enter(Collider2D self, Collider2D other, bool trigger)
		{
			if (!self.enabled || !other.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || !self.Touches(other, 0.02f)) return;
			if (trigger) self.gameObject.SendMessage("OnTriggerEnter2D", other);
			else self.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
		}

		static void PushOut(Rigidbody2D b, Collider2D c, Collider2D s)
		{
			float px = c.half.x + s.half.x - Math.Abs(c.center.x - s.center.x);
			float py = c.half.y + s.half.y - Math.Abs(c.center.y - s.center.y);
			Vector3 p = b.transform.position;
			if (py <= px)
			{
				float dir = c.center.y >= s.center.y ? 1 : -1;
				b.transform.position = new Vector3(p.x, p.y + dir * py, p.z);
				if (b.velocity.y * dir < 0) b.velocity = new Vector2(b.velocity.x, 0);
			}
			else
			{
				float dir = c.center.x >= s.center.x ? 1 : -1;
				b.transform.position = new Vector3(p.x + dir * px, p.y, p.z);
				if (b.velocity.x * dir < 0) b.velocity = new Vector2(0, b.velocity.y);
			}
		}
	}
}
