// Stand-in of Unity's Addressables ResourceManagement (UnityEngine.ResourceManagement: operation handles, download status,
// scene instances), for running this project without the Addressables package.
using System;
using System.Collections;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct DownloadStatus
    {
        public long TotalBytes;
        public long DownloadedBytes;
    }

    /// <summary>An Addressables operation as it runs over the player's frames: its download, its progress and its outcome.</summary>
    internal sealed class Operation
    {
        internal AsyncOperationStatus status;
        internal bool done;
        internal object result;
        internal long totalBytes, downloadedBytes;
        /// <summary>Whether a loading part follows the download (a scene load), and how far it has got, 0..1.</summary>
        internal bool loads;
        internal float loaded;
        /// <summary>Runs once a frame until the operation is done.</summary>
        internal Action<Operation> step;

        /// <summary>A download alone goes by its bytes; with a loading part after it, each counts for half.</summary>
        internal float Percent
        {
            get
            {
                if (done) return 1f;
                float download = totalBytes > 0 ? (float)downloadedBytes / totalBytes : 1f;
                if (!loads) return totalBytes > 0 ? download : 0f;
                return totalBytes > 0 ? 0.5f * download + 0.5f * loaded : loaded;
            }
        }

        internal void Finish(object value)
        {
            result = value;
            status = AsyncOperationStatus.Succeeded;
            done = true;
        }

        /// <summary>Fails the operation and logs the cause, as Addressables' exception handler does.</summary>
        internal void Fail(Exception cause)
        {
            status = AsyncOperationStatus.Failed;
            done = true;
            Debug.LogException(cause);
        }

        internal static Operation Of(Operation op) => op ?? throw new Exception("Attempting to use an invalid operation handle");
    }

    /// <summary>Yieldable in a coroutine: it waits until the operation is done.</summary>
    public struct AsyncOperationHandle : IEnumerator
    {
        internal readonly Operation op;
        internal AsyncOperationHandle(Operation op) { this.op = op; }

        public bool IsDone => Operation.Of(op).done;
        public float PercentComplete => Operation.Of(op).Percent;
        public AsyncOperationStatus Status => Operation.Of(op).status;
        public DownloadStatus GetDownloadStatus() => Download(op);

        internal static DownloadStatus Download(Operation op)
        {
            var o = Operation.Of(op);
            return new DownloadStatus { TotalBytes = o.totalBytes, DownloadedBytes = o.downloadedBytes };
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }

    /// <summary>Yieldable in a coroutine: it waits until the operation is done.</summary>
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal readonly Operation op;
        internal AsyncOperationHandle(Operation op) { this.op = op; }

        public bool IsDone => Operation.Of(op).done;
        public float PercentComplete => Operation.Of(op).Percent;
        public AsyncOperationStatus Status => Operation.Of(op).status;
        public TObject Result => Operation.Of(op).result is TObject r ? r : default;
        public DownloadStatus GetDownloadStatus() => AsyncOperationHandle.Download(op);

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public enum SceneReleaseMode { ReleaseSceneWhenSceneUnloaded, OnlyReleaseSceneOnHandleRelease }

    /// <summary>A scene that Addressables loaded.</summary>
    public struct SceneInstance
    {
        internal readonly Scene scene;
        internal SceneInstance(Scene scene) { this.scene = scene; }
    }
}
