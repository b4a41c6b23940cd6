// The stand-in's player loop: it does what Unity's player does each frame, for running this project without Unity.
// StandIn.Player and StandIn.User are the only stand-in API that Unity does not have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Player
    {
        /// <summary>The scene table: scene name -> code that creates that scene's objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Everything the scripts logged, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Raised for every text a script sets on a text component (the component's GameObject, the text).</summary>
        public static event Action<GameObject, string> TextChanged;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Whether the machine is online, as Application.internetReachability reports it.</summary>
        public static bool Online { get; set; } = true;

        internal static event Action FrameStarting, Updating;
        static readonly MainThreadContext context = new MainThreadContext();

        /// <summary>Clears the world, the time and the preferences' cache; the next PlayerPrefs use reads the given folder.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            World.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            UnityEngine.Networking.UnityWebRequest.Clear();
            context.Clear();
            SceneManager.Clear();
            Time.Reset();
            UnityEngine.Physics.Clear();
            Log.Clear();
            QuitRequested = false;
            Online = true;
            Screen.Reset();
            if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Builds objects as a scene loads: nothing wakes until the builder is done, then all wake.</summary>
        public static void Build(Action builder)
        {
            var made = new List<GameObject>();
            var outer = World.building;
            World.building = made;
            try { builder(); }
            finally { World.building = outer; }
            if (outer != null) outer.AddRange(made); else World.WakeBuilt(made);
        }

        /// <summary>Loads a scene of the table at once, as the first scene of a run loads.</summary>
        public static void LoadScene(string name)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            SceneManager.LoadScene(name);
            SceneManager.Flush();
        }

        /// <summary>Runs one frame of the given length (scaled by Time.timeScale).</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            UnityEngine.Networking.UnityWebRequest.Settle();
            Time.Advance(deltaTime);
            World.RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.FixedStep();
                World.Broadcast("FixedUpdate");
                UnityEngine.Physics.FixedStep(Time.fixedDeltaTime);
                Coroutines.Run(fixedPhase: true);
            }
            Time.EndFixed();
            FrameStarting?.Invoke();
            UnityEngine.Physics.SendMouseEvents();
            World.Broadcast("Update");
            Updating?.Invoke();
            context.Run();
            Coroutines.Run(fixedPhase: false);
            Invokes.Run();
            World.Broadcast("LateUpdate");
            Coroutines.RunEndOfFrame();
            World.DestroyDue();
            SceneManager.Flush();
        }

        /// <summary>Runs frames of the given length for the given span of game time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / deltaTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Text(Component c, string text) => TextChanged?.Invoke(c.gameObject, text);
    }

    /// <summary>The main thread's SynchronizationContext: async continuations run inside the player loop.</summary>
    internal sealed class MainThreadContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
        /// <summary>
        /// Send always runs the callback at once on the calling thread. Unity's main-thread context
        /// does that only when called from the main thread; from any other thread it queues the
        /// callback and blocks until the player loop has run it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
        internal void Clear() { lock (queue) queue.Clear(); }
        internal void Run()
        {
            int n;
            lock (queue) n = queue.Count;
            for (int i = 0; i < n; i++)
            {
                (SendOrPostCallback d, object s) item;
                lock (queue) item = queue.Dequeue();
                try { item.d(item.s); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    internal static class Coroutines
    {
        static readonly object nextFrame = new object();
        static readonly List<Coroutine> waiting = new List<Coroutine>();

        internal static void Clear() => waiting.Clear();

        internal static void Resume(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case Coroutine other when other.done: continue;
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; break;
                    case Coroutine _: case AsyncOperation _: case WaitForEndOfFrame _: case WaitForFixedUpdate _: break;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: y = nextFrame; break;
                }
                c.waitingFor = y;
                c.yieldedFrame = Time.frameCount;
                if (!waiting.Contains(c)) waiting.Add(c);
                return;
            }
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool fixedPhase)
        {
            switch (c.waitingFor)
            {
                case WaitForFixedUpdate _: return fixedPhase;
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return !fixedPhase && Time.time >= c.resumeAt;
                case Coroutine other: return !fixedPhase && other.done;
                case AsyncOperation op: return !fixedPhase && op.isDone;
                default: return !fixedPhase && Time.frameCount > c.yieldedFrame;
            }
        }

        internal static void Run(bool fixedPhase)
        {
            foreach (var c in waiting.ToList())
            {
                if (c.done || c.owner.destroyed) { waiting.Remove(c); continue; }
                if (!Ready(c, fixedPhase)) continue;
                waiting.Remove(c);
                Resume(c);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (var c in waiting.ToList())
                if (!c.done && c.waitingFor is WaitForEndOfFrame) { waiting.Remove(c); Resume(c); }
        }
    }

    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour owner; public string method; public float at, repeat; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear() => entries.Clear();
        internal static void Add(MonoBehaviour owner, string method, float time, float repeat) =>
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        internal static void Cancel(MonoBehaviour owner, string method) =>
            entries.RemoveAll(e => e.owner == owner && (method == null || e.method == method));

        internal static void Run()
        {
            foreach (var e in entries.ToList())
            {
                if (e.owner == null) { entries.Remove(e); continue; }
                if (Time.time < e.at || !entries.Contains(e)) continue;
                if (e.repeat > 0f) e.at += e.repeat; else entries.Remove(e);
                World.Call(e.owner, e.method, null);
            }
        }
    }
}
