using UnityEngine;
using UnityEngine.InputSystem;

namespace Utilities
{
    public class ObjectsRotatorOnTouchClick : MonoBehaviour
    {
        [Header("Rotation Axes")]
        [Tooltip("Enable X-axis rotation (full rotation).")]
        public bool rotateX = true;

        [Tooltip("Enable rotation on Y axis (limited).")]
        public bool rotateY = false;

        [Tooltip("Enable rotation on Z axis (limited).")]
        public bool rotateZ = false;

        [Header("Rotation Settings")]
        [Tooltip("Rotation sensitivity for each axis.")]
        public Vector2 sensitivity = new Vector2(2f, 2f);

        [Tooltip("Maximum absolute angle allowed on limited axis (Y or Z).")]
        public float limitedAngle = 30f;

        [Tooltip("Invert horizontal mouse input.")]
        public bool invertX = false;

        [Tooltip("Invert vertical mouse input.")]
        public bool invertY = false;

        public bool isLeftClickToRotate = true;

        private float currentY = 0f;
        private float currentZ = 0f;

        private void Update()
        {
            bool isPressed = false;
            if (isLeftClickToRotate)
            {
                isPressed = Input.GetMouseButton(0);
            }
            else
            {
                isPressed = Input.GetMouseButton(1);
            }
#if UNITY_IOS || UNITY_ANDROID
            if (Mouse.current != null)
            {
                if (isLeftClickToRotate)
                {
                    isPressed = Mouse.current.leftButton.isPressed;
                }
                else
                {
                    isPressed = Mouse.current.rightButton.isPressed;
                }
            }
#endif
            if (!isPressed) return;

            Vector2 delta = Vector2.zero;
            delta.x = Input.GetAxis("Mouse X");
            delta.y = Input.GetAxis("Mouse Y");
#if UNITY_IOS || UNITY_ANDROID
            if (Mouse.current != null)
            {
                delta = Mouse.current.delta.ReadValue();
                delta *= 0.1f;
            }
#endif
            if (invertX) delta.x *= -1;
            if (invertY) delta.y *= -1;

            // Rotation Logic per axis
            if (rotateX)
            {
                transform.Rotate(Vector3.up * delta.x * sensitivity.x, Space.World);
            }

            if (rotateY)
            {
                currentY = Mathf.Clamp(currentY - delta.y * sensitivity.y, -limitedAngle, limitedAngle);
            }

            if (rotateZ)
            {
                currentZ = Mathf.Clamp(currentZ - delta.x * sensitivity.y, -limitedAngle, limitedAngle);
            }

            if (rotateY || rotateZ)
            {
                Quaternion limitedRotation = Quaternion.Euler(currentY, 0, currentZ);
                transform.localRotation = Quaternion.Euler(
                    limitedRotation.eulerAngles.x,
                    transform.localRotation.eulerAngles.y,
                    limitedRotation.eulerAngles.z
                );
            }
        }
    }
}
