// Stand-in for the Unity engine: Input, fed by the host (SetTouches, SetMouse, SetKey); Down/Up come from comparing frames (Time.frameCount).
using System;
using System.Collections.Generic;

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
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		// This frame's and the previous frame's button and key states, taken at the first read of a frame.
		static int s_Frame = -1;
		static bool s_MouseNow, s_MouseBefore;
		static HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;

		// Back to no touches, no buttons or keys held (EngineHost.Reset).
		internal static void Reset()
		{
			s_PendingTouches = null;
			s_Touches = s_NoTouches;
			s_TouchFrame = -1;
			s_MousePosition = Vector3.zero;
			s_MouseDown = false;
			s_Keys.Clear();
			s_Frame = -1;
			s_MouseNow = s_MouseBefore = false;
			s_KeysNow.Clear();
			s_KeysBefore.Clear();
			multiTouchEnabled = true;
		}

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

		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			s_MousePosition = position;
			s_MouseDown = buttonDown;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) s_Keys.Add(key); else s_Keys.Remove(key);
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
			HashSet<KeyCode> old = s_KeysBefore;
			s_KeysBefore = s_KeysNow;
			old.Clear();
			old.UnionWith(s_Keys);
			s_KeysNow = old;
		}

		public static int touchCount => CurrentTouches().Length;

		public static Touch[] touches => (Touch[])CurrentTouches().Clone();

		public static Touch GetTouch(int index) => CurrentTouches()[index];

		public static Vector3 mousePosition => s_MousePosition;

		public static bool GetMouseButton(int button)
		{
			Snapshot();
			return button == 0 && s_MouseNow;
		}

		public static bool GetMouseButtonDown(int button)
		{
			Snapshot();
			return button == 0 && s_MouseNow && !s_MouseBefore;
		}

		public static bool GetMouseButtonUp(int button)
		{
			Snapshot();
			return button == 0 && !s_MouseNow && s_MouseBefore;
		}

		public static bool GetKey(KeyCode key)
		{
			Snapshot();
			return s_KeysNow.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			Snapshot();
			return s_KeysNow.Contains(key) && !s_KeysBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			Snapshot();
			return !s_KeysNow.Contains(key) && s_KeysBefore.Contains(key);
		}
	}
}
