using Script.Helper;
using UnityEngine;

/// <summary>
/// The kinetic theory and the ideal gas: an amount of gas in a closed box of fixed volume is heated at a steady rate up to a
/// highest temperature. Since pV = ⅓Nmc̄² and pV = nRT, the molecules' mean kinetic energy grows in proportion to the
/// temperature: their root mean square speed is √(3RT/M) (drawn at speedScale units a m/s), and the pressure nRT/V rises
/// with T (the law of pressure). Pause stops the heating and the molecules; reset puts back the starting temperature and
/// molecules, paused or not.
/// </summary>
public class KineticTheoryOfGasIdealGasController : MonoBehaviour
{
    public string boylesLaw;
    public string charlesLaw;
    public string lawOfPressure;
    public string idealGasEquation;
    public string avogadrosLaw;

    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 30;
    [SerializeField] private float side = 4f;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float volume = 0.0224f;
    [SerializeField] private float molarMass = 0.029f;
    [SerializeField] private float startTemperature = 273.15f;
    [SerializeField] private float maxTemperature = 546.3f;
    [SerializeField] private float heatingRate = 10f;
    [SerializeField] private float speedScale = 0.005f;

    private MoleculeBox gas;
    private bool paused;
    private float temperature, pressure;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    public void ResetSimulation()
    {
        gas.Restart();
        Heat(startTemperature);
    }

    private void Start()
    {
        gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, Vector3.one * side, Gas.RmsSpeed(startTemperature, molarMass) * speedScale, 10);
        Heat(startTemperature);
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (paused) return;
        float next = Mathf.Min(temperature + heatingRate * Time.deltaTime, maxTemperature);
        gas.ScaleSpeeds(Mathf.Sqrt(next / temperature));
        Heat(next);
        gas.Step(Time.deltaTime);
    }

    private void Heat(float t)
    {
        temperature = t;
        pressure = Gas.Pressure(moles, t, volume);
    }
}
