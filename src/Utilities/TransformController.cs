/*
 * Lets the mouse rotate or drag this object: pressing the rotate or move button, optionally only
 * over a given collider, starts a drag that ends when that button is released. Each frame, mouse
 * deltas past the deadzone either add to a clamped Euler offset applied on top of a stored base
 * rotation, or shift the position along the pivot's axes. RecenterRotationReference makes the
 * current rotation the new base and resets the offset.
 */
using UnityEngine;

namespace Utilities
{
    public class TransformController : MonoBehaviour
    {
        [Header("Enable/Buttons")]
        public bool enableRotation = true;
        public bool enableMovement = true;
        public int rotateMouseButton = 0; // Mouse button for rotation (0 = left click)
        public int moveMouseButton = 1; // Mouse button for movement (1 = right click)

        [Header("Rotation Settings")]
        public bool rotateX = true;
        public bool rotateY = true;
        public bool rotateZ = false;
        public float rotationSensitivity = 3f;
        public Vector3 maxRotationDegrees = new Vector3(45f, 45f, 0f);
        
        [Header("Movement Settings")]
        public bool moveX = true;
        public bool moveY = false;
        public bool moveZ = true;
        public float moveSensitivity = 0.01f;
        
        [Header("Tuning")]
        public float mouseDeadzone = 0.001f;
        
        [Header("References")]
        public Collider interactionCollider; // Collider for the object to interact with
        public Transform pivot;

        /// <summary>
        /// Total Euler offset in degrees from startRotation; clamping this total, not each frame's
        /// change, keeps the object within the limits around its base.
        /// </summary>
        private Vector3 accumulatedRotation;
        private Quaternion startRotation;
        private bool isRotating;
        private bool isMoving;
        private Camera cam;
        
        void Start()
        {
            // Camera.main may be null here; IsPointerOverCollider looks it up again when needed.
            cam = Camera.main;
            
            if (pivot == null)
            {
                // With no pivot set, movement follows this object's own axes.
                pivot = transform;
            }
            
            startRotation = transform.localRotation;
            accumulatedRotation = Vector3.zero;
        }

        #region RotationAndMovement
        void Update()
        {
            // Begin and end are checked first, so the frame of the press already applies mouse
            // deltas.
            HandleMouseBeginEnd();
            
            float mouseX = Input.GetAxis("Mouse X");
            float mouseY = Input.GetAxis("Mouse Y");
            
            if (isRotating && enableRotation)
            {
                // Either axis passing the deadzone is enough; if the same button drives both
                // modes, rotation and movement run on the same deltas.
                if (Mathf.Abs(mouseX) > mouseDeadzone || Mathf.Abs(mouseY) > mouseDeadzone)
                {
                    ApplyRotation(mouseX, mouseY);
                }
            }
            
            if (isMoving && enableMovement)
            {
                if (Mathf.Abs(mouseX) > mouseDeadzone || Mathf.Abs(mouseY) > mouseDeadzone)
                {
                    ApplyMovement(mouseX, mouseY);
                }
            }
        }

        void HandleMouseBeginEnd()
        {
            if (Input.GetMouseButtonDown(rotateMouseButton) && enableRotation)
            {
                // With no collider, any press anywhere starts the drag.
                if (interactionCollider == null || IsPointerOverCollider(interactionCollider))
                {
                    isRotating = true;
                }
            }
            // Release always ends the drag, wherever the pointer is and whatever the enable flags
            // are.
            if (Input.GetMouseButtonUp(rotateMouseButton))
            {
                isRotating = false;
            }
            if (Input.GetMouseButtonDown(moveMouseButton) && enableMovement)
            {
                if (interactionCollider == null || IsPointerOverCollider(interactionCollider))
                {
                    isMoving = true;
                }
            }
            if (Input.GetMouseButtonUp(moveMouseButton))
            {
                isMoving = false;
            }
        }

        bool IsPointerOverCollider(Collider col)
        {
            if (!cam) cam = Camera.main;
            if (!cam) return false;
            
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            // Tests only this collider, so other objects in front of it do not block the hit.
            return col.Raycast(ray, out _, Mathf.Infinity); // Do a raycast until intersect and check for collision
        }

        void ApplyRotation(float mouseX, float mouseY)
        {
            // Moving the mouse up gives a negative pitch; roll, when on, is driven by the same
            // vertical motion.
            accumulatedRotation.x += rotateX ? -mouseY * rotationSensitivity : 0f;
            accumulatedRotation.y += rotateY ? mouseX * rotationSensitivity : 0f;
            accumulatedRotation.z += rotateZ ? -mouseY * rotationSensitivity : 0f;

            // Example: limit 45, total 44, mouse Y -1 at sensitivity 3 gives 47, clamped to 45. An
            // axis with a limit of 0 stays at 0 even when its toggle is on.
            accumulatedRotation.x = Mathf.Clamp(accumulatedRotation.x, -maxRotationDegrees.x, maxRotationDegrees.x);
            accumulatedRotation.y = Mathf.Clamp(accumulatedRotation.y, -maxRotationDegrees.y, maxRotationDegrees.y);
            accumulatedRotation.z = Mathf.Clamp(accumulatedRotation.z, -maxRotationDegrees.z, maxRotationDegrees.z);

            Quaternion pitchYawRoll = Quaternion.Euler(accumulatedRotation);
            // The offset multiplies on the right, so it turns about the object's axes as they were
            // at the base rotation.
            transform.localRotation = startRotation * pitchYawRoll;
        }

        void ApplyMovement(float mouseX, float mouseY)
        {
            Vector3 movementInput = Vector3.zero;
            
            if (moveX)
            {
                movementInput += Vector3.right * mouseX * moveSensitivity;
            }
            if (moveY)
            {
                movementInput += Vector3.up * mouseY * moveSensitivity;
            }
            if (moveZ)
            {
                // Vertical mouse motion drives Y and Z alike, so with both enabled the object
                // moves diagonally.
                movementInput += Vector3.forward * mouseY * moveSensitivity;
            }
            
            // Apply movement relative to pivot's orientation
            if (pivot != null)
            {
                // The delta is turned into world space by the pivot's rotation and scale before
                // being added.
                transform.position += pivot.TransformDirection(movementInput);
            }
            else
            {
                transform.position += movementInput;
            }
        }
        #endregion

        #region Buttons
        public void RecenterRotationReference()
        {
            // Rotation limits are measured from this new base from now on.
            startRotation = transform.localRotation;
            accumulatedRotation = Vector3.zero;
        }

        public void ToggleRotation(bool state)
        {
            enableRotation = state;
        }
        
        public void ToggleMovement(bool state)
        {
            enableMovement = state;
        }
        #endregion
    }
}
