/*
 * On Start, hands the assigned audio config to the shared AudioManager instance.
 */
using UnityEngine;
using Script.Audio;

public class AudioLoader : MonoBehaviour
{
    public AudioConfig audioConfig;

    private void Start()
    {
        AudioManager.Instance.LoadAudioConfig(audioConfig);
    }
}
