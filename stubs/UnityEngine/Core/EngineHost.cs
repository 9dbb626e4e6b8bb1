// Stand-in for the Unity engine: EngineHost, the host-facing side of the engine stand-in (scenes, frames, prefab assets, paths and quit).
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Seconds one Step advances the clock by.
		public static float FrameTime { get; } = 1f / 60f;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// The folder Resources.Load and the game's data files are read from.
		public static string DataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// Application.persistentDataPath: GAME_SAVE_DIR, else "save" under the current directory.
		public static string PersistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env;
			}
		}

		// Adds a scene; its build index is the order added. build creates the scene's root objects; their Awake/OnEnable wait until it returns.
		public static void AddScene(string name, Action build)
		{
			EngineCore.AddScene(name, build);
		}

		// One frame: Start, FixedUpdate steps (with 2D physics), Update, Invoke, coroutines, LateUpdate, destroys, end of frame, scene loads.
		// The first Step loads scene 0 if no scene is loaded yet.
		public static void Step()
		{
			EngineCore.Step();
		}

		// Steps frames for the given seconds of game time, or until Application.Quit.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++)
				EngineCore.Step();
		}

		// A prefab asset: outside the scene, gets no messages, unseen by Find; Instantiate clones it into the scene.
		// Children of a prefab are made with Prefab too and put under it with SetParent.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Membership = GameObject.Membership.Asset;
			return go;
		}
	}
}
