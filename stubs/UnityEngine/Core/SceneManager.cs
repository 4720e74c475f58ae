// Stand-in for Unity (UnityEngine.SceneManagement): SceneManager — loads the scenes the host registered with StandIn.RegisterScene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load happens at the start of the next frame: the old scene's objects are destroyed, then the host's builder runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => Queue(Loop.scenes.Values.FirstOrDefault(s => s.scene.buildIndex == sceneBuildIndex).scene.name, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            return Queue(sceneName, op) ? op : null;
        }

        public static Scene GetActiveScene() => Loop.activeScene;

        static bool Queue(string name, AsyncOperation op)
        {
            if (name == null || !Loop.scenes.TryGetValue(name, out var s))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            Loop.sceneLoads.Add((s.scene, op));
            return true;
        }
    }
}
