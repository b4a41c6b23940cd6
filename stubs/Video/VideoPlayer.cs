// Stand-in of Unity's video playback (UnityEngine.Video), for running this project without Unity: a player keeps its
// content, preparation, playing state and time, and shows no frames.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    /// <summary>Video is art: a clip is a blank placeholder with a length in seconds.</summary>
    public sealed class VideoClip : Object
    {
        /// <summary>Makes a clip of the given length (a clip is imported in Unity; the host makes it here).</summary>
        public VideoClip(double length) { this.length = length; }

        public double length { get; }
    }

    /// <summary>
    /// Plays a clip or a URL. Prepare completes a frame later (raising prepareCompleted), or raises errorReceived when a
    /// file:// URL names no file. Play prepares first if needed. While playing and prepared, time advances with game
    /// time; at the end the player stops with time at the length and raises loopPointReached. A URL's video is not
    /// read, so it lasts <see cref="UrlLength"/> seconds once prepared. Changing the clip, the URL or the source
    /// unprepares the player and rewinds it. With playOnAwake on, the player plays from its Awake.
    /// </summary>
    public sealed class VideoPlayer : MonoBehaviour
    {
        /// <summary>The length given to a URL's video: 60 s.</summary>
        internal const double UrlLength = 60.0;

        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        VideoSource videoSource = VideoSource.VideoClip;
        string videoUrl = "";
        VideoClip videoClip;
        double position;
        bool preparing, prepared, playing;
        int preparedAfterFrame;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoSource source
        {
            get => videoSource;
            set { if (videoSource != value) { videoSource = value; Unload(); } }
        }

        public string url
        {
            get => videoUrl;
            set { if (videoUrl != value) { videoUrl = value; Unload(); } }
        }

        public VideoClip clip
        {
            get => videoClip;
            set { if (!ReferenceEquals(videoClip, value)) { videoClip = value; Unload(); } }
        }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => playing;

        /// <summary>Seconds into the video; a set time is kept within 0 and the length (once the length is known).</summary>
        public double time
        {
            get => position;
            set => position = length > 0 ? Math.Clamp(value, 0, length) : Math.Max(0, value);
        }

        /// <summary>The clip's length, or for a URL <see cref="UrlLength"/> once prepared (0 before).</summary>
        public double length => videoSource == VideoSource.VideoClip ? (videoClip != null ? videoClip.length : 0) : (prepared ? UrlLength : 0);

        bool HasContent => videoSource == VideoSource.VideoClip ? videoClip != null : !string.IsNullOrEmpty(videoUrl);

        public void Prepare()
        {
            if (prepared || preparing || !HasContent) return;
            preparing = true;
            preparedAfterFrame = Time.frameCount;
        }

        public void Play()
        {
            if (!HasContent) return;
            playing = true;
            Prepare();
        }

        public void Pause() => playing = false;

        void Awake()
        {
            if (playOnAwake) Play();
        }

        void Update()
        {
            if (playing && prepared)
            {
                position += Time.deltaTime;
                if (position >= length)
                {
                    position = length;
                    playing = false;
                    loopPointReached?.Invoke(this);
                }
            }
            if (preparing && Time.frameCount > preparedAfterFrame) FinishPreparing();
        }

        void FinishPreparing()
        {
            preparing = false;
            if (videoSource == VideoSource.Url && videoUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && !File.Exists(LocalPath(videoUrl)))
            {
                playing = false;
                string message = "VideoPlayer cannot play url: " + videoUrl;
                Debug.LogError(message);
                errorReceived?.Invoke(this, message);
                return;
            }
            prepared = true;
            prepareCompleted?.Invoke(this);
        }

        /// <summary>The path of a file:// URL; extra slashes stay, as the file system reads them.</summary>
        static string LocalPath(string fileUrl)
        {
            string path = Uri.UnescapeDataString(fileUrl.Substring("file:".Length));
            if (path.StartsWith("//")) path = path.Substring(2);
            if (path.Length >= 3 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            return path;
        }

        void Unload()
        {
            preparing = prepared = playing = false;
            position = 0;
        }
    }
}
