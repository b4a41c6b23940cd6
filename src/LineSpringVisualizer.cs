/*
 * Creates one zig-zag LineRenderer for every springEveryNPoints wave points at start. Each frame
 * it stretches every spring from groundY up to the wave's current height at that spring's x, so
 * the springs follow the wave's vertical motion.
 */
using UnityEngine;

public class LineSpringVisualizer : MonoBehaviour
{
    public TransverseWaveEdge wave;
    public Material springLineMaterial;
    public float groundY = -3f;
    public int springEveryNPoints = 5;
    public int zigZagSegments = 12; // 👈 更多小彎曲
    public float springWidth = 0.2f; // 彈簧左右寬度

    private LineRenderer[] springLines;

    void Start()
    {
        // Integer division drops the remainder: 50 points with one spring every 5 gives 10
        // springs, and 52 points also gives 10.
        int springCount = wave.pointCount / springEveryNPoints;
        springLines = new LineRenderer[springCount];

        for (int i = 0; i < springCount; i++)
        {
            GameObject lineGO = new GameObject("ZigZagSpring_" + i);
            lineGO.transform.parent = transform;
            LineRenderer lr = lineGO.AddComponent<LineRenderer>();
            lr.material = springLineMaterial;
            lr.startWidth = 0.03f;
            lr.endWidth = 0.03f;
            lr.positionCount = zigZagSegments;
            lr.useWorldSpace = true;
            springLines[i] = lr;
        }
    }

    void Update()
    {
        for (int i = 0; i < springLines.Length; i++)
        {
            // 對應波峰上的點
            float x = i * springEveryNPoints * (wave.waveLength / (wave.pointCount - 1));
            // Spring i sits at wave point i*springEveryNPoints, spaced waveLength/(pointCount-1)
            // apart, and its height uses the same sine formula as BallFollowWave.
            float y = wave.amplitude * Mathf.Sin((x + Time.time * wave.speed) * wave.frequency);

            Vector3 bottom = new Vector3(x, groundY, 0);
            Vector3 top = new Vector3(x, y, 0);

            Vector3 dir = (top - bottom).normalized;
            float length = Vector3.Distance(bottom, top);
            // Crossing forward with the spring direction gives the sideways unit vector in the XY
            // plane along which the coils are offset.
            Vector3 perpendicular = Vector3.Cross(Vector3.forward, dir); // 左右方向（垂直線方向）

            LineRenderer lr = springLines[i];
            lr.positionCount = zigZagSegments;
            for (int j = 0; j < zigZagSegments; j++)
            {
                // t runs from 0 at the ground to 1 at the wave point, so zigZagSegments needs to
                // be at least 2.
                float t = (float)j / (zigZagSegments - 1);
                Vector3 lerpedPos = Vector3.Lerp(bottom, top, t);

                // 左右交錯偏移
                float zigZag = (j % 2 == 0 ? -1 : 1) * springWidth;
                // The tent factor keeps both ends on the axis and peaks mid-spring: t=0.25 gives
                // half springWidth and t=0.5 the full width.
                Vector3 offset = perpendicular * zigZag * (1f - Mathf.Abs(t * 2f - 1f)); // 中間歪得最大

                lr.SetPosition(j, lerpedPos + offset);
            }
        }
    }
}
