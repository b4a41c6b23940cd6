using Script.Helper;
using UnityEngine;

/// <summary>
/// A mass hanging from a vertical spring (fixed at this object's origin): at rest it stretches the spring by mg/k below
/// its natural length. Started, it is pulled down by the amplitude and let go, moving as y = −(L + mg/k + A·cos φ), its
/// phase growing at ω = √(k/m). Reset stops it at rest again. The spring stretches from the top to the mass.
/// </summary>
public class OscillationOfVerticalSpring : MonoBehaviour
{
    [SerializeField] private Transform mass;
    [SerializeField] private Transform spring;
    [SerializeField] private float naturalLength = 2f;
    [SerializeField] private float amplitude = 0.5f;
    [SerializeField] private float gravity = 9.8f;
    [SerializeField] private float k = 20f;
    [SerializeField] private float m = 5f;

    private bool running;
    private float phase;

    public void StartSimulation() { running = true; Place(); }

    public void ResetSimulation()
    {
        running = false;
        phase = 0f;
        Place();
    }

    public void UpdateK(float value) { k = value; Place(); }
    public void UpdateM(float value) { m = value; Place(); }

    private void Start() => Place();

    private void Update()
    {
        if (!running) return;
        phase += Oscillation.AngularFrequency(k, m) * Time.deltaTime;
        Place();
    }

    private void Place()
    {
        float length = naturalLength + m * gravity / k + (running ? amplitude * Mathf.Cos(phase) : 0f);
        mass.localPosition = new Vector3(0f, -length, 0f);
        spring.localScale = new Vector3(1f, length, 1f);
    }
}
