using UnityEngine;
using Script.NewInputSystem;

namespace Pelsatix
{
    public class GrabbableObject : MonoBehaviour
    {
        private Vector3 initialPosition;
        private Quaternion initialRotation;
        private bool isGrabbed;
        public Camera mainCamera;
        public CameraPanner CameraPanner;
        /// <summary>
        /// Static, so one flag freezes dragging for every GrabbableObject; any mouse release clears
        /// it.
        /// </summary>
        public static bool MoveStop = false;
        private void Start()
        {
            initialPosition = transform.position;
            initialRotation = transform.rotation;
            mainCamera = Camera.main;
            CameraPanner = FindFirstObjectByType<CameraPanner>();
        }

        private void Update()
        {
            // Detect mouse down
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

                // Only the first collider hit counts, so an object in front blocks grabbing this
                // one.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null && hit.collider.gameObject == gameObject)
                    {
                        isGrabbed = true;
                    }
                }
            }

            // Release always snaps back to the stored pose, even when this object was never
            // grabbed.
            if (Input.GetMouseButtonUp(0))
            {
                isGrabbed = false;
                transform.position = initialPosition;
                transform.rotation = initialRotation;
                MoveStop = false;
            }

            // Move the grabbed object with the mouse
            if (isGrabbed && !MoveStop)
            {
                Vector3 mousePosition = Input.mousePosition;
                // Uses the object's current camera depth so ScreenToWorldPoint lands on its plane.
                mousePosition.z = Mathf.Abs(mainCamera.WorldToScreenPoint(transform.position).z); // Maintain depth
                Vector3 worldPosition = mainCamera.ScreenToWorldPoint(mousePosition);
                // z is pinned to the start depth, so dragging moves only in x and y.
                transform.position = new Vector3(worldPosition.x, worldPosition.y, initialPosition.z); // Restrict to 2D
            }

            // Panning stays off while held so dragging does not also move the camera; it comes back
            // once the button is up, so another grabbable cannot turn it on during the drag.
            if(isGrabbed && CameraPanner)
                CameraPanner.enabled=false;
            else if (CameraPanner && !Input.GetMouseButton(0))
                CameraPanner.enabled = true;

        }

        public bool IsBeingGrabbed()
        {
            return isGrabbed;
        }

        /// <summary>
        /// Sets where the object returns on release; rotation still returns to its start value.
        /// </summary>
        public void updateOgPos(Vector3 newPos)
        {
            initialPosition = newPos;
        }
    }
}
