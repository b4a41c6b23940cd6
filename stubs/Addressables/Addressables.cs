// Stand-in of Unity's Addressables (UnityEngine.AddressableAssets: Addressables, AssetReference), loading scenes of the host's
// scene table (StandIn.Player.Scenes) as remote content, for running this project without the Addressables package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.Exceptions;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    /// <summary>A reference to an addressable asset by its key (a GUID or an address such as "Assets/Scenes/Physics/Chapter1.unity").</summary>
    [Serializable]
    public class AssetReference
    {
        [SerializeField] string m_AssetGUID = "";
        public AssetReference(string guid) { m_AssetGUID = guid ?? ""; }
        internal string Key => m_AssetGUID;
    }

    /// <summary>No entry of the catalog has the key.</summary>
    internal sealed class InvalidKeyException : Exception
    {
        internal InvalidKeyException(object key, Type type)
            : base("No Location found for Key=" + key + ", Type=" + type.FullName) { }
    }

    /// <summary>
    /// The catalog is the scene table: a key names a scene when it is a scene's name or its file name without extension is
    /// ("Assets/Scenes/Physics/Chapter1.unity" names "Chapter1"); any other key fails with an InvalidKeyException, logged.
    /// Each scene is remote content of BundleBytes, downloaded at BytesPerSecond of game time while the machine is online (a
    /// download fails when the connection is lost) and cached until the world is reset. A scene load downloads what is not
    /// cached, reads the bundle over LoadFrames frames, then loads the scene through SceneManager.LoadSceneAsync and is done
    /// once the scene is active. Operations advance at the start of each frame.
    /// </summary>
    public static class Addressables
    {
        internal const long BundleBytes = 8L * 1024 * 1024;
        internal const long BytesPerSecond = 4L * 1024 * 1024;
        internal const int LoadFrames = 6;

        static readonly List<Operation> running = new List<Operation>();
        static readonly HashSet<string> cached = new HashSet<string>();

        static Addressables()
        {
            Player.FrameStarting += Advance;
            World.Resetting += () => { running.Clear(); cached.Clear(); };
        }

        static void Advance()
        {
            foreach (var op in running.ToList())
            {
                if (!op.done) op.step?.Invoke(op);
                if (op.done) running.Remove(op);
            }
        }

        static string KeyOf(object key) => key is AssetReference r ? r.Key : key as string ?? key?.ToString();

        static string SceneOf(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            if (Player.Scenes.ContainsKey(key)) return key;
            var stem = Path.GetFileNameWithoutExtension(key.Replace('\\', '/'));
            return stem.Length > 0 && Player.Scenes.ContainsKey(stem) ? stem : null;
        }

        /// <summary>The scene the key names, or null after failing the operation with an InvalidKeyException.</summary>
        static string Resolve(Operation op, object key, Type type)
        {
            var scene = SceneOf(KeyOf(key));
            if (scene == null) op.Fail(new InvalidKeyException(KeyOf(key), type));
            return scene;
        }

        /// <summary>Downloads the scene's bundle unless it is cached; true once the bytes are all there.</summary>
        static bool Download(Operation op, string scene)
        {
            if (op.downloadedBytes >= op.totalBytes) return true;
            if (!Player.Online)
            {
                op.Fail(new RemoteProviderException("Unable to load asset bundle of '" + scene + "': Cannot connect to destination host"));
                return false;
            }
            op.downloadedBytes = Math.Min(op.totalBytes, op.downloadedBytes + (long)(BytesPerSecond * (double)Time.unscaledDeltaTime));
            if (op.downloadedBytes < op.totalBytes) return false;
            cached.Add(scene);
            return true;
        }

        /// <summary>The bytes still to download for the key: 0 once its scene is cached.</summary>
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            var op = new Operation();
            var scene = Resolve(op, key, typeof(long));
            if (scene != null) op.Finish(cached.Contains(scene) ? 0L : BundleBytes);
            return new AsyncOperationHandle<long>(op);
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            var op = new Operation();
            var scene = Resolve(op, key, typeof(object));
            if (scene == null) return new AsyncOperationHandle(op);
            if (cached.Contains(scene)) { op.Finish(null); return new AsyncOperationHandle(op); }
            op.totalBytes = BundleBytes;
            op.step = o => { if (Download(o, scene)) o.Finish(null); };
            running.Add(op);
            return new AsyncOperationHandle(op);
        }

        /// <summary>Loads the key's scene (downloading it first if needed); the scene always activates when loaded.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single,
            bool activateOnLoad = true, int priority = 100, SceneReleaseMode releaseMode = SceneReleaseMode.ReleaseSceneWhenSceneUnloaded)
        {
            var op = new Operation { loads = true };
            var scene = Resolve(op, key, typeof(SceneInstance));
            if (scene == null) return new AsyncOperationHandle<SceneInstance>(op);
            if (!cached.Contains(scene)) op.totalBytes = BundleBytes;
            int frames = 0;
            op.step = o =>
            {
                if (!Download(o, scene) || o.done) return;
                frames++;
                o.loaded = 0.9f * Math.Min(frames, LoadFrames) / LoadFrames;
                if (frames != LoadFrames) return;
                var load = SceneManager.LoadSceneAsync(scene, loadMode);
                if (load == null) { o.Fail(new InvalidOperationException("Scene '" + scene + "' could not be loaded")); return; }
                load.priority = priority;
                load.completed += _ => o.Finish(new SceneInstance(SceneManager.GetActiveScene()));
            };
            running.Add(op);
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        /// <summary>
        /// The stand-in holds one scene at a time: a scene that another load has already replaced is unloaded at once, and the
        /// active scene, being the last loaded one, is refused as Unity refuses it.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle, bool autoReleaseHandle = true)
        {
            var op = new Operation();
            if (handle.Status != AsyncOperationStatus.Succeeded)
                op.Fail(new InvalidOperationException("The handle holds no loaded scene to unload"));
            else if (handle.Result.scene.name == SceneManager.GetActiveScene().name)
                op.Fail(new InvalidOperationException("Unloading the last loaded scene " + handle.Result.scene.name + ", is not supported. Please use SceneManager.LoadScene() to switch to another scene."));
            else op.Finish(handle.Result);
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        /// <summary>The stand-in keeps no asset memory, so a release only checks the handle.</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => Operation.Of(handle.op);
        public static void Release(AsyncOperationHandle handle) => Operation.Of(handle.op);
    }
}

namespace UnityEngine.ResourceManagement.Exceptions
{
    /// <summary>A remote bundle could not be downloaded.</summary>
    internal sealed class RemoteProviderException : Exception
    {
        internal RemoteProviderException(string message) : base(message) { }
    }
}
