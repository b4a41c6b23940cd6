using UnityEngine;

/// <summary>
/// The conductors, insulators and dielectrics section: its definition texts and its two set-ups.
/// </summary>
public class Sec12ConductorInsulatorandDielectricController : MonoBehaviour
{
    public string conductorNInsulatorDefinition;
    public string dielctricDefinition;

    [SerializeField] private ConductorInsulatorController conductorInsulatorController;
    [SerializeField] private DielectricController dielectricController;

    public ConductorInsulatorController ConductorInsulatorController => conductorInsulatorController;
    public DielectricController DielectricController => dielectricController;
}
