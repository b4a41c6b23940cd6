using Script.Helper;
using UnityEngine;

/// <summary>
/// A box on a horizontal spring fixed to a wall (this object's origin): pulled out by the amplitude and, once started,
/// moving as x = rest + A·cos φ, its phase growing at ω = √(k/m), so a change of k or m changes the period T = 2π√(m/k)
/// from then on. The spring stretches from the wall to the box. Reset stops it back at the pulled-out place.
/// </summary>
public class SingleHorizontalSpring : MonoBehaviour
{
    [SerializeField] private Transform box;
    [SerializeField] private Transform spring;
    [SerializeField] private float restLength = 5f;
    [SerializeField] private float amplitude = 3f;
    [SerializeField] private float springConstant = 20f;
    [SerializeField] private float boxMass = 1f;

    private bool running;
    private float phase;

    public void UpdateAmplitude(float value) { amplitude = value; Place(); }
    public void UpdateSpringConstant(float value) => springConstant = value;
    public void UpdateBoxMass(float value) => boxMass = value;
    public void StartSimulation() => running = true;

    public void ResetSimulation()
    {
        running = false;
        phase = 0f;
        Place();
    }

    private void Start() => Place();

    private void Update()
    {
        if (!running) return;
        phase += Oscillation.AngularFrequency(springConstant, boxMass) * Time.deltaTime;
        Place();
    }

    private void Place()
    {
        float x = restLength + amplitude * Mathf.Cos(phase);
        box.localPosition = new Vector3(x, 0f, 0f);
        spring.localScale = new Vector3(x, 1f, 1f);
    }
}
