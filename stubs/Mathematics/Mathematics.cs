// Stand-in of Unity's Mathematics package (float3 and math), for running this project without it.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    /// <summary>A three-component float vector; converts to and from Vector3 implicitly.</summary>
    [Serializable]
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
    }

#pragma warning disable CS8981 // the package's own lower-case name
    public static class math
#pragma warning restore CS8981
    {
        /// <summary>Cosine of an angle in radians.</summary>
        public static float cos(float x) => (float)Math.Cos(x);
    }
}
