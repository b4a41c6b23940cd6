using Script.Helper;
using UnityEngine;

/// <summary>
/// Standard temperature and pressure: an amount of gas in a cubic box, at the temperature and pressure it starts with. Its
/// volume is nRT/p, the box's side in proportion to the volume's cube root, and its molecules fly at the root mean square
/// speed √(3RT/M) (drawn at speedScale units a m/s). SetStp brings the gas to 273.15 K and 101325 Pa: a mole then takes the
/// molar volume, 22.4 litres, and its molecules slow to the new speed. Reset puts back the starting state; pause freezes
/// the molecules.
/// </summary>
public class StpController : MonoBehaviour
{
    public string stpDefinition;

    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 30;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float molarMass = 0.029f;
    [SerializeField] private float startTemperature = 373.15f;
    [SerializeField] private float startPressure = 202650f;
    [SerializeField] private float sidePerCubeRootVolume = 14f;
    [SerializeField] private float speedScale = 0.005f;

    private MoleculeBox gas;
    private bool paused;
    private float temperature, pressure, volume;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    public void ResetSimulation()
    {
        gas.Restart();
        SetState(startTemperature, startPressure);
    }

    public void SetStp()
    {
        gas.ScaleSpeeds(Mathf.Sqrt(Gas.StandardTemperature / temperature));
        SetState(Gas.StandardTemperature, Gas.StandardPressure);
    }

    private void Start()
    {
        float rms = Gas.RmsSpeed(startTemperature, molarMass) * speedScale;
        gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, Box(startTemperature, startPressure), rms, 2);
        SetState(startTemperature, startPressure);
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (!paused) gas.Step(Time.deltaTime);
    }

    private void SetState(float t, float p)
    {
        (temperature, pressure) = (t, p);
        volume = moles * Gas.R * t / p;
        gas.Size = Box(t, p);
    }

    /// <summary>The cubic box of the gas's volume nRT/p.</summary>
    private Vector3 Box(float t, float p) => Vector3.one * sidePerCubeRootVolume * Mathf.Pow(moles * Gas.R * t / p, 1f / 3f);
}
