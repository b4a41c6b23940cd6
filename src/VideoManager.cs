/*
 * Controls a YouTube panel. SetVideoUrl checks a URL, reports through an event whether a video
 * exists, and passes a usable URL to the player. ToggleVideo flips the panel on or off, pauses the
 * player when the panel is hidden, and raises a second event so listeners can refresh. The player
 * is also paused when the app is paused or this component is disabled.
 */
using System;
using LightShaft.Scripts; // YoutubePlayer class
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VideoManager : MonoBehaviour
{
    public YoutubePlayer youtubePlayer;
    public GameObject youtubePanel;

    private bool _isCurrentChapterVideoAvailable = false;
    public event Action<bool> OnVideoAvailablilityCheck;

    public event Action OnyoutubePlayerActiveDeactive;

    [SerializeField] private Button closeButton;

    private bool _isActive = false;
    void Start()
    {
        // The close button goes through ToggleVideo, so the panel state, the pause and the event
        // stay in step with other toggles.
        closeButton.onClick.AddListener(() =>
        {
            ToggleVideo();
        });
    }

    // Called externally to assign a video
    public void SetVideoUrl(string videoUrl, int sectionIndex)
    {
        // A URL that is null, empty, or the word "null" in any case after trimming counts as no
        // video. Only its section index is logged.
        if (string.IsNullOrEmpty(videoUrl) || videoUrl.Trim().ToLower() == "null")
        {
            Debug.Log(sectionIndex + ": Coming Soon");
            // The assignment inside Invoke stores the flag and passes the same value to listeners.
            OnVideoAvailablilityCheck?.Invoke(_isCurrentChapterVideoAvailable = false);
            return;
        }
        else
        {
            OnVideoAvailablilityCheck?.Invoke(_isCurrentChapterVideoAvailable = true);
        }

        // This uses Unity's object truth test, so a destroyed player also counts as missing.
        // Availability has already been reported as true by this point.
        if (youtubePlayer)
        {
            youtubePlayer.youtubeUrl = videoUrl;
        }
        else
        {
            Debug.LogWarning("YoutubePlayer reference missing!");
        }
    }

    public void ToggleVideo()
    {
        // The panel state is tracked here, not read back from the panel, so outside calls to
        // SetActive on it are not seen.
        _isActive = !_isActive;   // invert the bool
        youtubePanel.SetActive(_isActive);

        if (!_isActive && youtubePlayer != null)
        {
            youtubePlayer.Pause();
        }

        // The event carries no state; listeners read VideoActiveStatus to learn the new state.
        OnyoutubePlayerActiveDeactive?.Invoke();
    }

    // Pause the video when the app is paused
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (youtubePlayer != null)
                youtubePlayer.Pause();
        }
    }

    // Pause the video when this component is disabled
    void OnDisable()
    {
        if (youtubePlayer != null)
            youtubePlayer.Pause();
    }

    public bool VideoActiveStatus()
    {
        return _isActive;
    }

}
