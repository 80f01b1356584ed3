// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene; scenes are built by the host.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName ?? ""; }
		}

		public GameObject[] GetRootGameObjects()
		{
			return EngineHost.Roots();
		}
	}

	public static class SceneManager
	{
		// Loads at the end of the current frame, as Unity does.
		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(EngineHost.activeScene);
		}
	}
}
