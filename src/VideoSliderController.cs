/*
 * Reads a clip length from a "mm:ss" timer label every frame and uses it to move a video slider
 * and timeline five seconds forward or back, as a clamped 0–1 fraction.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.VideoHelper;

public class VideoSliderController : MonoBehaviour
{
    [SerializeField] private Slider controlSlider;
    [SerializeField] private Timeline Timeline;
    [SerializeField] private Text timerText;

    public float totalDuration;
    
    private void LateUpdate()
    {
        // Re-parsed each frame, so step size follows the label's current text.
        totalDuration = ParseTime(timerText.text);
    }

    private float ParseTime(string timeString)
    {
        // Expects a "mm:ss" string (e.g., "00:16")
        string[] splitTime = timeString.Split(':');
        int minutes = int.Parse(splitTime[0]);
        int seconds = int.Parse(splitTime[1]);
        // For example, "01:30" gives 90.
        return minutes * 60 + seconds;
    }
    
    public void AddFiveSeconds()
    {
        if (totalDuration <= 0) return;

        // With 90 seconds, 5/90 ≈ 0.056 of the slider range.
        float timeAdding = 5f / totalDuration;
        float newPosition = Mathf.Clamp01(controlSlider.value + timeAdding);
        controlSlider.value = newPosition;
        Timeline.Position = newPosition;
        // Listeners get the same clamped position that was just set.
        Timeline.OnSeeked.Invoke(newPosition);
    }

    public void SubtractFiveSeconds()
    {
        if (totalDuration <= 0) return;

        float timeSubtracting = 5f / totalDuration;
        float newPosition = Mathf.Clamp01(controlSlider.value - timeSubtracting);
        controlSlider.value = newPosition;
        Timeline.Position = newPosition;
        Timeline.OnSeeked.Invoke(newPosition);
    }
}
