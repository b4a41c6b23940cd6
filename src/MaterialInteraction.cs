using UnityEngine;

/// <summary>
/// A material the simulated X-rays pass through. Its kind and thickness (cm) give its attenuation; with X-ray vision on,
/// it is as opaque as the share of the beam it absorbs, 1 - exp(-mu * thickness).
/// </summary>
public class MaterialInteraction : MonoBehaviour
{
    public ObjectType materialType = ObjectType.Flesh;
    [Min(0f)]
    public float thickness = 1f;

    private Color _normalColor;
    private bool _xRayVision;

    public float GetAttenuationCoefficient()
    {
        return AttenuationCalculator.GetAttenuationCoefficient(materialType);
    }

    public void EnableXRayVision()
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend == null || _xRayVision)
            return;

        _normalColor = rend.material.color;
        Color seen = _normalColor;
        seen.a = 1f - Mathf.Exp(-GetAttenuationCoefficient() * thickness);
        rend.material.color = seen;
        _xRayVision = true;
    }

    public void DisableXRayVision()
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend == null || !_xRayVision)
            return;

        rend.material.color = _normalColor;
        _xRayVision = false;
    }
}
