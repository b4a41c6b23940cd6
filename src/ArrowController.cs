using UnityEngine;

/// <summary>
/// A field arrow between the capacitor plates, its shaft and its head each drawn with their own material.
/// </summary>
public class ArrowController : MonoBehaviour
{
    [SerializeField] private Renderer shaft;
    [SerializeField] private Renderer head;

    public void SetMaterials(Material shaftMaterial, Material headMaterial)
    {
        shaft.material = shaftMaterial;
        head.material = headMaterial;
    }
}
