using UnityEngine;

/// <summary>
/// The field lines section: its definition text, set in the scene.
/// </summary>
public class Sec4ElectricFieldLinesController : MonoBehaviour
{
    public string definition;
}
