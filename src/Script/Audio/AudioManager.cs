using UnityEngine;

namespace Script.Audio
{
    /// <summary>
    /// Plays the background music and the sound effects of the loaded AudioConfig, and keeps the volume and the mute
    /// states. It lives in the first scene and survives scene loads.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        [SerializeField] private AudioSource bgmSource;
        [SerializeField] private AudioSource ambientSource;
        [SerializeField] private AudioSource sfxSource;

        private AudioConfig _config;

        public static AudioManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Keeps the config's clips for PlaySfx and AmbientBGMSet and loops its background music.
        /// </summary>
        public void LoadAudioConfig(AudioConfig config)
        {
            _config = config;
            bgmSource.clip = config ? config.bgm : null;
            bgmSource.loop = true;
            bgmSource.Play();
        }

        public void PlaySfx(SoundType type)
        {
            AudioClip clip = _config ? _config.GetClip(type) : null;
            if (clip)
                sfxSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Loops the ambient sound of that type while play is true, and stops it otherwise.
        /// </summary>
        public void AmbientBGMSet(SoundType type, bool play)
        {
            AudioClip clip = _config ? _config.GetClip(type) : null;
            if (!play || !clip)
            {
                ambientSource.Stop();
                return;
            }

            if (ambientSource.isPlaying && ambientSource.clip == clip)
                return;

            ambientSource.clip = clip;
            ambientSource.loop = true;
            ambientSource.Play();
        }

        public void SetMasterVolume(float volume)
        {
            bgmSource.volume = ambientSource.volume = sfxSource.volume = volume;
        }

        public void MuteUnmuteSfx()
        {
            sfxSource.mute = !sfxSource.mute;
        }

        public void MuteUnmuteBGM()
        {
            bgmSource.mute = ambientSource.mute = !bgmSource.mute;
        }

        /// <summary>
        /// Sets the mute states: a muted master silences everything, otherwise the effects play and the music
        /// follows bgmMuted.
        /// </summary>
        public void MuteUnmuteMaster(bool masterMuted, bool bgmMuted)
        {
            sfxSource.mute = masterMuted;
            bgmSource.mute = ambientSource.mute = masterMuted || bgmMuted;
        }
    }
}
