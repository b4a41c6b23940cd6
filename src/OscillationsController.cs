using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Oscillations: a body moving as x = A·cos φ, its phase φ growing at ω, and a graph of the last seconds of its position
/// (A·cos φ), velocity (−Aω·sin φ) and acceleration (−ω²·x) against time. The graph panel and each of its three plots
/// are switched on and off; a plot shows only while the panel is on.
/// </summary>
public class OscillationsController : MonoBehaviour
{
    public string definition;
    [SerializeField] private Transform body;
    [SerializeField] private GameObject graph;
    [SerializeField] private LineRenderer positionGraph;
    [SerializeField] private LineRenderer velocityGraph;
    [SerializeField] private LineRenderer accelerationGraph;
    [SerializeField] private float amplitude = 1f;
    [SerializeField] private float omega = 1f;
    [SerializeField] private float graphSeconds = 5f;
    [SerializeField] private bool graphOn, positionOn, velocityOn, accelerationOn;

    private float phase, time;
    private readonly List<(float t, float x, float v, float a)> samples = new List<(float, float, float, float)>();

    public void UpdateAmplitude(float value) => amplitude = value;
    public void SetW(float value) => omega = value;
    public void PositionGraphOnOff(bool on) { positionOn = on; ShowGraphs(); }
    public void VelocityGraphOnOff(bool on) { velocityOn = on; ShowGraphs(); }
    public void AccelerationGraphOnOff(bool on) { accelerationOn = on; ShowGraphs(); }
    public void GraphOnOff(bool on) { graphOn = on; ShowGraphs(); }

    private void Start() => ShowGraphs();

    private void Update()
    {
        time += Time.deltaTime;
        phase += omega * Time.deltaTime;
        float x = amplitude * Mathf.Cos(phase);
        body.localPosition = new Vector3(x, 0f, 0f);
        samples.Add((time, x, -amplitude * omega * Mathf.Sin(phase), -omega * omega * x));
        samples.RemoveAll(s => s.t < time - graphSeconds);
        Plot(positionGraph, s => s.x);
        Plot(velocityGraph, s => s.v);
        Plot(accelerationGraph, s => s.a);
    }

    /// <summary>The samples as points (seconds since the oldest shown, value).</summary>
    private void Plot(LineRenderer line, System.Func<(float t, float x, float v, float a), float> value)
    {
        line.positionCount = samples.Count;
        for (int i = 0; i < samples.Count; i++)
            line.SetPosition(i, new Vector3(samples[i].t - samples[0].t, value(samples[i]), 0f));
    }

    private void ShowGraphs()
    {
        graph.SetActive(graphOn);
        positionGraph.enabled = graphOn && positionOn;
        velocityGraph.enabled = graphOn && velocityOn;
        accelerationGraph.enabled = graphOn && accelerationOn;
    }
}
