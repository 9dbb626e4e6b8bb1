// Stand-in for the Unity engine: UnityEngine.UI.GraphicRaycaster, hit-tests the canvas's graphics under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		// The active, enabled graphics with raycastTarget whose nearest canvas is this one and whose rect holds
		// the point; drawn-last (later in the hierarchy) first.
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas == null || !canvas.enabled)
				return;
			int sortingOrder = SortingOrder(canvas);
			Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
			for (int depth = graphics.Length - 1; depth >= 0; depth--)
			{
				Graphic g = graphics[depth];
				if (!g.raycastTarget || !g.isActiveAndEnabled || g.canvas != canvas)
					continue;
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, null))
					continue;
				resultAppendList.Add(new RaycastResult
				{
					gameObject = g.gameObject,
					module = this,
					distance = 0f,
					index = resultAppendList.Count,
					depth = depth,
					sortingOrder = sortingOrder,
					screenPosition = eventData.position
				});
			}
		}

		// A nested canvas that does not override sorting draws in its parent canvas's order.
		internal static int SortingOrder(Canvas canvas)
		{
			while (!canvas.overrideSorting && canvas.transform.parent != null)
			{
				Canvas parent = canvas.transform.parent.GetComponentInParent<Canvas>();
				if (parent == null)
					break;
				canvas = parent;
			}
			return canvas.sortingOrder;
		}
	}
}
