/*
 * Orbits a Cinemachine camera around a target with mouse drag and one-finger touch, and zooms its
 * field of view with the scroll wheel and pinch. It can also pan the target itself. Update turns
 * input into target values (_targetX/_targetY angles, _targetZoom, _targetPos) and skips that
 * while the pointer is over UI. LateUpdate then eases the camera toward those values with
 * SmoothDamp and Lerp. Each frame it places the camera distance units from the target, aims it
 * there, and sets Camera.main's clear flags from useSkybox.
 */
using System.Linq;
using UnityEngine;
using Unity.Cinemachine;
using UnityEngine.EventSystems;

public class CameraOrbitController : MonoBehaviour
{
    public CinemachineCamera virtualCamera;
    public Transform target;
    
    [Header("Orbit Settings")]
    public float distance = 10f;
    public Vector2 verticalRotationLimits = new Vector2(-30f, 60f);
    public Vector2 horizontalRotationLimits = new Vector2(-45f, 45f);
    public bool limitVerticalRotation = true;
    public bool limitHorizontalRotation = true;
    
    [Header("Zoom Settings")]
    public float zoomSpeed = 10f;
    public float touchZoomSpeed = 0.1f;
    public float minZoom = 10f;
    public float maxZoom = 60f;
    
    [Header("Rotation Settings")]
    public float orbitSpeed = 5f;
    public float smoothTime = 0.1f;
    [SerializeField] private float smoothTimeX = 0.3f;
    [SerializeField] private float smoothTimeY = 0.3f;

    /// <summary>
    /// _currentX/_currentY are the eased yaw and pitch in degrees that place the camera;
    /// _targetX/_targetY are the values that input moves.
    /// </summary>
    private float _currentX;
    private float _currentY;
    private bool _isDragging;
    private Vector2 _smoothedTouchDelta;
    private Vector2 _touchDeltaVelocity;
    private float _targetZoom;
    private float _zoomVelocity;
    private float _targetX;
    private float _targetY;
    private float _velocityX;
    private float _velocityY;
    private Vector2 _velocity;
    
    [Header("Panning")]
    [SerializeField] private bool isPanningEnabled;
    [SerializeField] private float moveSpeed = 1;
    [SerializeField] private Vector2 xClamp = new Vector2(-5, 5);
    [SerializeField] private Vector2 yClamp = new Vector2(-5, 5);
    [SerializeField] private float panningSmoothTime = 20;
    [SerializeField] private bool limitHorizontalPanning = true;
    [SerializeField] private bool limitVerticalPanning = true;
    /// <summary>
    /// _targetPos is where the target transform is lerped while panning is enabled; it starts at
    /// the target's own position.
    /// </summary>
    private Vector3 _targetPos;
    
    private Camera _camera;
    [SerializeField] private bool useSkybox;

    private void Start()
    {
        if (target)
        {
            _targetPos = target.transform.position;
        }
        _camera = Camera.main;
        
        if (_camera)
        {
            _targetZoom = virtualCamera.Lens.FieldOfView;
        }
    }

    private void Update()
    {
        // Input over UI is ignored so dragging a slider or tapping a button does not also move the
        // camera; a left release there still ends an orbit drag.
        if (Input.GetMouseButtonUp(0))
            _isDragging = false;
        if (IsPointerOverUI())
            return;
        
        HandleMouseInput();
        HandleTouchInput();
        HandleZoom();
    }

    private void LateUpdate()
    {
        ApplySmoothZoom();
        ApplySmoothRotation();
        ApplySmoothPositionChange();
        ApplySkyboxOrBackground();
    }

    private void HandleMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _isDragging = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
        }
        
        // Move returns at once when panning is disabled, so this mouse pan only works with the
        // right or middle button held; the mouse axis deltas are scaled by 10.
        if (!isPanningEnabled || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            var delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) * 10;
            Move(delta);
        }
        
        // With two fingers down, touch handling owns pinch zoom and pan, so the drag orbit below
        // is skipped.
        if (Input.touchCount == 2) return;

        if (_isDragging && Input.touchCount <= 1)
        {
            // Yaw grows with horizontal mouse movement and pitch falls as the mouse moves up; for
            // example, Mouse X 0.5 with orbitSpeed 5 and deltaTime 0.02 adds 0.5 degrees.
            _targetX += Input.GetAxis("Mouse X") * orbitSpeed * Time.deltaTime * 10f;
            _targetY -= Input.GetAxis("Mouse Y") * orbitSpeed * Time.deltaTime * 10f;
            ClampRotation();
        }
    }

    private void HandleTouchInput()
    {

        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);
            
            if (touch.phase == TouchPhase.Moved)
            {
                // The raw finger delta in pixels is eased over smoothTime so one-finger orbit does
                // not jitter; it only updates in frames where the finger moved.
                _smoothedTouchDelta = Vector2.SmoothDamp(_smoothedTouchDelta, touch.deltaPosition,
                    ref _touchDeltaVelocity, smoothTime);
                _targetX += _smoothedTouchDelta.x * orbitSpeed * Time.deltaTime;
                _targetY -= _smoothedTouchDelta.y * orbitSpeed * Time.deltaTime;
                ClampRotation();
            }
        }
        else if (Input.touchCount == 2)
        {   
            HandleTouchZoom();
        }
    }

    private void HandleZoom()
    {
        var scrollInput = Input.GetAxis("Mouse ScrollWheel");
        if (scrollInput != 0)
        {
            // Scrolling up lowers the FOV, which zooms in; for example, FOV 40 with scroll 0.1 and
            // zoomSpeed 10 becomes 39.
            _targetZoom = Mathf.Clamp(_targetZoom - scrollInput * zoomSpeed, minZoom, maxZoom);
        }
    }

    private void HandleTouchZoom()
    {
        var touch1 = Input.GetTouch(0);
        var touch2 = Input.GetTouch(1);
        
        // Pinch acts only in frames where both fingers moved.
        if (touch1.phase != TouchPhase.Moved || touch2.phase != TouchPhase.Moved) return;
        
        var prevPos1 = touch1.position - touch1.deltaPosition;
        var prevPos2 = touch2.position - touch2.deltaPosition;
        var prevDist = (prevPos1 - prevPos2).magnitude;
        var currDist = (touch1.position - touch2.position).magnitude;
        // Fingers moving apart make prevDist smaller than currDist, so distDiff is negative and
        // the FOV drops; for example, a gap growing from 200 to 220 pixels with touchZoomSpeed 0.1
        // gives -2.
        var distDiff = (prevDist - currDist) * touchZoomSpeed;
        
        _targetZoom = Mathf.Clamp(_targetZoom + distDiff, minZoom, maxZoom);
        ApplySmoothZoom();
        
        // The average movement of the two fingers pans the target when panning is on.
        var delta = (touch1.deltaPosition + touch2.deltaPosition) * 0.5f;
        Move(delta);
    }

    private void Move(Vector2 delta)
    {
        if (!isPanningEnabled) return;
        
        // The delta is negated and scaled by moveSpeed per second in world X and Y; Z is never
        // changed.
        _targetPos += new Vector3(-delta.x ,-delta.y, 0) * 
                      (moveSpeed * Time.deltaTime);
        
        if (limitHorizontalPanning)
        {
            _targetPos.x = Mathf.Clamp(_targetPos.x, xClamp.x, xClamp.y);
        }

        if (limitVerticalPanning)
        {
            _targetPos.y = Mathf.Clamp(_targetPos.y, yClamp.x, yClamp.y);
        }
    }

    /// <summary>
    /// Each axis is clamped only when its flag is set; the horizontal limits bound yaw and the
    /// vertical limits bound pitch, both in degrees.
    /// </summary>
    private void ClampRotation()
    {
        if (limitVerticalRotation)
        {
            _targetY = Mathf.Clamp(_targetY, verticalRotationLimits.x, verticalRotationLimits.y);
        }

        if (limitHorizontalRotation)
        {
            _targetX = Mathf.Clamp(_targetX, horizontalRotationLimits.x, horizontalRotationLimits.y);
        }
    }

    private void ApplySmoothZoom()
    {
        if (!virtualCamera) return;
        virtualCamera.Lens.FieldOfView = Mathf.SmoothDamp(virtualCamera.Lens.FieldOfView,
            _targetZoom, ref _zoomVelocity, smoothTime);
    }

    private void ApplySmoothRotation()
    {
        if(!target || !virtualCamera) return;
        
        _currentX = Mathf.SmoothDamp(_currentX, _targetX, ref _velocityX, smoothTimeX);
        _currentY = Mathf.SmoothDamp(_currentY, _targetY, ref _velocityY, smoothTimeY);
        
        // Pitch goes on X and yaw on Y. The camera sits distance units back along the rotated
        // forward axis, so zero angles put it straight behind the target on -Z.
        Quaternion rotation = Quaternion.Euler(_currentY, _currentX, 0);
        var position = target.position - rotation * Vector3.forward * distance;
        
        virtualCamera.transform.position = position;
        virtualCamera.transform.rotation = Quaternion.LookRotation(target.position - position);
    }

    private void ApplySmoothPositionChange()
    {
        if (!isPanningEnabled || !target) return;
        
        // Lerping by panningSmoothTime * deltaTime covers a fixed share of the remaining gap each
        // frame; at 20 and 0.02 that share is 40%.
        target.position = Vector3.Lerp(target.position, _targetPos, panningSmoothTime * 
            Time.deltaTime);
    }

    private void ApplySkyboxOrBackground()
    {
        if(_camera)
            _camera.clearFlags =  useSkybox ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
    }

    private bool IsPointerOverUI()
    {
        if (!EventSystem.current) return false;
        
        if(EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }
        
        if(Input.touchCount > 0)
        {
            // Any touch over UI counts, so one finger resting on a button blocks camera input from
            // all fingers.
            return Input.touches.Any(touch => 
                EventSystem.current.IsPointerOverGameObject(touch.fingerId));
        }

        return false;
    }
}
