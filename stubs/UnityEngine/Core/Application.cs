// Stand-in for the Unity engine: UnityEngine.Application (platform facts, paths, level loading, Quit), RuntimePlatform, NetworkReachability.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		static int s_TargetFrameRate = -1;

		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		/// <summary>
		/// platform is always Android in this stub, whatever the host runs on, unlike Unity, which
		/// reports the platform the player is really running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string version { get { return "1.0"; } }

		public static string bundleIdentifier { get { return "com.example.game"; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = EngineHost.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int loadedLevel { get { return EngineCore.s_LoadedScene; } }

		public static string loadedLevelName { get { return EngineCore.SceneName(EngineCore.s_LoadedScene); } }

		public static void LoadLevel(string name)
		{
			EngineCore.RequestLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineCore.RequestLoad(name, op);
			return op;
		}

		// The host's run ends (EngineHost.QuitRequested); OnApplicationQuit goes to every script.
		public static void Quit()
		{
			EngineCore.Quit();
		}
	}
}
