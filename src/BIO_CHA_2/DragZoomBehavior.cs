/*
 * Pans and zooms a Cinemachine camera by moving its transform directly, using either mouse or
 * touch input. Each frame Update runs the mouse handler and then the touch handler. Dragging moves
 * the camera opposite to the pointer, kept inside the X/Y bounds. The scroll wheel or a two-finger
 * pinch shifts the camera along Z, clamped between minZoom and maxZoom units behind the origin. No
 * input is handled until Start has cached the camera transform.
 */
using UnityEngine;
using Unity.Cinemachine;

namespace BIO_CHA_2
{
    public class DragZoomBehavior : MonoBehaviour
    {
        public CinemachineCamera virtualCamera; // Reference to the Virtual Camera
        public float moveSpeed = 0.1f; // Adjusted for mouse drag
        public float zoomSpeed = 5f;
        public float minZoom = 5f;
        public float maxZoom = 20f;
        public float minX = -10f, maxX = 10f, minY = -10f, maxY = 10f;

        /// <summary>
        /// Pointer position on screen from the previous frame; each drag frame measures its delta
        /// from here and then overwrites it.
        /// </summary>
        private Vector3 lastMousePosition;
        private Vector2 lastTouchPosition;
        /// <summary>
        /// Set on a touch's Began phase and cleared on Ended, Canceled or a pinch, so a Moved phase
        /// only pans when this finger's start position is known.
        /// </summary>
        private bool isTouching = false;
        private Transform cameraTransform; // Directly work with Transform

        void Start()
        {
            if (virtualCamera != null)
            {
                cameraTransform = virtualCamera.transform;
            }
            else
            {
                Debug.LogError("Virtual Camera is not assigned.");
            }
        }

        void Update()
        {
            // Stays null when no camera was assigned, which turns off all input handling.
            if (cameraTransform == null) return;

            HandleMouseInput();
            HandleTouchInput();
        }

        void HandleMouseInput()
        {
            // Mouse drag for panning
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePosition = Input.mousePosition;
            }
            if (Input.GetMouseButton(0))
            {
                Vector3 mouseDelta = Input.mousePosition - lastMousePosition;
                // The delta is negated so the view follows the drag; a 100-pixel rightward drag in
                // one frame at 60 fps moves the camera 100 × 0.1 × 0.0167 ≈ 0.17 units left.
                Vector3 move = new Vector3(-mouseDelta.x, -mouseDelta.y, 0) * moveSpeed * Time.deltaTime;
                cameraTransform.position += move;
                lastMousePosition = Input.mousePosition;

                // Clamp the position
                cameraTransform.position = new Vector3(
                    Mathf.Clamp(cameraTransform.position.x, minX, maxX),
                    Mathf.Clamp(cameraTransform.position.y, minY, maxY),
                    cameraTransform.position.z
                );
            }

            // Mouse scroll wheel for zooming
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            // Positive scroll raises z toward -minZoom and moves the camera closer; negative
            // scroll pulls it back.
            if (scroll != 0f)
            {
                ZoomCamera(scroll * zoomSpeed);
            }
        }

        void HandleTouchInput()
        {
            // Pan with one finger
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        lastTouchPosition = touch.position;
                        isTouching = true;
                        break;

                    case TouchPhase.Moved:
                        // Without this check, a Moved phase that follows a pinch would measure
                        // from a stale lastTouchPosition and make the camera jump.
                        if (isTouching)
                        {
                            Vector2 touchDelta = touch.position - lastTouchPosition;
                            Vector3 move = new Vector3(-touchDelta.x, -touchDelta.y, 0) * moveSpeed * Time.deltaTime;
                            cameraTransform.position += move;
                            lastTouchPosition = touch.position;

                            // Clamp the position
                            cameraTransform.position = new Vector3(
                                Mathf.Clamp(cameraTransform.position.x, minX, maxX),
                                Mathf.Clamp(cameraTransform.position.y, minY, maxY),
                                cameraTransform.position.z
                            );
                        }
                        break;

                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        isTouching = false;
                        break;
                }
            }

            // Pinch to zoom with two fingers
            if (Input.touchCount == 2)
            {
                // The one-finger pan ends here, so the finger left after the pinch needs a Began.
                isTouching = false;
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // deltaPosition is the movement since the last frame, so subtracting it gives
                // where each finger was one frame ago.
                Vector2 touchZeroPrev = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrev = touchOne.position - touchOne.deltaPosition;

                float prevTouchDeltaMag = (touchZeroPrev - touchOnePrev).magnitude;
                float currentTouchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                float deltaMagnitudeDiff = currentTouchDeltaMag - prevTouchDeltaMag;

                // Spreading the fingers gives a positive difference and moves the camera closer; a
                // 20-pixel widening gives 20 × 5 × 0.01 = 1 unit.
                ZoomCamera(deltaMagnitudeDiff * zoomSpeed * 0.01f); // Adjust zoom sensitivity for touch
            }
        }

        /// <summary>
        /// The clamp range is negated: with minZoom 5 and maxZoom 20, z stays within -20 to -5, so
        /// from z = -10 an increment of 0.5 gives -9.5, and any increment that would pass -5 stops
        /// there.
        /// </summary>
        void ZoomCamera(float increment)
        {
            if (cameraTransform != null)
            {
                // Adjust zoom in the z-axis only (for orthographic or perspective)
                float newZ = Mathf.Clamp(cameraTransform.position.z + increment, -maxZoom, -minZoom);
                cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, newZ);
            }
        }
    }

}
