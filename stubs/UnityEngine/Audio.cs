// Stand-in of Unity's audio (AudioClip, AudioSource), for running this project without Unity: a source keeps its clip,
// volume, mute and playing state and plays no sound.
namespace UnityEngine
{
    /// <summary>Sound is a blank placeholder.</summary>
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        float level = 1f;
        public AudioClip clip { get; set; }
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        /// <summary>Plays the clip over whatever the source plays, leaving its clip and state as they are.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}
