// Stand-in of Unity's Time, Debug, Application, Screen and SystemInfo, for running this project without Unity.
using System;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This clock advances by the simulated frame time passed to Advance, unlike Unity, where
        /// realtimeSinceStartup follows the real wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        static float frameDelta;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameDelta = dt * timeScale;
            deltaTime = frameDelta;
            time += frameDelta;
        }

        /// <summary>
        /// deltaTime becomes fixedDeltaTime here, as in Unity's FixedUpdate, but time keeps the
        /// frame's value, whereas Unity returns fixedTime from Time.time inside FixedUpdate.
        /// </summary>
        internal static void FixedStep()
        {
            fixedTime += fixedDeltaTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixed() => deltaTime = frameDelta;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Write(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Player.Write("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Player.Write("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        /// <summary>The exception's type and message, then the frames of the scripts' own code, as Unity's console shows them.</summary>
        public static void LogException(Exception exception)
        {
            var frames = (exception.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
                .Where(l => l.Length > 0 && !l.Contains(" System.") && !l.Contains(" StandIn.") && !l.Contains(" UnityEngine."));
            Player.Write(exception.GetType().Name + ": " + exception.Message + string.Concat(frames.Select(f => "\n" + f)));
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            // Unity's persistentDataPath is read-only; this stub adds a setter that also creates
            // the folder.
            get => dataPath ??= Path.Combine(Path.GetTempPath(), "standin-player");
            set { dataPath = value; Directory.CreateDirectory(value); }
        }
        /// <summary>
        /// The platform is fixed at LinuxPlayer whatever machine runs the stub, unlike Unity, which
        /// reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => Player.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static void OpenURL(string url) => Player.Write("OpenURL: " + url);
        public static void Quit() { Player.Write("Application.Quit"); Player.QuitRequested = true; }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        static int longSide = 1920, shortSide = 1080;
        static ScreenOrientation current = ScreenOrientation.LandscapeLeft;
        public static ScreenOrientation orientation
        {
            get => current;
            set { current = value; }
        }
        static bool Portrait => current == ScreenOrientation.Portrait || current == ScreenOrientation.PortraitUpsideDown;
        public static int width => Portrait ? shortSide : longSide;
        public static int height => Portrait ? longSide : shortSide;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            longSide = Math.Max(width, height);
            shortSide = Math.Min(width, height);
            // This stub also switches orientation: a width at least as large as the height gives
            // LandscapeLeft, and a smaller one gives Portrait. Unity's SetResolution leaves
            // orientation unchanged.
            current = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }
        /// <summary>The mode only affects the desktop window, which the stand-in does not have.</summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) =>
            SetResolution(width, height, fullscreenMode != FullScreenMode.Windowed);
        internal static void Reset() { longSide = 1920; shortSide = 1080; current = ScreenOrientation.LandscapeLeft; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The identifier is an 8-digit hex hash of the machine name only, unlike Unity's,
                // which is derived from the device's hardware.
                uint hash = 2166136261;
                foreach (char c in Environment.MachineName) hash = (hash ^ c) * 16777619;
                return hash.ToString("x8");
            }
        }
        public static int systemMemorySize => 24 * 1024;
    }
}
