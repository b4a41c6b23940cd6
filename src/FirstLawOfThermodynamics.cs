using Script.Helper;
using UnityEngine;

/// <summary>
/// The first law, Q = ΔU + W, through its four processes: a gas in a cylinder goes round a cycle of them, each taking the
/// same time: an isothermal expansion to twice its volume, an adiabatic expansion to four times, heating at constant volume
/// back to its starting pressure, and a compression at that pressure back to the start. The piston stands at the gas's
/// volume; the heat taken in, the work done and the change of internal energy of the running process are kept. Pause holds
/// the cycle, Resume goes on, Reset takes the gas back to the start of the cycle, held or running as it was.
/// </summary>
public class FirstLawOfThermodynamics : MonoBehaviour
{
    public string isothermalProcessDefinition;
    public string adiabaticProcessDefinition;
    public string isochoricProcessDefinition;
    public string isobaricProcessDefinition;
    [SerializeField] private Transform piston;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float startTemperature = 300f;
    [SerializeField] private float startVolume = 0.01f;
    [SerializeField] private float gamma = 1.4f;
    [SerializeField] private float processSeconds = 3f;

    private GasProcess[] cycle;
    private int process;
    private float time, heat, work, internalEnergyChange;
    private bool paused;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    public void ResetSimulation()
    {
        process = 0;
        time = 0f;
        Show();
    }

    private void Awake()
    {
        float v = startVolume, t = startTemperature;
        var isothermal = new GasProcess(GasProcessKind.Isothermal, moles, gamma, v, t, 2f * v);
        var adiabatic = new GasProcess(GasProcessKind.Adiabatic, moles, gamma, 2f * v, t, 4f * v);
        var isochoric = new GasProcess(GasProcessKind.Isochoric, moles, gamma, 4f * v, adiabatic.t2, 4f * v, 4f * t);
        var isobaric = new GasProcess(GasProcessKind.Isobaric, moles, gamma, 4f * v, 4f * t, v);
        cycle = new[] { isothermal, adiabatic, isochoric, isobaric };
    }

    private void Start() => Show();

    private void Update()
    {
        if (paused) return;
        time += Time.deltaTime;
        for (; time >= processSeconds; time -= processSeconds) process = (process + 1) % cycle.Length;
        Show();
    }

    private void Show()
    {
        var now = cycle[process];
        float s = time / processSeconds;
        heat = now.Heat(s);
        work = now.Work(s);
        internalEnergyChange = now.InternalEnergyChange(s);
        piston.localPosition = new Vector3(0f, now.Volume(s) / startVolume, 0f);
    }
}
