// Part of the stand-in for the Unity engine: scenes. The host registers a builder per build index
// (Host.RegisterScene); loading destroys the scene's objects (not DontDestroyOnLoad ones) and runs
// the builder at the end of the current frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
	}
}
