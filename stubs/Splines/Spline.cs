// Stand-in of Unity's Splines package (UnityEngine.Splines): splines, their container and the animator, for
// running this project without it. A spline is a Catmull-Rom curve through its knots' positions.
using System;
using System.Collections.Generic;
using Unity.Mathematics;

namespace UnityEngine.Splines
{
    /// <summary>A point the spline passes through, in the container's local space.</summary>
    [Serializable]
    public struct BezierKnot
    {
        public float3 Position;

        public BezierKnot(float3 position) { Position = position; }
    }

    /// <summary>A curve through its knots, in order; a closed spline runs on from the last knot to the first.</summary>
    [Serializable]
    public class Spline
    {
        [SerializeField] List<BezierKnot> m_Knots = new List<BezierKnot>();
        [SerializeField] bool m_Closed;

        public int Count => m_Knots.Count;
        public bool Closed { get => m_Closed; set => m_Closed = value; }
        public BezierKnot this[int index] { get => m_Knots[index]; set => m_Knots[index] = value; }
        public void Add(BezierKnot item) => m_Knots.Add(item);

        // ---- evaluation through the given points (the knots placed in world space) ----

        const int Samples = 32;

        /// <summary>The point at normalised distance t (0..1 along the length) and the curve's derivative there.</summary>
        internal static void Evaluate(IReadOnlyList<Vector3> points, bool closed, float t, out Vector3 position, out Vector3 tangent)
        {
            int n = points.Count;
            position = n > 0 ? points[0] : Vector3.zero;
            tangent = Vector3.zero;
            int segments = closed ? n : n - 1;
            if (n < 2 || segments < 1) return;
            t = closed ? Mathf.Repeat(t, 1f) : Mathf.Clamp01(t);

            // The arc length table: cumulative length at each sample of each segment.
            var table = new float[segments * Samples + 1];
            var prev = points[0];
            for (int s = 0, k = 1; s < segments; s++)
                for (int i = 1; i <= Samples; i++, k++)
                {
                    var p = Segment(points, closed, s, (float)i / Samples, out _);
                    table[k] = table[k - 1] + Vector3.Distance(prev, p);
                    prev = p;
                }
            float total = table[table.Length - 1];
            float u;
            int seg;
            if (total <= 0f) { seg = 0; u = 0f; }
            else
            {
                float d = t * total;
                int j = Array.BinarySearch(table, d);
                if (j < 0) j = ~j;
                j = Math.Max(1, Math.Min(j, table.Length - 1));
                float a = table[j - 1], b = table[j];
                float f = (j - 1 + (b > a ? (d - a) / (b - a) : 0f)) / Samples;
                seg = Math.Min((int)f, segments - 1);
                u = f - seg;
            }
            position = Segment(points, closed, seg, u, out tangent);
        }

        /// <summary>Length of the curve through the given points.</summary>
        internal static float Length(IReadOnlyList<Vector3> points, bool closed)
        {
            int n = points.Count, segments = closed ? n : n - 1;
            if (n < 2) return 0f;
            float length = 0f;
            var prev = points[0];
            for (int s = 0; s < segments; s++)
                for (int i = 1; i <= Samples; i++)
                {
                    var p = Segment(points, closed, s, (float)i / Samples, out _);
                    length += Vector3.Distance(prev, p);
                    prev = p;
                }
            return length;
        }

        /// <summary>Uniform Catmull-Rom between knot s and the next; open ends are extended by mirroring.</summary>
        static Vector3 Segment(IReadOnlyList<Vector3> pts, bool closed, int s, float u, out Vector3 derivative)
        {
            int n = pts.Count;
            Vector3 P(int i)
            {
                if (closed) return pts[((i % n) + n) % n];
                if (i < 0) return 2f * pts[0] - pts[1];
                if (i >= n) return 2f * pts[n - 1] - pts[n - 2];
                return pts[i];
            }
            Vector3 p0 = P(s - 1), p1 = P(s), p2 = P(s + 1), p3 = P(s + 2);
            Vector3 c1 = -p0 + p2, c2 = 2f * p0 - 5f * p1 + 4f * p2 - p3, c3 = -p0 + 3f * p1 - 3f * p2 + p3;
            derivative = 0.5f * (c1 + 2f * u * c2 + 3f * u * u * c3);
            return 0.5f * (2f * p1 + u * c1 + u * u * c2 + u * u * u * c3);
        }
    }

    /// <summary>Holds a spline; evaluates it in world space through its own transform.</summary>
    public class SplineContainer : MonoBehaviour
    {
        [SerializeField] Spline m_Spline = new Spline();

        public Spline Spline { get => m_Spline; set => m_Spline = value; }

        /// <summary>World position at normalised distance t (0..1) along the spline.</summary>
        public float3 EvaluatePosition(float t) { Evaluate(t, out var p, out _); return p; }

        /// <summary>World-space derivative of the curve at normalised distance t (not of unit length).</summary>
        public float3 EvaluateTangent(float t) { Evaluate(t, out _, out var d); return d; }

        /// <summary>The spline's length in world units.</summary>
        public float CalculateLength() => Spline.Length(WorldPoints(), m_Spline != null && m_Spline.Closed);

        void Evaluate(float t, out Vector3 position, out Vector3 tangent)
        {
            var points = WorldPoints();
            if (points.Count == 0) { position = transform.position; tangent = Vector3.zero; return; }
            Spline.Evaluate(points, m_Spline.Closed, t, out position, out tangent);
        }

        List<Vector3> WorldPoints()
        {
            var points = new List<Vector3>();
            if (m_Spline != null)
                for (int i = 0; i < m_Spline.Count; i++) points.Add(transform.TransformPoint(m_Spline[i].Position));
            return points;
        }
    }
}
