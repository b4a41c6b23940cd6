using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class PlayableDirectorController : MonoBehaviour
{
    public GameObject playIndicator;
    // Reference to the PlayableDirector component
    public PlayableDirector playableDirector;
    public float delay = 2f;
    void Start()
    {
        // Ensure the playableDirector is assigned in the Inspector
        if (playIndicator != null && playableDirector != null)
        {
            playIndicator.SetActive(false);
            // Register the OnStopped event to know when playback ends
            playableDirector.stopped += OnPlayableStopped;
        }
        else
        {
            // With either reference missing the stop handler is never added, so playIndicator is
            // never hidden again.
            Debug.LogError("Please assign the PlayableDirector and playIndicator in the Inspector.");
        }
    }

    // Function to start playback
    public void TriggerPlayback()
    {
        // Start playback
        StartCoroutine(PlayAfterDelay());
        
    }
    
    private IEnumerator PlayAfterDelay()
    {
        // Each call begins its own coroutine, so repeated calls each play once delay has passed.
        yield return new WaitForSeconds(delay);
        if (playableDirector != null)
        {
            // Only playableDirector is checked here, so a missing playIndicator throws.
            playIndicator.SetActive(true);
            playableDirector.Play();
        }
    }

    // Event triggered when the playable is stopped
    private void OnPlayableStopped(PlayableDirector director)
    {
        // Only this director's stop hides the indicator.
        if (director == playableDirector && playIndicator != null)
        {
            playIndicator.SetActive(false);
        }
    }
}
