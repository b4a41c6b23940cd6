/*
 * Orbits a Cinemachine camera around a target at a fixed distance. Mouse drag and one-finger drag
 * move target yaw and pitch, while the scroll wheel and a two-finger pinch move a target field of
 * view. SmoothDamp eases the current values toward those targets. Input is read in Update and
 * applied in LateUpdate, except that a single touch applies its rotation within Update. Everything
 * pauses while the static isVectorSelected flag is set, which lets other code stop the orbit.
 */
using Unity.Cinemachine;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PhysicsCameraOrbitController : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every instance; while true, Update and LateUpdate skip all
    /// input and movement.
    /// </summary>
    public static volatile bool isVectorSelected;

    public CinemachineCamera virtualCamera; // Assign via Inspector
    public Transform target;                // Object to orbit
    public float orbitSpeed = 5f;
    public float distance = 10f;
    /// <summary>
    /// x is the minimum and y the maximum pitch in degrees, applied to _targetY; the next field
    /// limits yaw the same way.
    /// </summary>
    public Vector2 verticalRotationLimits = new Vector2(-30f, 60f);
    public Vector2 horizontalRotationLimits = new Vector2(-45f, 45f);
    public bool limitVerticalRotation = true;
    public bool limitHorizontalRotation = true;
    public float zoomSpeed = 10f;
    public float touchZoomSpeed = 0.1f;
    /// <summary>
    /// Clamp range for the target field of view, in degrees.
    /// </summary>
    public float minZoom = 10f;
    public float maxZoom = 60f;
    /// <summary>
    /// Used only for field-of-view easing; rotation uses smoothTimeX and smoothTimeY.
    /// </summary>
    public float smoothTime = 0.2f;
    [SerializeField] float smoothTimeX = 0.3f;
    [SerializeField] float smoothTimeY = 0.3f;

    // Reactive Skybox Variables
    [SerializeField] public bool useSkybox = false;
    // Private fields for tracking angles and velocities
    private Camera _camera;
    /// <summary>
    /// Smoothed yaw (_currentX) and pitch (_currentY); input moves _targetX and _targetY instead.
    /// </summary>
    private float _currentX;
    private float _currentY;
    /// <summary>
    /// Roll, set only from initCameraPosition.z and used only by ApplySmoothRotation.
    /// </summary>
    private float _currentZ = 0f;
    private bool _isDragging = false;
    private float _targetZoom;
    private float _zoomVelocity;
    private float _targetX;
    private float _targetY;
    private float _velocityX;
    private float _velocityY;
    Vector2 _velocity;
    /// <summary>
    /// Read as starting angles rather than a position: x is yaw, y is pitch and z is roll.
    /// </summary>
    public Vector3 initCameraPosition;
    public Vector3 initCameraRotation;


    void Start()
    {
        _camera = Camera.main;

        // Initialize zoom from the camera
        if (virtualCamera != null)
        {
            // Seeding the target from the lens keeps the first ApplySmoothZoom from pulling the
            // field of view toward 0.
            _targetZoom = virtualCamera.Lens.FieldOfView;
        }
    }

    private void OnEnable()
    {
        _isDragging = false;

        // Only the current angles reset; the targets keep their values, so the camera eases from
        // these angles back to the last targets (0 and 0 on first enable).
        _currentX = initCameraPosition.x;
        _currentY = initCameraPosition.y;
        _currentZ = initCameraPosition.z;
    }
    void Update()
    {
        if (!isVectorSelected)
        {
            HandleMouseZoom();
            HandleTouchZoom();
            HandleInpute();
            HandleTouchRotation();
        }

    }

    void LateUpdate()
    {
        if (!isVectorSelected)
        {
            ApplySmoothZoom();
            // A single finger's rotation is smoothed and applied in Update already.
            if (Input.touchCount != 1) ApplySmoothRotation();
        }
    }

    void HandleInpute()
    {
        // Press and release toggle dragging, so a drag continues wherever the pointer goes until
        // the button is released.
        if (Input.GetMouseButtonDown(0))
        {
            _isDragging = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
        }

        if (!_isDragging) return;

        // Mouse Y is subtracted, so dragging up lowers the pitch target; for example, an axis
        // value of 0.4 at orbitSpeed 5 moves 2 degrees.
        _targetX += Input.GetAxis("Mouse X") * orbitSpeed;
        _targetY -= Input.GetAxis("Mouse Y") * orbitSpeed;


        if (limitVerticalRotation)
        {
            // Clamping after each change keeps targets within limits while the limits are on.
            _targetY = Mathf.Clamp(_targetY, verticalRotationLimits.x, verticalRotationLimits.y);
        }

        if (limitHorizontalRotation)
        {
            _targetX = Mathf.Clamp(_targetX, horizontalRotationLimits.x, horizontalRotationLimits.y);
        }
    }

    void HandleTouchRotation()
    {
        if (Input.touchCount == 1) // Single-finger touch for dragging
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                // Pixel deltas are scaled by orbitSpeed × 0.05; for example, 20 px at speed 5
                // turns 5 degrees.
                _targetX += touch.deltaPosition.x * orbitSpeed * 0.05f;
                _targetY -= touch.deltaPosition.y * orbitSpeed * 0.05f;

                if (limitVerticalRotation)
                {
                    _targetY = Mathf.Clamp(_targetY, verticalRotationLimits.x, verticalRotationLimits.y);
                }

                if (limitHorizontalRotation)
                {
                    _targetX = Mathf.Clamp(_targetX, horizontalRotationLimits.x, horizontalRotationLimits.y);
                }
            }

            // LateUpdate skips its own step while one finger is down, so the smoothing steps once per
            // frame; roll is dropped here.
            _currentX = Mathf.SmoothDamp(_currentX, _targetX, ref _velocityX, smoothTimeX);
            _currentY = Mathf.SmoothDamp(_currentY, _targetY, ref _velocityY, smoothTimeY);

            Quaternion rotation = Quaternion.Euler(_currentY, _currentX, 0f);
            // The camera sits distance units back along the rotated forward axis and looks at the
            // target.
            Vector3 position = target.position - (rotation * Vector3.forward * distance);

            virtualCamera.transform.position = position;
            virtualCamera.transform.rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    void HandleMouseZoom()
    {
        float scrollData = Input.GetAxis("Mouse ScrollWheel");
        if (scrollData == 0f) return;

        // Scrolling up narrows the field of view, zooming in; for example, 0.1 × 10 gives 1
        // degree.
        _targetZoom -= scrollData * zoomSpeed;
        _targetZoom = Mathf.Clamp(_targetZoom, minZoom, maxZoom);
    }

    void HandleTouchZoom()
    {
        // Only exactly two touches pinch; one touch rotates instead.
        if (Input.touchCount != 2) return;

        Touch touch0 = Input.GetTouch(0);
        Touch touch1 = Input.GetTouch(1);

        // Calculate previous positions
        Vector2 prevPos0 = touch0.position - touch0.deltaPosition;
        Vector2 prevPos1 = touch1.position - touch1.deltaPosition;

        // Compute distance between touches in previous & current frames
        float prevDistance = (prevPos0 - prevPos1).magnitude;
        float currentDistance = (touch0.position - touch1.position).magnitude;
        // Positive when the fingers close in, so pinching widens the view; for example, 200 to 150
        // px at 0.1 adds 5 degrees.
        float delta = prevDistance - currentDistance;

        // Apply zoom adjustments
        _targetZoom += delta * touchZoomSpeed;
        _targetZoom = Mathf.Clamp(_targetZoom, minZoom, maxZoom);
    }

    void ApplySmoothZoom()
    {
        if (!virtualCamera) return;

        float currentZoom = virtualCamera.Lens.FieldOfView;
        // _zoomVelocity carries SmoothDamp's state between frames.
        virtualCamera.Lens.FieldOfView = Mathf.SmoothDamp(currentZoom, _targetZoom, ref _zoomVelocity, smoothTime);
    }

    void ApplySmoothRotation()
    {
        // Needs both the target and the camera; rotation waits until both are assigned.
        if (!target || !virtualCamera) return;

        _currentX = Mathf.SmoothDamp(_currentX, _targetX, ref _velocityX, smoothTimeX);
        _currentY = Mathf.SmoothDamp(_currentY, _targetY, ref _velocityY, smoothTimeY);

        // Unlike the touch path, this includes roll from _currentZ.
        Quaternion rotation = Quaternion.Euler(_currentY, _currentX, _currentZ);
        Vector3 position = target.position - (rotation * Vector3.forward * distance);

        virtualCamera.transform.position = position;
        virtualCamera.transform.rotation = Quaternion.LookRotation(target.position - position);
    }

    bool IsPointerOverUI()
    {
        // Without an EventSystem, nothing counts as UI.
        if (!EventSystem.current) return false;

        if (EventSystem.current.IsPointerOverGameObject()) return true;

        // Touches are checked by fingerId because the parameterless call covers the mouse pointer.
        if (Input.touchCount > 0)
            return Input.touches.Any(touch => EventSystem.current.IsPointerOverGameObject(touch.fingerId));

        return false;
    }

    public void ApplySkyboxOrBackground()
    {
        // Acts on the Camera.main cached in Start; if _camera is null, the call does nothing.
        if (useSkybox)
        {
            if (!_camera) return;
            _camera.clearFlags = CameraClearFlags.Skybox;
        }
        else
        {
            if (!_camera) return;
            _camera.clearFlags = CameraClearFlags.SolidColor;
        }
    }
}
