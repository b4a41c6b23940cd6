using System.Linq;
using Script.Helper;
using UnityEngine;

/// <summary>
/// The mean velocities of a gas's molecules: molecules with the Maxwell–Boltzmann spread of speeds for the gas's temperature
/// fly in a box (at speedScale units a m/s). From their speeds come the mean speed Σc/N, the mean square speed Σc²/N and
/// the root mean square speed √(Σc²/N) = √(3RT/M); the most probable speed is √(2RT/M), √(2/3) of the last. Pause freezes
/// the molecules.
/// </summary>
public class MeanVelocity : MonoBehaviour
{
    public string meanVelocityDifinition;
    public string meanSquareVelocityDefinition;
    public string rootMeanSquareVelocityDefinition;
    public string mostProbableVelocity;

    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 100;
    [SerializeField] private float side = 4f;
    [SerializeField] private float temperature = 300f;
    [SerializeField] private float molarMass = 0.028f;
    [SerializeField] private float speedScale = 0.005f;

    private MoleculeBox gas;
    private bool paused;
    private float meanSpeed, meanSquareSpeed, rootMeanSquareSpeed, mostProbableSpeed;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    private void Start()
    {
        gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, Vector3.one * side, Gas.RmsSpeed(temperature, molarMass) * speedScale, 8);
        // Bouncing off the walls keeps each speed, so the spread's averages hold as long as the gas keeps its temperature.
        meanSpeed = gas.Velocities.Average(v => v.magnitude) / speedScale;
        meanSquareSpeed = gas.MeanSquareSpeed / (speedScale * speedScale);
        rootMeanSquareSpeed = Mathf.Sqrt(meanSquareSpeed);
        mostProbableSpeed = Mathf.Sqrt(2f / 3f) * rootMeanSquareSpeed;
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (!paused) gas.Step(Time.deltaTime);
    }
}
