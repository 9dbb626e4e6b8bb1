// Stand-in for the Unity engine: UnityEngine.RectTransform (a Transform with anchors, pivot and size; anchoredPosition is localPosition's x, y).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		// The rectangle in local space around the pivot: size is sizeDelta plus the parent's size spanned by the anchors.
		public Rect rect
		{
			get
			{
				Vector2 size = Size;
				Rect r = new Rect();
				r.Set(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
				return r;
			}
		}

		internal Vector2 Size
		{
			get
			{
				float w = m_SizeDelta.x, h = m_SizeDelta.y;
				RectTransform p = m_Parent as RectTransform;
				if ((object)p != null)
				{
					Vector2 ps = p.Size;
					w += ps.x * (m_AnchorMax.x - m_AnchorMin.x);
					h += ps.y * (m_AnchorMax.y - m_AnchorMin.y);
				}
				return new Vector2(w, h);
			}
		}
	}
}
