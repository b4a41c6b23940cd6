using Script.Helper;
using UnityEngine;

/// <summary>
/// The gas laws: a mole of gas in a cylinder closed by a piston, kept at one temperature while the piston slowly moves in
/// and out, so that its volume swings between the starting volume and half of it. Its pressure follows p = nRT/V, so pV
/// stays nRT (Boyle's law). The molecules fly in the cylinder, which reaches from this object's origin to the piston, its
/// length in proportion to the volume. Pause freezes the piston and the molecules; reset puts both back where they
/// started, paused or not.
/// </summary>
public class GasLawsController : MonoBehaviour
{
    public string boylesLaw;
    public string charlesLaw;
    public string lawOfPressure;
    public string idealGasEquation;
    public string avogadrosLaw;

    [SerializeField] private Transform piston;
    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 30;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float temperature = 300f;
    [SerializeField] private float startVolume = 0.025f;
    [SerializeField] private float cycleSeconds = 8f;
    [SerializeField] private float length = 4f;
    [SerializeField] private float width = 2f;
    [SerializeField] private float rmsSpeed = 2f;

    private MoleculeBox gas;
    private bool paused;
    private float time, volume, pressure;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    public void ResetSimulation()
    {
        time = 0f;
        Place();
        gas.Restart();
    }

    private void Start()
    {
        gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, new Vector3(length, width, width), rmsSpeed, 1);
        Place();
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (paused) return;
        time += Time.deltaTime;
        Place();
        gas.Step(Time.deltaTime);
    }

    private void Place()
    {
        volume = startVolume * (0.75f + 0.25f * Mathf.Cos(2f * Mathf.PI * time / cycleSeconds));
        pressure = Gas.Pressure(moles, temperature, volume);
        float reach = length * volume / startVolume;
        gas.Size = new Vector3(reach, width, width);
        piston.localPosition = new Vector3(reach, 0f, 0f);
    }
}
