using Script.Helper;
using UnityEngine;

/// <summary>
/// Heat given to a gas at constant pressure (a free piston under a fixed load) goes partly into its internal energy and
/// partly into the work it does lifting the piston: Q = nCpΔT = nCvΔT + nRΔT. A burner gives heat at a steady rate until the
/// gas reaches its top temperature; the piston stands at the gas's volume. Pause holds the heating, Resume goes on, Reset
/// takes the gas back to its start and heats it again.
/// </summary>
public class RelationAmongHeatInternalEnergyAndWork : MonoBehaviour
{
    [SerializeField] private Transform piston;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float startTemperature = 300f;
    [SerializeField] private float topTemperature = 600f;
    [SerializeField] private float startVolume = 0.01f;
    [SerializeField] private float gamma = 1.4f;
    [SerializeField] private float heatRate = 100f;

    private GasProcess heating;
    private float heat, work, internalEnergyChange, temperature;
    private bool paused;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    public void ResetSimulation()
    {
        paused = false;
        heat = 0f;
        Show();
    }

    private void Awake() =>
        heating = new GasProcess(GasProcessKind.Isobaric, moles, gamma, startVolume, startTemperature, startVolume * topTemperature / startTemperature);

    private void Start() => Show();

    private void Update()
    {
        if (paused) return;
        heat = Mathf.Min(heat + heatRate * Time.deltaTime, heating.Heat(1f));
        Show();
    }

    private void Show()
    {
        float s = heat / heating.Heat(1f);
        work = heating.Work(s);
        internalEnergyChange = heating.InternalEnergyChange(s);
        temperature = heating.Temperature(s);
        piston.localPosition = new Vector3(0f, heating.Volume(s) / startVolume, 0f);
    }
}
