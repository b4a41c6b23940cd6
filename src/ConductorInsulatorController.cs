using UnityEngine;

/// <summary>
/// The charged conductor beside the insulator; the sign of its charge is set in the scene.
/// </summary>
public class ConductorInsulatorController : MonoBehaviour
{
    [SerializeField] private bool positivelyCharged;

    public bool IsPositivelyCharged()
    {
        return positivelyCharged;
    }
}
