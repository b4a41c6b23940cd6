/*
 * Orbits this camera around a target by mouse drag. Dragging moves the target angles, and each
 * frame the current angles ease toward them. Those angles become a point on a sphere of radius
 * distance around the target, and the camera looks at the target from there; a target at the
 * origin is created if none is set.
 */
using UnityEngine;

namespace Utilities
{
    public class CameraOrbitUtilities : MonoBehaviour
    {
        public Transform target;
        public float distance = 15.0f;

        private float rotX = 0f;
        private float rotY = 0f;

        private float targetX = 0f;
        private float targetY = 0f;

        private bool dragging = false;
        private Vector2 lastMouse;

        void Start()
        {
            if (target == null)
            {
                GameObject t = new GameObject("CameraTarget");
                t.transform.position = Vector3.zero;
                target = t.transform;
            }
        }

        void Update()
        {
            // MOUSE START
            if (Input.GetMouseButtonDown(0))
            {
                dragging = true;
                lastMouse = Input.mousePosition;
            }

            // MOUSE END
            if (Input.GetMouseButtonUp(0))
            {
                dragging = false;
            }

            // While dragging
            if (dragging)
            {
                Vector2 current = Input.mousePosition;
                Vector2 delta = current - lastMouse;
                lastMouse = current;

                // Each pixel of drag turns 0.2 degrees: horizontal drag sets yaw, vertical drag
                // sets pitch, and the pitch is inverted so dragging up moves the camera down.
                targetY += delta.x * 0.2f;
                targetX -= delta.y * 0.2f;
            }

            // SMOOTH MOTION
            rotX = Mathf.Lerp(rotX, targetX, 0.08f);
            rotY = Mathf.Lerp(rotY, targetY, 0.08f);

            float radX = rotX * Mathf.Deg2Rad;
            float radY = rotY * Mathf.Deg2Rad;

            // With pitch 0 and yaw 90 the offset is (15, 0, 0) at the default distance; pitch 0
            // and yaw 0 puts the camera at +15 on z.
            Vector3 offset = new Vector3(
                distance * Mathf.Sin(radY) * Mathf.Cos(radX),
                distance * Mathf.Sin(radX),
                distance * Mathf.Cos(radY) * Mathf.Cos(radX)
            );

            transform.position = target.position + offset;
            transform.LookAt(target.position);
        }
    }
}
