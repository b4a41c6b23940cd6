using UnityEngine;

/// <summary>
/// A fork that vibrates at its frequency for vibrationTime seconds after each strike, playing its sound if it has an
/// AudioSource.
/// </summary>
public class TuningFork : MonoBehaviour
{
    public float frequency = 440f;
    public float vibrationTime = 5f;

    private float _vibrationLeft;

    private void Update()
    {
        if (_vibrationLeft > 0f)
            _vibrationLeft -= Time.deltaTime;
    }

    /// <summary>
    /// A strike while vibrating starts the full time again.
    /// </summary>
    public void Strike()
    {
        _vibrationLeft = vibrationTime;
        AudioSource sound = GetComponent<AudioSource>();
        if (sound != null)
            sound.Play();
    }

    public float GetFrequency()
    {
        return frequency;
    }

    public bool IsVibrating()
    {
        return _vibrationLeft > 0f;
    }
}
