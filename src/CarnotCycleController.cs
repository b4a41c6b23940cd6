using System;
using Script.Helper;
using UnityEngine;

/// <summary>
/// The Carnot cycle of an ideal gas between a source at T1 and a sink at T2, each phase taking the same time: (One)
/// isothermal expansion at T1 from V1 to V2, taking in Q1 = nRT1 ln(V2/V1); (Two) adiabatic expansion to V3, cooling to T2;
/// (Three) isothermal compression at T2 to V4, giving out Q2 = nRT2 ln(V3/V4); (Four) adiabatic compression back to V1 and
/// T1. V3 and V4 are where the adiabatics through V2 and V1 meet T2 (T·V^(γ−1) constant), so each cycle's work Q1 − Q2 is
/// (1 − T2/T1) of Q1. The piston stands at the volume, the P–V diagram is drawn as the gas goes, and OnPhaseChange is raised
/// as the running cycle enters each phase; the cycle repeats until reset.
/// </summary>
public class CarnotCycleController : MonoBehaviour
{
    public enum Phase { One, Two, Three, Four }

    public event Action<Phase> OnPhaseChange;

    public string heatEngineDefinition;
    public string carnotEngineDefinition;
    public string carnotCycleDefinition;
    public string step1IsothermalExpansion;
    public string step2AdiabaticExpansion;
    public string step3IsothermalCompression;
    public string step4AdiabaticCompression;
    [SerializeField] private Transform piston;
    [SerializeField] private LineRenderer pvDiagram;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float sourceTemperature = 500f;
    [SerializeField] private float sinkTemperature = 300f;
    [SerializeField] private float startVolume = 0.01f;
    [SerializeField] private float expansionRatio = 2f;
    [SerializeField] private float gamma = 1.4f;
    [SerializeField] private float phaseSeconds = 3f;

    private GasProcess[] steps;
    private Phase phase;
    private float time, heatIn, heatOut, work;
    private bool running;

    public void StartSimulation()
    {
        if (running) return;
        running = true;
        Enter(Phase.One);
        Show();
    }

    public void ResetSimulation()
    {
        running = false;
        phase = Phase.One;
        time = heatIn = heatOut = work = 0f;
        pvDiagram.positionCount = 0;
        Show();
    }

    private void Awake()
    {
        float v1 = startVolume, v2 = v1 * expansionRatio, t1 = sourceTemperature, t2 = sinkTemperature;
        // The volume at which the adiabatic from (v, T1) reaches T2.
        float Cooled(float v) => v * Mathf.Pow(t1 / t2, 1f / (gamma - 1f));
        steps = new[]
        {
            new GasProcess(GasProcessKind.Isothermal, moles, gamma, v1, t1, v2),
            new GasProcess(GasProcessKind.Adiabatic, moles, gamma, v2, t1, Cooled(v2)),
            new GasProcess(GasProcessKind.Isothermal, moles, gamma, Cooled(v2), t2, Cooled(v1)),
            new GasProcess(GasProcessKind.Adiabatic, moles, gamma, Cooled(v1), t2, v1),
        };
        ResetSimulation();
    }

    private void Update()
    {
        if (!running) return;
        time += Time.deltaTime;
        while (time >= phaseSeconds)
        {
            time -= phaseSeconds;
            var done = steps[(int)phase];
            heatIn += Mathf.Max(0f, done.Heat(1f));
            heatOut += Mathf.Max(0f, -done.Heat(1f));
            work += done.Work(1f);
            Enter((Phase)(((int)phase + 1) % 4));
        }
        Show();
    }

    private void Enter(Phase next)
    {
        phase = next;
        if (phase == Phase.One) pvDiagram.positionCount = 0;
        OnPhaseChange?.Invoke(phase);
    }

    /// <summary>Places the piston at the volume and, while running, adds the state to the diagram as (V/V1, p/p1).</summary>
    private void Show()
    {
        var now = steps[(int)phase];
        float s = time / phaseSeconds;
        piston.localPosition = new Vector3(0f, now.Volume(s) / startVolume, 0f);
        if (!running) return;
        pvDiagram.positionCount++;
        pvDiagram.SetPosition(pvDiagram.positionCount - 1, new Vector3(now.Volume(s) / startVolume, now.PressureAt(s) / steps[0].PressureAt(0f), 0f));
    }
}
