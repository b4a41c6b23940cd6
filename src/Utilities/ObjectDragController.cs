/*
 * Lets the player drag this object with the mouse or the first touch, on a plane at the object's
 * screen depth. StartDragging records that depth and the grab offset. DragObject runs each frame
 * while input is held, and StopDragging ends the drag and raises OnDragEnd. Each step eases toward
 * the pointer on the allowed axes and is kept only if a raycast along it hits nothing in
 * collisionMask; otherwise the object snaps back to the last accepted position.
 */
using UnityEngine;

namespace Utilities
{
    [RequireComponent(typeof(Collider))]
    public class ObjectDragController : MonoBehaviour
    {
        [Header("Axis Constraints")]
        public bool allowX = true;
        public bool allowY = true;
        public bool allowZ = true;

        [Header("Movement Settings")]
        public float dragSpeed = 10f;
        public LayerMask collisionMask = ~0;

        [Header("Optional Rigidbody Settings")]
        public bool useRigidbodyIfAvailable = true;
        public RigidbodyInterpolation interpolation = RigidbodyInterpolation.Interpolate;
        public CollisionDetectionMode collisionDetection = CollisionDetectionMode.ContinuousDynamic;
        public bool isKinematicWhileIdle = true;

        public Camera mainCamera;
        public bool useGravity = false;

        private Rigidbody rb;
        private bool hasRigidbody;
        private Vector3 offset;
        private bool isDragging;
        private float zDepth;

        private Vector3 lastValidPosition;

        /// <summary>
        /// These events are static, so every instance raises the same ones and listeners tell
        /// objects apart by the Transform passed in; OnDrag, by contrast, belongs to this instance
        /// alone.
        /// </summary>
        public static System.Action<Transform> OnDragEnd;
        public static System.Action<Transform> OnDragEndWithBlock;
        public static System.Action OnDragging;
        public System.Action OnDrag;

        void Awake()
        {
            rb = GetComponent<Rigidbody>();
            hasRigidbody = rb != null;

            if (hasRigidbody && useRigidbodyIfAvailable)
            {
                rb.useGravity = useGravity;
                rb.interpolation = interpolation;
                rb.collisionDetectionMode = collisionDetection;
                rb.isKinematic = isKinematicWhileIdle;
            }

            // Falls back to the camera tagged MainCamera when none is set in the Inspector; every
            // screen-to-world conversion below uses this field.
            if (mainCamera == null)
                mainCamera = Camera.main;
        }

        void OnMouseDown()
        {
            StartDragging(Input.mousePosition);
        }

        void OnMouseUp()
        {
            StopDragging();
        }

        void Update()
        {
            if (isDragging && Input.GetMouseButton(0))
            {
                DragObject(Input.mousePosition);
            }

            // Mobile support
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = mainCamera.ScreenPointToRay(touch.position);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // The raycast has no layer mask and only the nearest hit counts, so a
                        // touch starts a drag only when this object is the first collider under
                        // the finger.
                        if (Physics.Raycast(ray, out RaycastHit hit))
                        {
                            if (hit.transform == transform)
                            {
                                StartDragging(touch.position);
                            }
                        }
                        break;

                    case TouchPhase.Moved:
                        if (isDragging)
                        {
                            DragObject(touch.position);
                        }
                        break;

                    case TouchPhase.Ended:
                        // A first-touch end stops this object's drag, if the touch started one.
                        if (isDragging)
                        {
                            StopDragging();
                        }
                        break;
                }
            }
        }

        void StartDragging(Vector3 inputPos)
        {
            isDragging = true;
            if (hasRigidbody && useRigidbodyIfAvailable)
                rb.isKinematic = false;

            // The z of a screen point is its distance from the camera, so reusing this depth in
            // DragObject keeps the object on the same depth plane for the whole drag.
            zDepth = mainCamera.WorldToScreenPoint(transform.position).z;
            Vector3 worldPos = mainCamera.ScreenToWorldPoint(new Vector3(inputPos.x, inputPos.y, zDepth));
            // Keeping the gap between the object and the grab point stops the object from jumping
            // so that its pivot sits under the pointer.
            offset = transform.position - worldPos;

            lastValidPosition = transform.position;
        }

        void StopDragging()
        {
            isDragging = false;
            if (hasRigidbody && useRigidbodyIfAvailable && isKinematicWhileIdle)
                rb.isKinematic = true;
            // Raised on this object's mouse-up, or on a touch end while it is dragged.
            OnDragEnd?.Invoke(transform);
        }

        void DragObject(Vector3 inputPos)
        {
            Vector3 mousePos = new Vector3(inputPos.x, inputPos.y, zDepth);
            Vector3 targetPos = mainCamera.ScreenToWorldPoint(mousePos) + offset;

            Vector3 currentPos = transform.position;

            // Mathf.Lerp clamps its factor to 0..1, so each frame covers deltaTime*dragSpeed of
            // the remaining gap: at 60 fps and dragSpeed 10 that is about 0.17, and at frame times
            // of 0.1 s or more the object reaches the target at once. Disallowed axes keep their
            // current value.
            if (allowX) currentPos.x = Mathf.Lerp(transform.position.x, targetPos.x, Time.deltaTime * dragSpeed);
            if (allowY) currentPos.y = Mathf.Lerp(transform.position.y, targetPos.y, Time.deltaTime * dragSpeed);
            if (allowZ) currentPos.z = Mathf.Lerp(transform.position.z, targetPos.z, Time.deltaTime * dragSpeed);

            Vector3 moveDir = (currentPos - transform.position);
            // The step is tested with a ray from the current position along the move, 0.01 units
            // longer than the step, so a collider just past the new spot also blocks it.
            float moveDist = moveDir.magnitude;

            // Raycast to check collision
            if (Physics.Raycast(transform.position, moveDir.normalized, moveDist + 0.01f, collisionMask))
            {
                // Blocked, revert to last valid
                OnDragEndWithBlock?.Invoke(transform);
                // On a block the object returns to the last accepted position and
                // OnDragEndWithBlock fires; this repeats on every frame the ray stays blocked, and
                // the early return skips OnDragging and OnDrag.
                if (hasRigidbody && useRigidbodyIfAvailable)
                    rb.MovePosition(lastValidPosition);
                else
                    transform.position = lastValidPosition;
                return;
            }
            else
            {
                // Valid move
                if (hasRigidbody && useRigidbodyIfAvailable)
                    rb.MovePosition(currentPos);
                else
                    transform.position = currentPos;

                lastValidPosition = currentPos; // update last valid
            }
            OnDragging?.Invoke();
            OnDrag?.Invoke();
        }
    }

}
