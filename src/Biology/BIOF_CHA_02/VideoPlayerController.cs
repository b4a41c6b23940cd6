/*
 * Drives a VideoPlayer from a play/pause button and two time labels. Start turns off autoplay,
 * subscribes to the player's prepared, error and end events, and prepares an assigned clip. Once
 * prepared, Update rewrites elapsed and total time every frame until an error clears the prepared
 * flag. TogglePlayPause swaps the button sprite with the play state and rewinds a finished clip,
 * and OnDestroy removes the subscriptions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace Biology.BIOF_CHA_02
{
    public class VideoPlayerController : MonoBehaviour
    {
        public VideoPlayer videoPlayer;
        public Button toggleButton;
        public Sprite playSprite;
        public Sprite pauseSprite;
        
        public TextMeshProUGUI timeDisplay;
        public TextMeshProUGUI totalTimeDisplay;

        private Image _buttonImage;
        /// <summary>
        /// Set by prepareCompleted and cleared by errorReceived; the time labels and the rewind
        /// check depend on it.
        /// </summary>
        private bool isVideoPrepared = false;

        private void Start()
        {
            // Get the button image component
            if (toggleButton)
            {
                _buttonImage = toggleButton.GetComponent<Image>();
            }

            // Without a player none of the events are hooked, so the time display never starts.
            if (!videoPlayer) return;
            // Configure VideoPlayer
            videoPlayer.playOnAwake = false;
            videoPlayer.loopPointReached += OnVideoFinished;
            videoPlayer.prepareCompleted += OnVideoPrepared;
            videoPlayer.errorReceived += OnVideoError;

            // Set up video if clip is assigned
            if (videoPlayer.clip != null)
            {
                // Preparing early lets the total time appear before the first play.
                videoPlayer.Prepare();
            }
        }

        void Update()
        {
            // Update time display every frame
            if (isVideoPrepared)
            {
                UpdateTimeDisplay();
            }
        }

        private void OnVideoPrepared(VideoPlayer vp)
        {
            isVideoPrepared = true;
            UpdateTimeDisplay();
        }
    
        private void OnVideoError(VideoPlayer vp, string message)
        {
            isVideoPrepared = false;
        }

        public void TogglePlayPause()
        {
            if (!videoPlayer) return;

            if (videoPlayer.isPlaying)
            {
                videoPlayer.Pause();
                UpdateButtonImage(false);
            }
            else
            {
                // If video finished, restart from beginning
                if (isVideoPrepared && Mathf.Approximately((float)videoPlayer.time, (float)videoPlayer.length))
                {
                    // time must equal length within Mathf.Approximately's small tolerance, so a
                    // clip paused just short of its end plays on instead of rewinding.
                    videoPlayer.time = 0;
                }
            
                if (isVideoPrepared)
                {
                    videoPlayer.Play();
                    UpdateButtonImage(true);
                }
                else if (videoPlayer.clip != null)
                {
                    // If not prepared, Play prepares first then plays
                    videoPlayer.Play();
                    UpdateButtonImage(true);
                }
            }
        }

        public void SetVideoPosition(float time)
        {
            if (!videoPlayer) return;
            videoPlayer.time = time;
        }
    
        public float GetVideoPosition()
        {
            if (!videoPlayer) return 0f;
            return (float)videoPlayer.time;
        }

        public float GetVideoDuration()
        {
            if (!videoPlayer || !videoPlayer.clip) return 0f;
            // Length is cut to whole seconds, e.g. 125.8 becomes 125, while UpdateTimeDisplay
            // shows the player's unrounded length.
            return (int)videoPlayer.clip.length;
        }

        private void UpdateButtonImage(bool isPlaying)
        {
            if (_buttonImage)
            {
                _buttonImage.sprite = isPlaying ? pauseSprite : playSprite;
            }
        }

        private void UpdateTimeDisplay()
        {
            if (!timeDisplay || !videoPlayer || !isVideoPrepared) return;

            // Format time as mm:ss
            string currentTime = FormatTime((float)videoPlayer.time);
            string totalTime = FormatTime((float)videoPlayer.length);
        
            // The separator sits in the elapsed label, so the pair reads e.g. 01:05/ and 02:05.
            timeDisplay.text = currentTime + "/";
            totalTimeDisplay.text = $"{totalTime}";
        }
    
        private string FormatTime(float timeInSeconds)
        {
            // Example: 125.8 seconds gives 2 minutes and 5 seconds, shown as 02:05; minutes pad to
            // two digits but may grow past them.
            int minutes = Mathf.FloorToInt(timeInSeconds / 60);
            int seconds = Mathf.FloorToInt(timeInSeconds % 60);
            return $"{minutes:00}:{seconds:00}";
        }
    
        private void OnVideoFinished(VideoPlayer vp)
        {
            // Only the sprite resets; the time stays at the end, which lets the next toggle
            // rewind.
            UpdateButtonImage(false);
        }

        void OnDestroy()
        {
            if (videoPlayer)
            {
                // Removes the same three handlers Start added.
                videoPlayer.prepareCompleted -= OnVideoPrepared;
                videoPlayer.errorReceived -= OnVideoError;
                videoPlayer.loopPointReached -= OnVideoFinished;
            }
        }
    }
}
