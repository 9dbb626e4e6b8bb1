// Stand-in for the Unity engine: RectTransformUtility, screen points against UI rectangles.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// A screen-space canvas covers the whole screen: a screen point maps proportionally onto the root
		// canvas's rect. Outside any canvas the camera (or, without one, the screen itself) maps it.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null)
				return false;
			Vector3 local = rect.InverseTransformPoint(ScreenToWorld(screenPoint, rect, cam));
			return rect.rect.Contains(local);
		}

		internal static Vector3 ScreenToWorld(Vector2 screenPoint, Transform t, Camera cam)
		{
			Canvas root = Canvas.RootOf(t);
			RectTransform rt = root != null ? root.transform as RectTransform : null;
			if (rt != null && Screen.width > 0 && Screen.height > 0)
			{
				Rect r = rt.rect;
				Vector3 local = new Vector3(r.x + screenPoint.x / Screen.width * r.width, r.y + screenPoint.y / Screen.height * r.height, 0f);
				return rt.TransformPoint(local);
			}
			if (cam != null)
				return cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			return new Vector3(screenPoint.x, screenPoint.y, 0f);
		}

		internal static Vector2 WorldToScreen(Vector3 world, Transform t)
		{
			Canvas root = Canvas.RootOf(t);
			RectTransform rt = root != null ? root.transform as RectTransform : null;
			if (rt != null && rt.rect.width != 0f && rt.rect.height != 0f)
			{
				Rect r = rt.rect;
				Vector3 local = rt.InverseTransformPoint(world);
				return new Vector2((local.x - r.x) / r.width * Screen.width, (local.y - r.y) / r.height * Screen.height);
			}
			return new Vector2(world.x, world.y);
		}
	}
}
