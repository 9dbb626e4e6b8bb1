// Stand-in for the Unity engine: Input, fed by the host (SetTouches; the first touch is the mouse too); the button's Up comes from comparing frames (Time.frameCount); no key is held.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Touch[] s_NoTouches = new Touch[0];

		// Touches the host set; they belong to the first frame that reads them, and only to that frame.
		static Touch[] s_PendingTouches;
		static Touch[] s_Touches = s_NoTouches;
		static int s_TouchFrame = -1;

		static Vector3 s_MousePosition;
		static bool s_MouseDown;

		// This frame's and the previous frame's button state, taken at the first read of a frame.
		static int s_Frame = -1;
		static bool s_MouseNow, s_MouseBefore;

		public static bool multiTouchEnabled { get; set; } = true;

		public static void SetTouches(params Touch[] touches)
		{
			s_PendingTouches = touches ?? s_NoTouches;
			if (s_PendingTouches.Length > 0)
			{
				Touch first = s_PendingTouches[0];
				s_MousePosition = first.position;
				s_MouseDown = first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled;
			}
		}

		static Touch[] CurrentTouches()
		{
			int frame = Time.frameCount;
			if (s_PendingTouches != null)
			{
				s_Touches = s_PendingTouches;
				s_PendingTouches = null;
				s_TouchFrame = frame;
			}
			if (s_TouchFrame != frame) return s_NoTouches;
			if (!multiTouchEnabled && s_Touches.Length > 1) return new[] { s_Touches[0] };
			return s_Touches;
		}

		static void Snapshot()
		{
			int frame = Time.frameCount;
			if (frame == s_Frame) return;
			s_Frame = frame;
			s_MouseBefore = s_MouseNow;
			s_MouseNow = s_MouseDown;
		}

		public static Touch[] touches => (Touch[])CurrentTouches().Clone();

		public static Vector3 mousePosition => s_MousePosition;

		public static bool GetMouseButtonUp(int button)
		{
			Snapshot();
			return button == 0 && !s_MouseNow && s_MouseBefore;
		}

		public static bool GetKey(KeyCode key) => false;
	}
}
