using UnityEngine;

/// <summary>
/// A block in the X-ray beam. Its material and thickness (cm) attenuate the beam, and its colour is as bright as the
/// share of the beam that reaches it.
/// </summary>
public class TestObjectXRay : MonoBehaviour
{
    public ObjectType objectType = ObjectType.Flesh;
    [Min(0f)]
    public float thickness = 1f;

    private Renderer _renderer;
    private Color _litColor;

    private void Awake()
    {
        _renderer = GetComponent<Renderer>();
        if (_renderer != null)
            _litColor = _renderer.material.color;
    }

    public void UpdateVisual(float incidentIntensity)
    {
        if (_renderer == null)
            return;

        float lit = Mathf.Clamp01(incidentIntensity);
        _renderer.material.color = new Color(_litColor.r * lit, _litColor.g * lit, _litColor.b * lit, _litColor.a);
    }
}
