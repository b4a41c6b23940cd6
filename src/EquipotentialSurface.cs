using UnityEngine;

/// <summary>
/// The equipotential surfaces around a charge; one at a time is highlighted, so moving along it shows that no work
/// is done.
/// </summary>
public class EquipotentialSurface : MonoBehaviour
{
    [SerializeField] private Renderer[] surfaces;
    [SerializeField] private Color normalColor = Color.white;
    [SerializeField] private Color selectedColor = Color.yellow;

    private int selectedIndex = -1;

    /// <summary>
    /// Highlights the next surface, back to the first after the last, and shows the others in the normal colour.
    /// </summary>
    public void SelectSurfaces()
    {
        if (surfaces.Length == 0) return;
        selectedIndex = (selectedIndex + 1) % surfaces.Length;
        for (int i = 0; i < surfaces.Length; i++)
        {
            surfaces[i].material.color = i == selectedIndex ? selectedColor : normalColor;
        }
    }
}
