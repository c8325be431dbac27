// Stand-in for the Unity engine: scenes are made by the builders the host puts in Engine.scenes.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // One scene is loaded at a time.
        public static Scene GetSceneAt(int index) => GetActiveScene();
    }
}
