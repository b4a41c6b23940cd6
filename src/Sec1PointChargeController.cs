using UnityEngine;

/// <summary>
/// The point-charge section: its definition texts, set in the scene and shown by the chapter manager's sub-buttons.
/// </summary>
public class Sec1PointChargeController : MonoBehaviour
{
    public string definition;
    public string pointChargeDefinition;
    public string positiveDef;
    public string negativeDef;
}
