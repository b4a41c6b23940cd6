using UnityEngine;

/// <summary>
/// The screen at the end of the beam: it glows as brightly as the intensity that reaches it (black at 0, white at 1).
/// </summary>
public class FluorescentScreen : MonoBehaviour
{
    /// <summary>
    /// The blocks between the tube and the screen in beam order, as XRayController found them.
    /// </summary>
    public TestObjectXRay[] objectsInPath;

    private Renderer _renderer;

    private void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    public void UpdateBrightness(float intensity)
    {
        if (_renderer == null)
            return;

        float brightness = Mathf.Clamp01(intensity);
        _renderer.material.color = new Color(brightness, brightness, brightness, 1f);
    }
}
