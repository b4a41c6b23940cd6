/*
 * Play/pause control for a PlayableDirector. The toggle button's sprite shows pause while playing
 * and play otherwise, a text field shows the current time each frame, and seeking is exposed for
 * TimeLineUI. Reaching the end pauses on the last frame instead of letting the director finish,
 * and the next play restarts from zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class TimeLineController : MonoBehaviour
{
    public PlayableDirector playableDirector; 
    public Button toggleButton; 
    public Sprite playSprite;
    public Sprite pauseSprite; 
    public TextMeshProUGUI timeDisplay; 

    private Image _buttonImage; 

    void Start()
    {
        if (playableDirector)
        {
            playableDirector.stopped += OnTimelineStopped;
        }

        if (toggleButton)
        {
            _buttonImage = toggleButton.GetComponent<Image>();
        }
    }

    void Update()
    {
        UpdateTimeDisplay();
        
        // Pausing at time ≥ duration holds the final frame and leaves time at the end, which
        // TogglePlayPause uses to detect a restart.
        if (playableDirector.state != PlayState.Playing || !(playableDirector.time >= playableDirector.duration)) return;
        playableDirector.Pause();
        UpdateButtonImage(false);
    }

    public void TogglePlayPause()
    {
        if (!playableDirector)
            return;

        if (playableDirector.state == PlayState.Playing)
        {
            playableDirector.Pause();
            UpdateButtonImage(false);
        }
        else
        {
            if (playableDirector.time >= playableDirector.duration)
            {
                // Evaluate applies the frame at time zero at once, before Play resumes.
                playableDirector.time = 0;
                playableDirector.Evaluate();
            }
            playableDirector.Play();
            UpdateButtonImage(true);
        }
    }

  
    public void SetTimelinePosition(float time)
    {
        if (!playableDirector)
            return;

        playableDirector.time = time;
        playableDirector.Evaluate();
    }

  
    public float GetTimelinePosition()
    {
        return playableDirector ? (float)playableDirector.time : 0;
    }

    void UpdateButtonImage(bool isPlaying)
    {
        if (!_buttonImage)
            return;

        _buttonImage.sprite = isPlaying ? pauseSprite : playSprite;
    }

    void UpdateTimeDisplay()
    {
        if (timeDisplay && playableDirector)
        {
            // Two decimals: a time of 3.14159 shows as 3.14.
            timeDisplay.text = $"{playableDirector.time:F2}"; 
        }
    }

    void OnTimelineStopped(PlayableDirector director)
    {
        UpdateButtonImage(false);
    }
}
