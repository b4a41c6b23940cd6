using UnityEngine;

/// <summary>
/// A refrigerator: its coolant goes round a loop (evaporator inside, compressor, condenser outside, expansion valve) while
/// the compressor works at a steady power W. Working as an ideal (Carnot) refrigerator between the inside at T2 and the room
/// at T1, it takes Q2 = W·T2/(T1 − T2) out of the inside each second and gives Q2 + W to the room, so the inside cools (by
/// its heat capacity) and cools more slowly the colder it gets. StartAnimation starts or resumes it, PauseAnimation holds
/// it, ResetAnimation stops it with the coolant at the start of its loop and the inside back at room temperature.
/// </summary>
public class RefrigeratorController : MonoBehaviour
{
    [SerializeField] private Transform coolant;
    [SerializeField] private float loopRadius = 2f;
    [SerializeField] private float loopSeconds = 4f;
    [SerializeField] private float compressorPower = 100f;
    [SerializeField] private float roomTemperature = 300f;
    [SerializeField] private float insideHeatCapacity = 20000f;

    private bool running;
    private float loop, insideTemperature, heatTaken, heatGiven;

    public void StartAnimation() => running = true;
    public void PauseAnimation() => running = false;

    public void ResetAnimation()
    {
        running = false;
        loop = heatTaken = heatGiven = 0f;
        insideTemperature = roomTemperature;
        Place();
    }

    private void Awake() => ResetAnimation();

    private void Update()
    {
        if (!running) return;
        float dt = Time.deltaTime, work = compressorPower * dt;
        // The ideal coefficient T2/(T1 − T2) is unbounded at room temperature, so the difference counts as at least 0.1 K.
        float taken = work * insideTemperature / Mathf.Max(0.1f, roomTemperature - insideTemperature);
        insideTemperature -= taken / insideHeatCapacity;
        heatTaken += taken;
        heatGiven += taken + work;
        loop = Mathf.Repeat(loop + dt / loopSeconds, 1f);
        Place();
    }

    private void Place()
    {
        float angle = 2f * Mathf.PI * loop;
        coolant.localPosition = new Vector3(loopRadius * Mathf.Cos(angle), loopRadius * Mathf.Sin(angle), 0f);
    }
}
