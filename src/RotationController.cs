/*
 * Shifts the Target Offset of a Cinemachine rotation composer with right-mouse drags and
 * one-finger touch drags, which changes where the camera aims. Update does nothing until Start has
 * found the composer on the camera's Aim stage. Mouse and touch share the isRotating flag. Each
 * move adds the screen delta since the last frame, times a sensitivity.
 */
using Unity.Cinemachine;
using UnityEngine;

public class RotationController : MonoBehaviour
{
    public CinemachineCamera camera;
    
    public float mouseSensitivity = 0.1f;
    public float touchSensitivity = 0.2f;
    
    private CinemachineRotationComposer composer;
    private Vector2 lastTouchPos;
    private Vector2 lastMousePos;
    public bool isRotating ;
    
    void Start()
    {
        if (GetComponent<Camera>() != null)
        {
            composer = camera.GetCinemachineComponent(CinemachineCore.Stage.Aim)
                as CinemachineRotationComposer;
        }
    }

    void Update()
    {
        if (composer == null) return;
        HandleMouseRotation();
        HandleTouchRotation();
    }
    
    void HandleMouseRotation()
    {
        if (Input.GetMouseButtonDown(1))
        {
            lastMousePos = Input.mousePosition;
            isRotating = true;
        }
        else if (Input.GetMouseButton(1) && isRotating)
        {
            // The delta runs from the last frame's position, so over a whole drag the offset
            // changes by the total drag distance times the sensitivity.
            Vector2 delta = (Vector2)Input.mousePosition - lastMousePos;
            ApplyRotation(delta, false);
            lastMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(1))
        {
            isRotating = false;
        }
    }

    void HandleTouchRotation()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                lastTouchPos = touch.position;
                isRotating = true;
            }
            else if (touch.phase == TouchPhase.Moved && isRotating)
            {
                Vector2 delta = touch.position - lastTouchPos;
                ApplyRotation(delta, true);
                lastTouchPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                isRotating = false;
            }
        }
    }

    void ApplyRotation(Vector2 delta, bool isTouch)
    {
        float sensitivity = isTouch ? touchSensitivity : mouseSensitivity;
        composer.TargetOffset.x += delta.x * sensitivity;
        // X follows the drag and Y is inverted, so a 50 pixel drag upward at 0.1 subtracts 5.
        // TargetOffset is a field, so its parts change in place.
        composer.TargetOffset.y -= delta.y * sensitivity;
    }
}
