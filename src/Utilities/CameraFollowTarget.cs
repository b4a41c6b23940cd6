/*
 * Moves a separately assigned camera to follow this object in FixedUpdate, placing it at an offset
 * on the chosen axes and optionally turning it toward the object. OnEnable records the camera's
 * pose and starts following when followOnStart is set; OnDisable and OnDestroy put the camera back
 * to that recorded pose. With damping on, position goes through SmoothDamp and rotation through a
 * yaw-only smoother, each fed a damping-scaled time step; with damping off both use a Lerp whose
 * fraction is the frame time over the smooth time.
 */
using UnityEngine;

namespace Utilities
{
    public class CameraFollowTarget : MonoBehaviour
    {
        [Header("Camera Settings")]
        public Camera referenceCamera;
        public bool followOnStart = true;
        
        [Header("Follow Settings")]
        public Vector3 positionOffset = new Vector3(0f, 5f, -10f);
        public float positionSmoothTime = 0.15f;
        public float maxPositionSpeed = float.MaxValue;
        [Header("Follow Axis Toggles")]
        public bool followX = true;
        public bool followY = true;
        public bool followZ = true;

        [Header("Rotation Settings")]
        public bool lookAtTarget = true;
        public Vector3 lookAtOffset = Vector3.zero;
        public float rotationSmoothTime = 0.1f;
        public float maxRotationSpeed = float.MaxValue;
        
        [Header("Damping Settings")]
        public bool useDamping = true;
        public float positionDamping = 1.0f;
        public float rotationDamping = 1.0f;
        public bool useLocalOffset = false;

        // Cached references
        private Vector3 initialCameraPosition;
        private Quaternion initialCameraRotation;
        private Vector3 currentVelocity = Vector3.zero;
        private float currentAngularVelocity = 0f;
        /// <summary>
        /// Gates FixedUpdate; only StartFollowing sets it, and only when a camera is assigned.
        /// </summary>
        private bool isFollowing = false;

        void OnEnable()
        {
            if (referenceCamera != null)
            {
                // Recorded on every enable, so RestoreCamera returns to the pose from the most
                // recent enable.
                initialCameraPosition = referenceCamera.transform.position;
                initialCameraRotation = referenceCamera.transform.rotation;
            }

            if (followOnStart)
            {
                StartFollowing();
            }
        }

        void OnDisable()
        {
            // Restoring here undoes all following whenever the component is turned off.
            RestoreCamera();
        }

        void OnDestroy()
        {
            RestoreCamera();
        }

        public void StartFollowing()
        {
            if (referenceCamera == null)
            {
                Debug.LogError("Reference camera not assigned!");
                return;
            }
            
            isFollowing = true;
        }

        public void StopFollowing()
        {
            isFollowing = false;
        }

        public void RestoreCamera()
        {
            if (referenceCamera != null)
            {
                referenceCamera.transform.position = initialCameraPosition;
                referenceCamera.transform.rotation = initialCameraRotation;
            }
        }

        void FixedUpdate()
        {
            if (!isFollowing || referenceCamera == null) return;

            // With a local offset, (0,5,-10) is rotated and scaled by this transform, so the
            // camera stays behind the object as it turns; otherwise the offset is fixed in world
            // axes.
            Vector3 targetPosition = useLocalOffset 
                ? transform.TransformPoint(positionOffset) 
                : transform.position + positionOffset;

            // Create a new position that's the camera's current position, but will be modified by our follow toggles.
            Vector3 finalPosition = referenceCamera.transform.position;
            // Axes that are switched off keep the camera's own coordinate; with followY off, a
            // camera at height 3 stays at 3.
            if (followX) finalPosition.x = targetPosition.x;
            if (followY) finalPosition.y = targetPosition.y;
            if (followZ) finalPosition.z = targetPosition.z;

            // Position following with damping
            if (useDamping)
            {
                // The damping factor stands in for SmoothDamp's time step: positionDamping 1 at
                // 0.02 seconds passes 0.02, while 0.5 moves as if only 0.01 seconds had passed.
                // The clamp caps the step at one second.
                float dampingFactor = Mathf.Clamp01(positionDamping * Time.deltaTime);
                referenceCamera.transform.position = Vector3.SmoothDamp(
                    referenceCamera.transform.position,
                    finalPosition,
                    ref currentVelocity,
                    positionSmoothTime,
                    maxPositionSpeed,
                    dampingFactor
                );
            }
            else
            {
                // Moves a fixed fraction of the remaining gap each step: 0.02 / 0.15 is about 13
                // percent.
                referenceCamera.transform.position = Vector3.Lerp(
                    referenceCamera.transform.position,
                    finalPosition,
                    Mathf.Clamp01(Time.deltaTime / positionSmoothTime)
                );
            }

            // Rotation handling with damping
            if (lookAtTarget)
            {
                // Aims from the camera toward the object plus lookAtOffset, with world up as the
                // up direction.
                Quaternion targetRotation = Quaternion.LookRotation(
                    (transform.position + lookAtOffset) - referenceCamera.transform.position
                );

                if (useDamping)
                {
                    // Same scaled time step as the position damping, using rotationDamping
                    // instead.
                    float dampingFactor = Mathf.Clamp01(rotationDamping * Time.deltaTime);
                    referenceCamera.transform.rotation = SmoothDampQuaternion(
                        referenceCamera.transform.rotation,
                        targetRotation,
                        ref currentAngularVelocity,
                        rotationSmoothTime,
                        maxRotationSpeed,
                        dampingFactor
                    );
                }
                else
                {
                    referenceCamera.transform.rotation = Quaternion.Lerp(
                        referenceCamera.transform.rotation,
                        targetRotation,
                        Mathf.Clamp01(Time.deltaTime / rotationSmoothTime)
                    );
                }
            }
        }

        /// <summary>
        /// Only the yaw (Euler y) is smoothed through SmoothDampAngle, with velocity in degrees per
        /// second kept in the caller's field; pitch and roll are taken from the current rotation,
        /// so the target's pitch is ignored on this path. The result is then slerped halfway from
        /// the current rotation, so each call covers half of the smoothed step.
        /// </summary>
        Quaternion SmoothDampQuaternion(Quaternion current, Quaternion target, ref float velocity, 
            float smoothTime, float maxSpeed, float deltaTime)
        {
            float angle = current.eulerAngles.y;
            float targetAngle = target.eulerAngles.y;
            
            // Smooth angular difference
            float newAngle = Mathf.SmoothDampAngle(angle, targetAngle, ref velocity, smoothTime, maxSpeed, deltaTime);
            
            // Create a rotation that only changes the Y-axis, preserving X and Z from current
            Vector3 currentEulerAngles = current.eulerAngles;
            Quaternion finalRotation = Quaternion.Euler(currentEulerAngles.x, newAngle, currentEulerAngles.z);

            return Quaternion.Slerp(current, finalRotation, 0.5f);
        }

        /// <summary>
        /// Editor-only drawing while selected: cyan line and sphere show the follow point, yellow
        /// line joins the camera to this object.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            if (referenceCamera == null) return;

            // Draw target path debug
            Gizmos.color = Color.cyan;
            Vector3 targetPosition = useLocalOffset 
                ? transform.TransformPoint(positionOffset)
                : transform.position + positionOffset;
            
            Gizmos.DrawLine(transform.position, targetPosition);
            Gizmos.DrawWireSphere(targetPosition, 0.2f);

            // Draw camera-target connection
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(referenceCamera.transform.position, transform.position);
        }
    }
}
