// Stand-in for the Unity engine: Canvas and CanvasRenderer (UI module); nothing is drawn, they keep their state.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// The top-most canvas above a transform (itself included), or null.
		internal static Canvas RootOf(Transform t)
		{
			Canvas root = null;
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null)
					root = c;
			}
			return root;
		}
	}

	public sealed class CanvasRenderer : Component
	{
		float m_Alpha = 1f;

		public float GetAlpha() { return m_Alpha; }
		public void SetAlpha(float alpha) { m_Alpha = alpha; }
	}
}
