// Stand-in of the YouTube player asset's player (LightShaft.Scripts.YoutubePlayer), for running this project without
// it: it keeps its video address and whether it was paused, and streams and shows nothing.
using UnityEngine;

namespace LightShaft.Scripts
{
    public class YoutubePlayer : MonoBehaviour
    {
        /// <summary>The address of the YouTube video to play.</summary>
        public string youtubeUrl;

        internal bool paused;

        public void Pause() => paused = true;
    }
}
