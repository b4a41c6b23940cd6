using UnityEngine;
using UnityEngine.UI;

namespace BIO_CHA_2
{
    /// <summary>
    /// Drives one Animator from a UI slider and a play/pause button, keeping the slider in step
    /// with layer 0 while playing.
    /// </summary>
    public class AnimationSliderControl : MonoBehaviour
    {
        public Animator animator;
        public Slider slider;
        public Button toggleButton;
        public GameObject pauseImage; // Assign the Pause image
        public GameObject playImage;  // Assign the Play image

        private bool isPaused;
        private float lastSpeed = 1f; // Default speed

        void Start()
        {
            if (toggleButton != null)
            {
                toggleButton.onClick.AddListener(TogglePauseResume);
            }

            if (slider != null)
            {
                slider.onValueChanged.AddListener(SetAnimationProgress);
            }

            UpdateButtonVisual();
        }
        void Update()
        {
            if (!isPaused)
            {
                // Update slider value based on animation progress (normalized time)
                float normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1; // Looping time

                // Set without notify, so following the animation does not seek it back through
                // SetAnimationProgress every unpaused frame.
                slider.SetValueWithoutNotify(normalizedTime);
            }
        }

        public void SetAnimationProgress(float value)
        {
            // Force animation to the exact normalized position in current state
            animator.Play(
                animator.GetCurrentAnimatorStateInfo(0).fullPathHash, // Current state
                -1,                                                  // Default layer
                value                                                // Normalized time (0-1)
            );

        }

        public void TogglePauseResume()
        {
            isPaused = !isPaused;

            if (isPaused)
            {
                // Stored so resuming restores any custom speed instead of forcing 1.
                lastSpeed = animator.speed; // Save current speed
                animator.speed = 0;
            }
            else
            {
                animator.speed = lastSpeed; // Resume playback
            }

            UpdateButtonVisual();
        }

        private void UpdateButtonVisual()
        {
            if (pauseImage != null) pauseImage.SetActive(!isPaused);
            if (playImage != null) playImage.SetActive(isPaused);
        }

        /// <summary>
        /// Leaves the component unpaused at frame zero and speed 1, so re-enabling always starts
        /// playback fresh.
        /// </summary>
        void OnDisable()
        {
            // Reset animation to first frame
            animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, 0f);
            animator.speed = 1; // Force normal playback speed

            // Reset slider (if using UI)
            if (slider != null) slider.value = 0;

            isPaused = false;
            UpdateButtonVisual();
        }


    }
}
