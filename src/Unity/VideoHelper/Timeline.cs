using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

namespace Unity.VideoHelper
{
    /// <summary>
    /// A video's timeline: the normalised playback position, and OnSeeked, which moves the video to the position it is
    /// given.
    /// </summary>
    public class Timeline : MonoBehaviour
    {
        [SerializeField] private VideoPlayer videoPlayer;

        public UnityEvent<float> OnSeeked = new UnityEvent<float>();

        public float Position { get; set; }

        private void Awake()
        {
            OnSeeked.AddListener(Seek);
        }

        private void Seek(float position)
        {
            if (videoPlayer)
                videoPlayer.time = position * videoPlayer.length;
        }
    }
}
