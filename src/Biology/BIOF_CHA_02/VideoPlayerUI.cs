/*
 * Links a slider to VideoPlayerController: the slider spans 0 to the clip's whole-second duration,
 * and OnSliderValueChanged seeks the video to the slider's value. Start also adds pointer down and
 * up triggers that set a dragging flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Biology.BIOF_CHA_02
{
    public class VideoPlayerUI : MonoBehaviour
    {
        public Slider videoSlider;
        public VideoPlayerController videoControl;

        private bool _isDragging;
        private bool _wasPlayingBeforeDrag;

        private void Start()
        {
            // Set up slider if video is loaded
            if (!videoSlider || !videoControl || !videoControl.videoPlayer.clip) return;
            videoSlider.minValue = 0f;
            videoSlider.maxValue = videoControl.GetVideoDuration();
        
            // Add event triggers for when user interacts with slider
            EventTrigger trigger = videoSlider.gameObject.GetComponent<EventTrigger>();
            // An existing EventTrigger is reused, so entries already on it stay alongside the new
            // ones.
            if (trigger == null)
            {
                trigger = videoSlider.gameObject.AddComponent<EventTrigger>();
            }
        
            // Pointer down event (start dragging)
            EventTrigger.Entry pointerDown = new EventTrigger.Entry();
            pointerDown.eventID = EventTriggerType.PointerDown;
            pointerDown.callback.AddListener((data) => { _isDragging = true; });
            trigger.triggers.Add(pointerDown);
        
            // Pointer up event (stop dragging)
            EventTrigger.Entry pointerUp = new EventTrigger.Entry();
            pointerUp.eventID = EventTriggerType.PointerUp;
            pointerUp.callback.AddListener((data) => { _isDragging = false; });
            trigger.triggers.Add(pointerUp);
        }

        void Update()
        {
        }

        public void OnSliderValueChanged()
        {
            if (videoControl)
            {
                // The value is taken as seconds, matching maxValue set from the duration.
                videoControl.SetVideoPosition(videoSlider.value);
            }
        }
    }
}
