/*
 * Connects a video button to a VideoManager. The button is shown only when the manager reports an
 * available video. Clicking it toggles the player, and the button's image turns to the active
 * colour while the player panel is open. The button starts with the inactive colour.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VideoUIReferences : MonoBehaviour
{
    [Header("External Components")]
    public VideoManager VideoManager;

    [Header("UI Elements")]
    public Button videoBtn;
    public Image videoBtnImage;

    [Header("Colors")]
    public Color activeColor = Color.green;
    public Color inactiveColor = Color.white;
    void Start()
    {
        // Subscribing in Start means availability checks raised before this runs are missed, and
        // the handlers are never removed.
        VideoManager.OnVideoAvailablilityCheck += VideoManager_OnVideoAvailablilityCheck;
        VideoManager.OnyoutubePlayerActiveDeactive += VideoManager_OnyoutubePlayerActiveDeactive;

        videoBtn.onClick.AddListener(() =>
        {
            VideoManager.ToggleVideo();

            // ToggleVideo has already raised the event handled below, so this sets the same colour
            // again from the new state.
            if (VideoManager.VideoActiveStatus())
                SetButtonColor(activeColor);
            else
                SetButtonColor(inactiveColor);
        });

        SetButtonColor(inactiveColor);
    }

    private void VideoManager_OnyoutubePlayerActiveDeactive()
    {
        if (VideoManager.VideoActiveStatus())
            SetButtonColor(activeColor);
        else
            SetButtonColor(inactiveColor);
    }

    /// <summary>
    /// isVideoAvailable is true only when a usable URL was assigned.
    /// </summary>
    private void VideoManager_OnVideoAvailablilityCheck(bool isVideoAvailable)
    {
        // Hiding the whole button object also stops it from receiving clicks until a URL is
        // accepted.
        videoBtn.gameObject.SetActive(isVideoAvailable);
    }

    // Small utility: change color helper
    private void SetButtonColor(Color color)
    {
        if (videoBtnImage != null)
            videoBtnImage.color = color;
    }
}
