using Script.Helper;
using UnityEngine;

/// <summary>
/// The kinetic theory of gases: molecules fly in a cubic box and bounce off its walls, and the pressure of the gas is the
/// momentum they give the walls a second for each unit of their area. The theory gives it as p = Nmc̄²/(3V), c̄² being their
/// mean square speed; the section measures the first from the hits and keeps the second beside it. Pause freezes the
/// molecules and the count.
/// </summary>
public class KineticTheoryOfGases : MonoBehaviour
{
    public string theory;

    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 40;
    [SerializeField] private float side = 4f;
    [SerializeField] private float rmsSpeed = 2f;
    [SerializeField] private float moleculeMass = 1f;

    private MoleculeBox gas;
    private bool paused;
    private float measuredPressure, kineticPressure;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    private void Start()
    {
        gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, Vector3.one * side, rmsSpeed, 7);
        kineticPressure = moleculeCount * moleculeMass * gas.MeanSquareSpeed / (3f * gas.Volume);
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (paused) return;
        gas.Step(Time.deltaTime);
        measuredPressure = gas.Pressure(moleculeMass);
    }
}
