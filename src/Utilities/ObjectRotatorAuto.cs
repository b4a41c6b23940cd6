/*
 * Spins this object at a constant rate while the car is running. It subscribes to the PhysicsCar
 * started, stopped and direction-changed events. Start and stop toggle isRotationActive, and a
 * direction change feeds its index through UpdateRotationDirection into the same ID-to-axis
 * mapping the tooltip lists. Update rotates around that axis only while active.
 */
using UnityEngine;

namespace Utilities
{
    public class ObjectRotatorAuto : MonoBehaviour
    {
        [Tooltip(" 0 : Vector3.forward; " +
                 "1 : Vector3.up; " +
                 "2 : Vector3.right; " +
                 "3 : Vector3.left; " +
                 "4 : Vector3.down; " +
                 "5 : Vector3.back; " +
                 "6 : Vector3.zero;")]
        [SerializeField] private int directionID;
        [SerializeField] private float rotatingSpeed = 100f;
        [SerializeField] private bool isRotationActive;
        [SerializeField] private Vector3 objectsRotationDirection;

        private void Start()
        {
            // Static events hold this instance until OnDestroy unsubscribes it.
            PhysicsCar.OnCarStarted += PhysicsCar_OnCarStarted;
            PhysicsCar.OnCarStopped += PhysicsCar_OnCarStopped;
            PhysicsCar.OnCarDirectionChanged += PhysicsCar_OnCarDirectionChanged;
            // Zeroing first means an ID outside 0–6 at start leaves the object without an axis,
            // since SetRotationDirection ignores unknown IDs.
            objectsRotationDirection = Vector3.zero;
            SetRotationDirection();
        }

        private void OnDestroy()
        {
            PhysicsCar.OnCarStarted -= PhysicsCar_OnCarStarted;
            PhysicsCar.OnCarStopped -= PhysicsCar_OnCarStopped;
            PhysicsCar.OnCarDirectionChanged -= PhysicsCar_OnCarDirectionChanged;
        }

        /// <summary>
        /// The event's index is used as a directionID as is, so the car's direction numbering must
        /// match this switch.
        /// </summary>
        private void PhysicsCar_OnCarDirectionChanged(int directionIndex)
        {
            UpdateRotationDirection(directionIndex);
        }

        // Method to set rotation direction based on directionID
        private void SetRotationDirection()
        {
            // Unknown IDs fall through and keep the previous axis; ID 6 stops visible spinning
            // even while rotation is active.
            switch (directionID)
            {
                case 0:
                    objectsRotationDirection = Vector3.forward;
                    break;
                case 1:
                    objectsRotationDirection = Vector3.up;
                    break;
                case 2:
                    objectsRotationDirection = Vector3.right;
                    break;
                case 3:
                    objectsRotationDirection = Vector3.left;
                    break;
                case 4:
                    objectsRotationDirection = Vector3.down;
                    break;
                case 5:
                    objectsRotationDirection = Vector3.back;
                    break;
                case 6:
                    objectsRotationDirection = Vector3.zero;
                    break;
            }
        }

        // Method to dynamically update the direction at runtime
        public void UpdateRotationDirection(int rotationDirectionID)
        {
            directionID = rotationDirectionID;
            SetRotationDirection(); // Update direction vector
        }
        
        private void PhysicsCar_OnCarStopped()
        {
            isRotationActive = false;
        }

        private void PhysicsCar_OnCarStarted()
        {
            isRotationActive = true;
        }

        private void Update()
        {
            if (!isRotationActive) return;
            // Rotate works in local space here, so with ID 1 and speed 100 the object turns 100
            // degrees per second around its own up axis, independent of frame rate.
            transform.Rotate(objectsRotationDirection * Time.deltaTime * rotatingSpeed);
        }
    }
}
