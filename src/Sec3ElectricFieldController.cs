using UnityEngine;

/// <summary>
/// The electric field section: its definition texts, set in the scene.
/// </summary>
public class Sec3ElectricFieldController : MonoBehaviour
{
    public string definition;
    public string positiveDef;
    public string negativeDef;
}
