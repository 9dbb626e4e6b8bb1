// Stand-in for the Unity engine: Camera (orthographic, as every camera of the game: screen, viewport and world conversions from its transform, size and the Screen); nothing is rendered.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// The game sets it on every camera; the conversions are orthographic whatever it says.
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = orthographicSize;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfH * aspect, (position.y - 0.5f) * 2f * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographicSize;
			if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * halfH * aspect) + 0.5f, local.y / (2f * halfH) + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
