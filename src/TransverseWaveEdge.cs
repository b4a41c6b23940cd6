using UnityEngine;

/// <summary>
/// Draws the travelling wave y = amplitude * sin((x + time * speed) * frequency) on its line, over pointCount points
/// from x = 0 to x = waveLength. BallFollowWave and LineSpringVisualizer compute the same curve.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class TransverseWaveEdge : MonoBehaviour
{
    public float amplitude = 1f;
    public float speed = 2f;
    public float frequency = 1f;
    public float waveLength = 20f;
    public int pointCount = 100;

    private LineRenderer _line;

    private void Start()
    {
        _line = GetComponent<LineRenderer>();
        _line.useWorldSpace = true;
    }

    private void Update()
    {
        _line.positionCount = pointCount;
        for (int i = 0; i < pointCount; i++)
        {
            float x = i * (waveLength / (pointCount - 1));
            float y = amplitude * Mathf.Sin((x + Time.time * speed) * frequency);
            _line.SetPosition(i, new Vector3(x, y, 0));
        }
    }
}
