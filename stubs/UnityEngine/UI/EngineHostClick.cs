// Stand-in for the Unity engine: the host's tap on a UI object (EngineHost.Click), delivered as the event system would.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Sends a pointer click to go: the first object up the parent chain with an enabled IPointerClickHandler
		// gets it, on each of its handlers. Nothing happens when go is not active in the hierarchy.
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			Vector2 screen = ScreenPointOf(go);
			PointerEventData data = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen };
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
					return;
			}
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
