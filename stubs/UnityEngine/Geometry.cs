// Stand-in of Unity's UnityEngine math types (Rect, Bounds, Ray, Matrix4x4), for running this project without Unity.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 min => new Vector2(x, y);
        public Vector2 max => new Vector2(x + width, y + height);
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        // Inside when x lies in [xMin, xMax) and y in [yMin, yMax); z is ignored.
        public bool Contains(Vector3 point) =>
            point.x >= Math.Min(x, x + width) && point.x < Math.Max(x, x + width)
            && point.y >= Math.Min(y, y + height) && point.y < Math.Max(y, y + height);
    }

    /// <summary>An axis-aligned box. The code only keeps one in a field; the physics stand-in tests overlaps with it.</summary>
    [Serializable]
    public struct Bounds
    {
        internal Vector3 min, max;
        internal Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        internal Vector3 center => (min + max) * 0.5f;

        /// <summary>Whether the boxes overlap or lie within slack of each other.</summary>
        internal bool Touches(Bounds o, float slack) =>
            min.x <= o.max.x + slack && max.x >= o.min.x - slack && min.y <= o.max.y + slack && max.y >= o.min.y - slack
            && min.z <= o.max.z + slack && max.z >= o.min.z - slack;

        /// <summary>Whether the boxes overlap; then the axis direction that takes this one out of o soonest, and how far.</summary>
        internal bool Penetration(Bounds o, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Math.Min(Axis(max, i), Axis(o.max, i)) - Math.Max(Axis(min, i), Axis(o.min, i));
                if (overlap <= 0f) return false;
                if (overlap >= depth) continue;
                depth = overlap;
                float sign = Axis(center, i) >= Axis(o.center, i) ? 1f : -1f;
                normal = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
            }
            return true;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    // A half-line from origin along direction, which is always kept normalized.
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }

    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        // The rotation matrix of q: its columns are q's rotated X, Y and Z axes.
        public static Matrix4x4 Rotate(Quaternion q)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            return new Matrix4x4
            {
                m00 = 1f - 2f * (y * y + z * z), m01 = 2f * (x * y - z * w), m02 = 2f * (x * z + y * w),
                m10 = 2f * (x * y + z * w), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - x * w),
                m20 = 2f * (x * z - y * w), m21 = 2f * (y * z + x * w), m22 = 1f - 2f * (x * x + y * y),
                m33 = 1f,
            };
        }
    }
}
