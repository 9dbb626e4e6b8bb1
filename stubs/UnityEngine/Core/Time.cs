// Stand-in for the Unity engine: UnityEngine.Time (frame clock advanced by EngineHost.Step; fixed clock inside FixedUpdate).
// The frames are this engine's real time too: realtimeSinceStartup follows the frame clock (there is no time scale).

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;

		public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }

		public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float realtimeSinceStartup { get { return (float)s_Time; } }

		public static int frameCount { get { return s_FrameCount; } }
	}
}
