/*
 * Keeps this object at a set distance from an anchor transform, held exactly at it, no farther
 * than it, or no nearer than it, after other objects have moved each frame. LateUpdate measures
 * the offset from the anchor, picks a target point for the current constraint mode, then either
 * jumps there or eases there through SmoothDamp with extra exponential decay of a velocity kept
 * between frames. The public setters change the anchor, distance, mode and spring flag while
 * running.
 */
using UnityEngine;

namespace Utilities
{
    public class AnchorOrbitController : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Transform anchor;

        [Header("Constraint Settings")]
        [SerializeField] private float distance = 2f;
        [SerializeField] private ConstraintMode constraintMode = ConstraintMode.MaxDistance;

        [SerializeField] private bool useSpringEffect = false;
        [Header("Spring Settings (if enabled)")]
        [SerializeField] private float springStrength = 5f;
        [SerializeField] private float damping = 2f;

        /// <summary>
        /// SmoothDamp velocity carried from frame to frame; it only changes while the spring is on.
        /// </summary>
        private Vector3 velocity;

        void Start()
        {
            if (anchor == null)
            {
                Debug.LogError("AnchorOrbitController: No anchor assigned!");
                // Disabling the component stops LateUpdate; assigning an anchor later through
                // SetAnchor does not re-enable it.
                enabled = false;
                return;
            }
        }

        void LateUpdate()
        {
            if (anchor == null) return;
            
            Vector3 direction = transform.position - anchor.position;
            float currentDistance = direction.magnitude;

            Vector3 targetPosition = transform.position;

            switch (constraintMode)
            {
                case ConstraintMode.FixedDistance:
                    // Example: anchor at the origin, object at (3,4,0), distance 2 gives a current
                    // distance of 5 and a target of (1.2,1.6,0). If the object sits exactly on the
                    // anchor, the normalized direction is zero and the target is the anchor
                    // itself.
                    targetPosition = anchor.position + direction.normalized * distance;
                    break;
                case ConstraintMode.MaxDistance:
                    if (currentDistance > distance)
                        targetPosition = anchor.position + direction.normalized * distance;
                    break;
                case ConstraintMode.MinDistance:
                    if (currentDistance < distance)
                        targetPosition = anchor.position + direction.normalized * distance;
                    break;
            }

            // Apply spring effect if enabled
            if (useSpringEffect)
            {
                // Smooth time is the inverse of springStrength, so 5 gives 0.2 seconds;
                // springStrength must be above zero for this to be a finite time.
                transform.position = Vector3.SmoothDamp(
                    transform.position, 
                    targetPosition, 
                    ref velocity, 
                    1f/springStrength, 
                    Mathf.Infinity, 
                    Time.deltaTime
                );
                // Extra decay on top of SmoothDamp: damping 2 at 0.02 seconds per frame scales the
                // velocity by about 0.96 each frame.
                velocity *= Mathf.Exp(-damping * Time.deltaTime);
            }
            else
            {
                transform.position = targetPosition;
            }
        }
        

        public void SetAnchor(Transform newAnchor)
        {
            anchor = newAnchor;
        }

        public void SetDistance(float newDistance)
        {
            distance = newDistance;
        }

        public void ToggleSpring(bool enabled)
        {
            useSpringEffect = enabled;
        }

        public void SetConstraintMode(ConstraintMode mode)
        {
            constraintMode = mode;
        }
        public enum ConstraintMode
        {
            FixedDistance,
            MaxDistance,
            MinDistance
        }
    }
}
