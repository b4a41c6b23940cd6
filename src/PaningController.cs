/*
 * Pans a Cinemachine camera by changing the Target Offset of its position composer, from a held
 * middle mouse button or a two-finger drag. Start looks up the composer once, and Update does
 * nothing without it. Both kinds of input turn screen deltas into movement along the camera's
 * right and up axes. That movement is added to the offset, and X and Y are clamped to the min and
 * max fields.
 */
using Unity.Cinemachine;
using UnityEngine;

public class PaningController : MonoBehaviour
{
    public CinemachineCamera camera;

    public float panSpeed = 0.005f;
    public float touchPanSpeed = 0.01f;
    public float minX = -2f;
    public float maxX = 2f;
    public float minY = -1f;
    public float maxY = 1f;
    
    private CinemachinePositionComposer composer;
    private Vector2 lastTouchPos;
    private Vector2 _lastMousePos;
    public bool isPanning;

    void Start()
    {
        if (camera != null)
        {
            composer = camera.GetCinemachineComponent(CinemachineCore.Stage.Body)
                as CinemachinePositionComposer;
        }
    }

    void Update()
    {
        if (composer == null) return;

        HandleMousePan();
        HandleTouchPan();
    }

    void HandleTouchPan()
    {
        if (Input.touchCount == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            // Touch panning tracks the midpoint of the two fingers, so a pinch that spreads evenly
            // gives no pan.
            Vector2 touchMidPoint = (touch1.position + touch2.position) * 0.5f;

            // A new finger restarts tracking from the current midpoint, so the first move does not
            // jump.
            if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
            {
                lastTouchPos = touchMidPoint;
                isPanning = true;
                return;
            }

            // Touch panning needs isPanning true, which the two fingers' start sets; the mouse code
            // shares this flag.
            if ((touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) && isPanning)
            {
                Vector2 delta = touchMidPoint - lastTouchPos;
                ApplyPan(delta, true);
                lastTouchPos = touchMidPoint;
                return;
            }

            // Lifting or cancelling either finger ends the touch pan.
            if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended ||
                touch1.phase == TouchPhase.Canceled || touch2.phase == TouchPhase.Canceled)
            {
                isPanning = false;
            }
        }
    }

    void HandleMousePan()
    {
        if (Input.GetMouseButtonDown(2))
        {
            _lastMousePos = Input.mousePosition;
            isPanning = true;
            print(isPanning);
        }
        else if (Input.GetMouseButton(2) && isPanning)
        {
            // Deltas are screen pixels since the last frame; 100 pixels right at 0.005 moves the
            // offset 0.5 along the camera's left.
            Vector2 delta = (Vector2)Input.mousePosition - _lastMousePos;
            ApplyPan(delta, false);
            _lastMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(2))
        {
            isPanning = false;
        }
    }

    void ApplyPan(Vector2 delta, bool isTouch)
    {
        Vector3 offset = composer.TargetOffset;
        Vector3 right = camera.transform.right;
        Vector3 up = camera.transform.up;

        float speed = isTouch ? touchPanSpeed : panSpeed;
        // Only the world X and Y of the combined right and up movement are kept, so any Z part
        // from a tilted camera is dropped before clamping.
        Vector3 panAmount = (-delta.x * speed * right) + (-delta.y * speed * up);

        offset += new Vector3(panAmount.x, panAmount.y, 0);
        offset.x = Mathf.Clamp(offset.x, minX, maxX);
        offset.y = Mathf.Clamp(offset.y, minY, maxY);

        composer.TargetOffset = offset;
    }
}
