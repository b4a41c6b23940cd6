using UnityEngine;

/// <summary>
/// Thermodynamic systems: the definitions of a system and of open, closed and isolated ones (Inspector texts), which the
/// section shows on its definition label.
/// </summary>
public class SystemController : MonoBehaviour
{
    public string systemDefinition;
    public string openSystemDefinition;
    public string closedSystemDefinition;
    public string isolatedSystemDefinition;
}
