/*
 * Lets the user drag 3D objects with the first touch, or with the left mouse button when no touch
 * is present. A press raycasts from the main camera and selects the hit object only if it has a
 * DraggableObject. While held, the object follows the pointer on a plane at its original screen
 * depth, keeping the grab offset. On release a second raycast looks for a Container to receive the
 * object; otherwise the object is told to return to its start. selectedObject, zDepth and offset
 * are set on selection and read by every later drag and drop step.
 */
using UnityEngine;

namespace LanleVo
{
    public class DragDrop3D : MonoBehaviour
    {
        private Camera mainCamera;
        private Transform selectedObject;
        /// <summary>
        /// World-space gap between the object and the pointer at grab time, added on every drag so
        /// the object does not jump to the pointer.
        /// </summary>
        private Vector3 offset;
        /// <summary>
        /// Screen-space depth of the object when it was grabbed; all pointer positions are
        /// projected back to this depth.
        /// </summary>
        private float zDepth;

        private void Start()
        {
            // Cached once, so a camera tagged MainCamera must exist by Start or every raycast here
            // will fail.
            mainCamera = Camera.main;
        }

        private void Update()
        {
            if (Input.touchSupported && Input.touchCount > 0)
            {
                HandleTouchInput();
            }
            else
            {
                HandleMouseInput();
            }
        }

        private void HandleMouseInput()
        {
            // The else-if chain means the press frame only selects, even though the button also
            // counts as held that frame.
            if (Input.GetMouseButtonDown(0))
            {
                TrySelectObject(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0) && selectedObject != null)
            {
                DragObject(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0) && selectedObject != null)
            {
                TryDropObject();
            }
        }

        private void HandleTouchInput()
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    TrySelectObject(touch.position);
                    break;
                case TouchPhase.Moved:
                    if (selectedObject != null)
                    {
                        DragObject(touch.position);
                    }
                    break;
                case TouchPhase.Ended:
                    if (selectedObject != null)
                    {
                        TryDropObject();
                    }
                    break;
            }
        }

        private void TrySelectObject(Vector3 inputPosition)
        {
            Ray ray = mainCamera.ScreenPointToRay(inputPosition);
            // Objects without a DraggableObject are ignored, leaving any previous selection
            // unchanged.
            if (Physics.Raycast(ray, out RaycastHit hit) && hit.collider != null && hit.transform.GetComponent<DraggableObject>() != null)
            {
                selectedObject = hit.transform;
                zDepth = mainCamera.WorldToScreenPoint(selectedObject.position).z;
                // Example: object at (0,0,5), pointer maps to (0.2,0.1,5), offset becomes
                // (-0.2,-0.1,0).
                offset = selectedObject.position - GetWorldPosition(inputPosition);
            }
        }

        private void DragObject(Vector3 inputPosition)
        {
            if (selectedObject != null)
            {
                Vector3 newPosition = GetWorldPosition(inputPosition) + offset;
                selectedObject.position = newPosition;
            }
        }

        private void TryDropObject()
        {
            if (selectedObject != null)
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                // The dragged object sits under the pointer, so it is on the Ignore Raycast layer
                // while the ray looks for a container behind it.
                int layer = selectedObject.gameObject.layer;
                selectedObject.gameObject.layer = 2;
                bool hitSomething = Physics.Raycast(ray, out RaycastHit hit);
                // The original layer is put back before acting on the hit, so the object keeps its
                // layer after the drop.
                selectedObject.gameObject.layer = layer;
                if (hitSomething)
                {
                    // Any hit that is not a Container sends the object back, the same as a miss.
                    if (hit.collider != null && hit.transform.GetComponent<Container>() != null)
                    {
                        hit.transform.GetComponent<Container>().AddObject(selectedObject);
                    }
                    else
                    {
                        selectedObject.GetComponent<DraggableObject>().ResetPosition();
                    }
                }
                else
                {
                    selectedObject.GetComponent<DraggableObject>().ResetPosition();
                }
                // Cleared after each drop, so the next press must select again.
                selectedObject = null;
            }
        }

        private Vector3 GetWorldPosition(Vector3 inputPosition)
        {
            // Uses zDepth from the last selection, keeping dragged objects at a constant distance
            // from the camera.
            Vector3 screenPoint = new Vector3(inputPosition.x, inputPosition.y, zDepth);
            return mainCamera.ScreenToWorldPoint(screenPoint);
        }
    }
}
