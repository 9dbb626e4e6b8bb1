// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy and position, rotation, scale with parents) and Space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		internal Quaternion m_LocalRotation = CoreMath.Identity;
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent) return;
			for (Transform t = p; (object)t != null; t = t.m_Parent)
			{
				if ((object)t == this)
				{
					Debug.LogError("SetParent: a transform can't be the child of itself or of its children (" + name + ")");
					return;
				}
			}
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)m_Parent != null)
			{
				if ((object)p == null)
					m_GameObject.m_Membership = m_GameObject.RootMembership;
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = p;
			if ((object)p != null)
				p.m_Children.Add(this);
			if (worldPositionStays)
			{
				m_LocalRotation = (object)p == null ? worldRot : CoreMath.Mul(CoreMath.Inverse(p.rotation), worldRot);
				m_LocalPosition = (object)p == null ? worldPos : p.InverseTransformPoint(worldPos);
				Vector3 ps = (object)p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if (m_GameObject.activeInHierarchy != wasActive)
				EngineCore.ReconcileTree(m_GameObject);
		}

		public int childCount { get { return m_Children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws its own UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		// A child by name, or a descendant by path "a/b/c"; inactive children are found too.
		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (!child.m_Destroyed && child.m_GameObject.m_Name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_Children.ToArray())
				child.SetParent(null, true);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++)
				yield return m_Children[i];
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = CoreMath.Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return CoreMath.ToEuler(m_LocalRotation); }
			set { m_LocalRotation = CoreMath.FromEuler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : CoreMath.Mul(m_Parent.rotation, m_LocalRotation); }
			set
			{
				Quaternion q = CoreMath.Normalize(value);
				m_LocalRotation = (object)m_Parent == null ? q : CoreMath.Mul(CoreMath.Inverse(m_Parent.rotation), q);
			}
		}

		/// <summary>
		/// The local scales along the parent chain are multiplied axis by axis, and rotation is
		/// left out. Unity derives lossyScale from the world matrix instead, so the two differ when
		/// a rotated transform sits under a parent with non-uniform scale. For example, a child
		/// turned 90° about z under a parent scaled (2, 1, 1) gets (2, 1, 1) here, where Unity
		/// gives about (1, 2, 1).
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if ((object)m_Parent == null) return m_LocalScale;
				Vector3 ps = m_Parent.lossyScale;
				return new Vector3(ps.x * m_LocalScale.x, ps.y * m_LocalScale.y, ps.z * m_LocalScale.z);
			}
		}

		/// <summary>
		/// Read-only in this stub; Unity's up can also be set, which turns the transform so its y
		/// axis points that way.
		/// </summary>
		public Vector3 up
		{
			get { return CoreMath.Rotate(rotation, new Vector3(0f, 1f, 0f)); }
		}

		// ---- conversions (the full parent chain of translate, rotate, scale) ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			Vector3 r = CoreMath.Rotate(m_LocalRotation, s);
			Vector3 local = new Vector3(r.x + m_LocalPosition.x, r.y + m_LocalPosition.y, r.z + m_LocalPosition.z);
			return (object)m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 d = new Vector3(inParent.x - m_LocalPosition.x, inParent.y - m_LocalPosition.y, inParent.z - m_LocalPosition.z);
			Vector3 r = CoreMath.Rotate(CoreMath.Inverse(m_LocalRotation), d);
			return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
		}

		public Vector3 TransformVector(Vector3 v)
		{
			Vector3 s = new Vector3(v.x * m_LocalScale.x, v.y * m_LocalScale.y, v.z * m_LocalScale.z);
			Vector3 r = CoreMath.Rotate(m_LocalRotation, s);
			return (object)m_Parent == null ? r : m_Parent.TransformVector(r);
		}

		public Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 inParent = (object)m_Parent == null ? v : m_Parent.InverseTransformVector(v);
			Vector3 r = CoreMath.Rotate(CoreMath.Inverse(m_LocalRotation), inParent);
			return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			Vector3 d = relativeTo == Space.World ? translation : CoreMath.Rotate(rotation, translation);
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = CoreMath.FromEuler(eulers);
			if (relativeTo == Space.Self)
				m_LocalRotation = CoreMath.Normalize(CoreMath.Mul(m_LocalRotation, q));
			else
				rotation = CoreMath.Mul(q, rotation);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}

	// Quaternion and Euler arithmetic as Unity does it (Euler order: z, then x, then y), on the value types' fields.
	internal static class CoreMath
	{
		const double Deg2Rad = Math.PI / 180.0;

		internal static Quaternion Identity { get { return Q(0f, 0f, 0f, 1f); } }

		internal static Quaternion Q(float x, float y, float z, float w)
		{
			Quaternion q = new Quaternion();
			q.x = x; q.y = y; q.z = z; q.w = w;
			return q;
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return Q(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Normalize(Quaternion q)
		{
			double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
			if (n < 1e-12) return Identity;
			return Q((float)(q.x / n), (float)(q.y / n), (float)(q.z / n), (float)(q.w / n));
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
			if (n < 1e-12) return Identity;
			return Q((float)(-q.x / n), (float)(-q.y / n), (float)(-q.z / n), (float)(q.w / n));
		}

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			// v + 2w(q x v) + 2 q x (q x v)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		internal static Quaternion FromEuler(Vector3 e)
		{
			double hx = e.x * Deg2Rad * 0.5, hy = e.y * Deg2Rad * 0.5, hz = e.z * Deg2Rad * 0.5;
			Quaternion qx = Q((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = Q(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = Q(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return Mul(Mul(qy, qx), qz);
		}

		// Angles in [0, 360) as Unity reports them.
		internal static Vector3 ToEuler(Quaternion q)
		{
			q = Normalize(q);
			double x = q.x, y = q.y, z = q.z, w = q.w;
			double m12 = 2 * (y * z - w * x);
			double ax, ay, az;
			if (m12 < 0.9999 && m12 > -0.9999)
			{
				ax = Math.Asin(-m12);
				ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			}
			else
			{
				ax = m12 <= -0.9999 ? Math.PI / 2 : -Math.PI / 2;
				ay = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				az = 0;
			}
			return new Vector3(Angle(ax), Angle(ay), Angle(az));
		}

		static float Angle(double radians)
		{
			double d = radians / Deg2Rad;
			d %= 360.0;
			d += 0.0;
			if (d < 0) d += 360.0;
			if (d >= 359.9999) d = 0;
			return (float)d;
		}
	}
}
