// Stand-in of Unity's UnityEngine.SceneManagement, loading scenes from the scene table that the host fills
// (StandIn.Player.Scenes), for running this project without Unity.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName ?? "";
    }

    public static class SceneManager
    {
        static string active;
        static string pending;
        static AsyncOperation pendingOperation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene(active ?? "");

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored. An Additive load works like any other: it destroys the root objects
        /// not kept on load and is reported to sceneLoaded as Single. In Unity, an Additive load
        /// keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            pending = sceneName;
            pendingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored here in the same way as in LoadScene.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            var op = new AsyncOperation();
            op.SetProgress(0f);
            pendingOperation = op;
            pending = sceneName;
            return op;
        }

        static bool Known(string sceneName)
        {
            if (sceneName != null && Player.Scenes.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        internal static void Clear() { active = null; pending = null; pendingOperation = null; }

        /// <summary>At the end of a frame: a pending load replaces the scene, an async one once its activation is allowed.</summary>
        internal static void Flush()
        {
            if (pending == null) return;
            var op = pendingOperation;
            if (op != null)
            {
                op.SetProgress(0.9f);
                if (!op.allowSceneActivation) return;
            }
            var name = pending;
            pending = null;
            pendingOperation = null;
            foreach (var go in World.Objects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) World.DestroyNow(go);
            active = name;
            Player.Build(Player.Scenes[name]);
            op?.Complete();
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }
    }
}
