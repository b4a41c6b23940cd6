// Stand-in of Unity's Camera, for running this project without Unity.
// It draws nothing; it maps between the screen (Screen.width x Screen.height pixels, origin bottom left) and the world
// through its transform and lens, as Unity's projection does.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public sealed class Camera : Behaviour
    {
        /// <summary>Unity's default near clipping plane, where the ray from a screen point starts, in world units.</summary>
        const float NearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => World.Find<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        /// <summary>Half the height of an orthographic view, in world units.</summary>
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        static float Aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;
        float HalfHeightAt(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>The screen point (pixels) and, as z, the depth in world units in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeightAt(local.z);
            float nx = half == 0f ? 0f : local.x / (half * Aspect), ny = half == 0f ? 0f : local.y / half;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>The world point under the screen point at z world units in front of the camera; for a perspective
        /// camera z = 0 gives the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = Screen.width == 0 ? 0f : position.x / Screen.width * 2f - 1f;
            float ny = Screen.height == 0 ? 0f : position.y / Screen.height * 2f - 1f;
            float half = HalfHeightAt(position.z);
            var local = new Vector3(nx * half * Aspect, ny * half, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The ray from the near clipping plane through the screen point: from the camera's eye for a perspective
        /// camera, along the view for an orthographic one.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, NearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
