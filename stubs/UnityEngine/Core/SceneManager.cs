// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by builders the host registers.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, buildIndex = Engine.SceneIndex(Engine.activeScene) }; }
		public static int sceneCountInBuildSettings { get { return Engine.sceneNames.Count; } }
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, true); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName, true); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(Engine.sceneNames[sceneBuildIndex], true); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(sceneName, false); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestLoad(Engine.sceneNames[sceneBuildIndex], false); }
	}
}
