// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager (scene loading by name or build index).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineCore.RequestLoad(sceneName, null);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			EngineCore.RequestLoad(sceneBuildIndex, null);
		}
	}
}
