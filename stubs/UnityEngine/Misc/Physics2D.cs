// Stand-in for the Unity engine: 2D physics (colliders as world boxes and circles, trigger messages each fixed step, Linecast); bodies are not simulated.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		// The collider's outline in world space, or null when it has none.
		internal virtual Shape2D WorldShape() => null;

		public Bounds bounds
		{
			get
			{
				Shape2D s = WorldShape();
				float z = transform.position.z;
				if (s == null) return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
				Bounds b = new Bounds();
				b.SetMinMax(new Vector3(s.min.x, s.min.y, z), new Vector3(s.max.x, s.max.y, z));
				return b;
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			Shape2D s = WorldShape();
			return s != null && s.Contains(point);
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Shape2D WorldShape()
		{
			Vector2 o = offset, h = size * 0.5f;
			Transform t = transform;
			return Shape2D.Polygon(new Vector2[]
			{
				t.TransformPoint(new Vector3(o.x - h.x, o.y - h.y, 0f)),
				t.TransformPoint(new Vector3(o.x + h.x, o.y - h.y, 0f)),
				t.TransformPoint(new Vector3(o.x + h.x, o.y + h.y, 0f)),
				t.TransformPoint(new Vector3(o.x - h.x, o.y + h.y, 0f))
			});
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return Shape2D.Circle(transform.TransformPoint(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// Touching trigger pairs from the last step (either order is the same pair).
		static List<(Collider2D, Collider2D)> s_Contacts = new List<(Collider2D, Collider2D)>();

		sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q)
				=> (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
			public int GetHashCode((Collider2D, Collider2D) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
		}

		static readonly PairComparer s_Comparer = new PairComparer();

		static bool Live(Collider2D c) => c != null && c.isActiveAndEnabled;

		// The enabled colliders on active objects of the loaded scenes, with their world shapes.
		static List<(Collider2D, Shape2D)> LiveColliders()
		{
			var list = new List<(Collider2D, Shape2D)>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				Shape2D s = c.WorldShape();
				if (s != null) list.Add((c, s));
			}
			return list;
		}

		// One physics step: finds the trigger pairs that touch and sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D.
		internal static void FixedStep()
		{
			List<(Collider2D, Shape2D)> live = LiveColliders();
			var touching = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
			{
				(Collider2D a, Shape2D sa) = live[i];
				for (int j = i + 1; j < live.Count; j++)
				{
					(Collider2D b, Shape2D sb) = live[j];
					// Pairs where neither collider is a trigger are dropped, so
					// OnCollisionEnter2D, OnCollisionStay2D and OnCollisionExit2D are never sent,
					// unlike Unity, which sends them for touching solid colliders.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!sa.Overlaps(sb)) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null) continue;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					touching.Add((a, b));
				}
			}

			var before = new HashSet<(Collider2D, Collider2D)>(s_Contacts, s_Comparer);
			var now = new HashSet<(Collider2D, Collider2D)>(touching, s_Comparer);
			List<(Collider2D, Collider2D)> ended = s_Contacts.FindAll(p => !now.Contains(p));
			var kept = new List<(Collider2D, Collider2D)>();
			foreach ((Collider2D a, Collider2D b) in touching)
			{
				bool stay = before.Contains((a, b));
				if (!Live(a) || !Live(b))
				{
					if (stay) ended.Add((a, b));
					continue;
				}
				kept.Add((a, b));
				Send(a, b, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
			s_Contacts = kept;
			foreach ((Collider2D a, Collider2D b) in ended)
				Send(a, b, "OnTriggerExit2D");
		}

		// The message goes to each collider's object, and to its body's object when that is another one.
		static void Send(Collider2D a, Collider2D b, string message)
		{
			SendTo(a, b, message);
			SendTo(b, a, message);
		}

		static void SendTo(Collider2D self, Collider2D other, string message)
		{
			if ((object)self.gameObject == null) return;
			self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, self.gameObject))
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		// The first collider along the segment (a collider holding the start is hit at the start).
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			// Every enabled collider is tested, triggers included, with no layer filter; Unity's
			// Linecast by default skips colliders on the Ignore Raycast layer.
			foreach ((Collider2D c, Shape2D s) in LiveColliders())
			{
				if (s.Intersect(start, end, out float t) && t < bestT)
				{
					bestT = t;
					best = new RaycastHit2D { collider = c, point = start + (end - start) * t };
				}
			}
			return best;
		}
	}

	// A convex outline in world space: a polygon (counter-clockwise) or a circle.
	internal sealed class Shape2D
	{
		Vector2[] m_Points;
		Vector2 m_Center;
		float m_Radius;
		public Vector2 min;
		public Vector2 max;

		public static Shape2D Polygon(Vector2[] points)
		{
			float area = 0f;
			for (int i = 0; i < points.Length; i++)
			{
				Vector2 p = points[i], q = points[(i + 1) % points.Length];
				area += p.x * q.y - q.x * p.y;
			}
			if (area < 0f) Array.Reverse(points);
			Shape2D s = new Shape2D { m_Points = points, min = points[0], max = points[0] };
			foreach (Vector2 p in points)
			{
				s.min = Vector2.Min(s.min, p);
				s.max = Vector2.Max(s.max, p);
			}
			return s;
		}

		public static Shape2D Circle(Vector2 center, float radius)
		{
			Vector2 r = new Vector2(radius, radius);
			return new Shape2D { m_Center = center, m_Radius = radius, min = center - r, max = center + r };
		}

		static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

		public bool Contains(Vector2 p)
		{
			if (m_Points == null) return (p - m_Center).sqrMagnitude <= m_Radius * m_Radius;
			for (int i = 0; i < m_Points.Length; i++)
				if (Cross(m_Points[(i + 1) % m_Points.Length] - m_Points[i], p - m_Points[i]) < 0f) return false;
			return true;
		}

		public bool Overlaps(Shape2D o)
		{
			if (max.x <= o.min.x || o.max.x <= min.x || max.y <= o.min.y || o.max.y <= min.y) return false;
			if (m_Points == null && o.m_Points == null)
			{
				float r = m_Radius + o.m_Radius;
				return (m_Center - o.m_Center).sqrMagnitude < r * r;
			}
			if (m_Points == null) return o.OverlapsCircle(m_Center, m_Radius);
			if (o.m_Points == null) return OverlapsCircle(o.m_Center, o.m_Radius);
			return !Separates(this, o) && !Separates(o, this);
		}

		// Whether one of a's edges is a separating axis for a and b.
		static bool Separates(Shape2D a, Shape2D b)
		{
			for (int i = 0; i < a.m_Points.Length; i++)
			{
				Vector2 e = a.m_Points[(i + 1) % a.m_Points.Length] - a.m_Points[i];
				Vector2 n = new Vector2(e.y, -e.x);
				float aMin = float.MaxValue, aMax = float.MinValue, bMin = float.MaxValue, bMax = float.MinValue;
				foreach (Vector2 p in a.m_Points) { float d = Vector2.Dot(n, p); aMin = Math.Min(aMin, d); aMax = Math.Max(aMax, d); }
				foreach (Vector2 p in b.m_Points) { float d = Vector2.Dot(n, p); bMin = Math.Min(bMin, d); bMax = Math.Max(bMax, d); }
				if (aMax <= bMin || bMax <= aMin) return true;
			}
			return false;
		}

		bool OverlapsCircle(Vector2 c, float r)
		{
			if (Contains(c)) return true;
			for (int i = 0; i < m_Points.Length; i++)
			{
				Vector2 a = m_Points[i], b = m_Points[(i + 1) % m_Points.Length];
				Vector2 ab = b - a;
				float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(c - a, ab) / ab.sqrMagnitude) : 0f;
				if ((a + ab * t - c).sqrMagnitude < r * r) return true;
			}
			return false;
		}

		// Where the segment p0-p1 enters the shape, as a fraction of its length.
		public bool Intersect(Vector2 p0, Vector2 p1, out float t)
		{
			Vector2 d = p1 - p0;
			t = 0f;
			if (Contains(p0)) return true;
			if (m_Points == null)
			{
				Vector2 f = p0 - m_Center;
				float a = Vector2.Dot(d, d), b = 2f * Vector2.Dot(f, d), c = Vector2.Dot(f, f) - m_Radius * m_Radius;
				float disc = b * b - 4f * a * c;
				if (a == 0f || disc < 0f) return false;
				t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
				return t >= 0f && t <= 1f;
			}
			float tEnter = 0f, tLeave = 1f;
			for (int i = 0; i < m_Points.Length; i++)
			{
				Vector2 v = m_Points[i], e = m_Points[(i + 1) % m_Points.Length] - v;
				Vector2 n = new Vector2(e.y, -e.x);
				float num = Vector2.Dot(n, v - p0), den = Vector2.Dot(n, d);
				if (den == 0f)
				{
					if (num < 0f) return false;
					continue;
				}
				float s = num / den;
				if (den < 0f) tEnter = Math.Max(tEnter, s);
				else tLeave = Math.Min(tLeave, s);
				if (tEnter > tLeave) return false;
			}
			t = tEnter;
			return true;
		}
	}
}
