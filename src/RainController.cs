using UnityEngine;

/// <summary>
/// The rain of the umbrella lesson: its drops fall faster with the rain's intensity and slant with the wind. With
/// autoUpdate on, every change shows at once; with it off, changes are kept and show when the simulation starts.
/// </summary>
public class RainController : MonoBehaviour
{
    [SerializeField] private ParticleSystem rain;
    [Tooltip("Fall speed of the drops at full intensity.")]
    [SerializeField] private float maxFallSpeed = 10f;
    public bool autoUpdate;

    private float intensity;
    private float wind;

    /// <summary>
    /// The rain's intensity, 0..1.
    /// </summary>
    public void OnRainChanged(float value)
    {
        intensity = value;
        if (autoUpdate) Apply();
    }

    /// <summary>
    /// The wind, as a fraction of the full fall speed: positive blows toward +x.
    /// </summary>
    public void OnWindChanged(float value)
    {
        wind = value;
        if (autoUpdate) Apply();
    }

    /// <summary>
    /// No drop falls before the simulation starts, unless the rain updates live from the start.
    /// </summary>
    private void Start()
    {
        if (autoUpdate) Apply();
        else rain.Stop();
    }

    public void StartSimulation()
    {
        autoUpdate = true;
        Apply();
    }

    /// <summary>
    /// Drops fall at intensity x maxFallSpeed, turned from straight down toward the wind by atan(wind / intensity); no
    /// rain stops them.
    /// </summary>
    private void Apply()
    {
        var main = rain.main;
        main.startSpeed = intensity * maxFallSpeed;
        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(wind, intensity) * Mathf.Rad2Deg);
        if (intensity > 0f) rain.Play();
        else rain.Stop();
    }
}
