/*
 * Mirrors the director time onto a slider each frame, and seeks the timeline to the slider's value
 * when OnSliderValueChanged is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeLineUI : MonoBehaviour
{
    public Slider timelineSlider; 
    
    public TimeLineController timelineControl;

    void Update()
    {
        timelineSlider.value = timelineControl.GetTimelinePosition();
    }
   
    public void OnSliderValueChanged()
    {
        timelineControl.SetTimelinePosition(timelineSlider.value);
    }
}
