using UnityEngine;

/// <summary>
/// The equations of simple harmonic motion: a point goes round a reference circle of radius A, its phase φ growing at
/// 2πf, and the particle at the foot of its perpendicular on the vertical diameter moves as y = A·sin φ. The definitions
/// (time period, complete vibration, frequency, amplitude, phase) are Inspector texts.
/// </summary>
public class SimpleOscillatoryMotionEquations : MonoBehaviour
{
    public string timePeriodDefinition;
    public string completeVibrationDefinition;
    public string frequencyDefinition;
    public string expansionDefinition;
    public string phaseDefinition;
    [SerializeField] private Transform referencePoint;
    [SerializeField] private Transform particle;
    [SerializeField] private float amplitude = 1f;
    [SerializeField] private float frequency = 0.5f;

    private float phase;

    public void UpdateAmplitude(float value) { amplitude = value; Place(); }
    public void UpdateFrequency(float value) => frequency = value;

    private void Update()
    {
        phase += 2f * Mathf.PI * frequency * Time.deltaTime;
        Place();
    }

    private void Place()
    {
        referencePoint.localPosition = new Vector3(amplitude * Mathf.Cos(phase), amplitude * Mathf.Sin(phase), 0f);
        particle.localPosition = new Vector3(0f, amplitude * Mathf.Sin(phase), 0f);
    }
}
