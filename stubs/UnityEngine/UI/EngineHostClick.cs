// Stand-in for the Unity engine: the host's tap on a UI object (EngineHost.Click), delivered as the event system would.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Sends a pointer click to go: the first object up the parent chain with an enabled IPointerClickHandler
		// gets it, on each of its handlers. False, and nothing happens, when go is not active in the hierarchy or when
		// the event system's top hit at its point is a raycast target of a canvas sorted above go's canvas (a mask over it).
		public static bool Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			Vector2 screen = ScreenPointOf(go);
			PointerEventData data = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen };
			Canvas own = go.GetComponentInParent<Canvas>();
			if (EventSystem.current != null && own != null)
			{
				List<RaycastResult> hits = new List<RaycastResult>();
				EventSystem.current.RaycastAll(data, hits);
				if (hits.Count > 0 && hits[0].sortingOrder > GraphicRaycaster.SortingOrder(own))
					return false;
			}
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				bool handled = false;
				foreach (Component c in t.GetComponents<Component>())
				{
					IPointerClickHandler handler = c as IPointerClickHandler;
					if (handler == null)
						continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.isActiveAndEnabled)
						continue;
					handled = true;
					try
					{
						handler.OnPointerClick(data);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				if (handled)
					return true;
			}
			return true;
		}

		// The screen point at the centre of the object's rect.
		static Vector2 ScreenPointOf(GameObject go)
		{
			RectTransform rt = go.transform as RectTransform;
			Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : go.transform.position;
			return RectTransformUtility.WorldToScreen(world, go.transform);
		}
	}
}
