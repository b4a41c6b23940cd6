using UnityEngine;

/// <summary>
/// The electric potential section: its definition texts and its equipotential surfaces.
/// </summary>
public class Sec5ElectricPotentialController : MonoBehaviour
{
    public string definition;
    public string equiPotentialSurfaceDef;

    [SerializeField] private EquipotentialSurface equipotentialSurface;

    public EquipotentialSurface EquipotentialSurface => equipotentialSurface;
}
