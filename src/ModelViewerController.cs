/*
 * Orbits a Cinemachine camera around a target using touch and mouse input. Update reads the input
 * actions and changes only goal values: yaw and pitch angles, bounded by ClampRotation, and a
 * field-of-view goal. LateUpdate then eases the shown angles and the lens FOV toward those goals
 * and rebuilds the camera pose. Input is ignored while the mouse or any finger is over UI. Awake
 * must run first, because it creates the TouchController and takes the starting FOV and pivot from
 * the camera and target.
 */
using System.Linq;
using Script.InputSystem;
using Script.NewInputSystem;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class ModelViewerController : MonoBehaviour
{
    [Header("Camera & Target")]
    public CinemachineCamera cam;
    public Transform target;
    /// <summary>
    /// Fixed orbit radius in world units; zooming changes only the FOV, never this distance.
    /// </summary>
    public float distance = 5f;

    [Header("Zoom Settings")]
    public float zoomSpeed = 0.01f;
    public float minFOV = 25f;
    public float maxFOV = 55f;
    public float zoomSmoothTime = 0.4f;

    [Header("Rotation Settings")]
    public float rotationSpeed = 0.1f;
    public float rotationSmoothTime = 0.3f;
    /// <summary>
    /// Applies only when clampRotation is off, keeping pitch within ±pitchLimit.
    /// </summary>
    public float pitchLimit = 89f;
    public bool limitVerticalRotation = true;
    public bool limitHorizontalRotation = true;
    /// <summary>
    /// When true, each per-axis range below applies if its limit flag is set; when false, only
    /// pitch is bounded, and yaw is left free.
    /// </summary>
    public bool clampRotation = true;
    public Vector2 horizontalClamp = new Vector2(-180f, 180f);
    public Vector2 verticalClamp = new Vector2(-60f, 60f);

    private TouchController _touchController;
    /// <summary>
    /// Screen positions from the previous frame; null means no sample yet, so the first frame of a
    /// gesture only records a position.
    /// </summary>
    private Vector2? _prevTouch0, _prevTouch1, _prevSingleTouch;
    /// <summary>
    /// X is pitch and Y is yaw; input writes the _target pair, and the shown pair follows it in
    /// LateUpdate.
    /// </summary>
    private float _angleX, _angleY;
    private float _targetAngleX, _targetAngleY;
    private float _targetFOV;
    /// <summary>
    /// Orbit pivot, copied once from target in Awake and never updated afterwards.
    /// </summary>
    private Vector3 _targetPanPosition;
    /// <summary>
    /// Stays true until a single-finger drag moves at least one pixel; while true, tiny deltas are
    /// ignored and a new press resyncs the angles to the camera.
    /// </summary>
    private bool _isFirstSingleTouch = true;
    /// <summary>
    /// Smoothed touch rotation step that moves 20% toward each new delta, so swipes ease in rather
    /// than snap.
    /// </summary>
    private Vector2 _rotationVelocity;

    [SerializeField] private bool useSkybox;

    private Camera _camera;
    private CameraPanner _panner;

    private void Awake()
    {
        _touchController = new TouchController();
        _targetFOV = cam.Lens.FieldOfView;
        _targetPanPosition = target.position;
    }

    private void Start()
    {
        _camera = Camera.main;
    }

    private void OnEnable() => _touchController.Enable();
    private void OnDisable() => _touchController.Disable();

    private void Update()
    {
        // Returning early also leaves the previous-touch state untouched.
        if (IsPointerOverUI()) return;

        Vector2 touch0 = _touchController.Touch.PrimaryFingerPosition.ReadValue<Vector2>();
        Vector2 touch1 = _touchController.Touch.SecondaryFingerPosition.ReadValue<Vector2>();
        bool isTouch1 = _touchController.Touch.SecondaryTouchContact.ReadValue<float>() > 0f;

        Vector2 mouseRotateInput = _touchController.Mouse.Rotate.ReadValue<Vector2>();
        float scrollInput = _touchController.Mouse.Zoom.ReadValue<float>();
        bool isMouseDrag = _touchController.Mouse.MouseTouchContact.ReadValue<float>() > 0f;

        // --- Touch Input Handling ---
        if (isTouch1)
        {
            // Lets the finger that stays down after a pinch start a fresh, resynced drag.
            _isFirstSingleTouch = true;
            // Pinch zoom
            if (_prevTouch0.HasValue && _prevTouch1.HasValue)
            {
                float prevDist = Vector2.Distance(_prevTouch0.Value, _prevTouch1.Value);
                float currDist = Vector2.Distance(touch0, touch1);
                // Example: fingers 200 px apart last frame and 250 px now give +50, which with
                // zoomSpeed 0.01 lowers the FOV goal by 0.5 degrees.
                float pinchDelta = currDist - prevDist;

                _targetFOV -= pinchDelta * zoomSpeed;
                _targetFOV = Mathf.Clamp(_targetFOV, minFOV, maxFOV);
            }

            _prevTouch0 = touch0;
            _prevTouch1 = touch1;
            _prevSingleTouch = null;
        }
        else
        {
            _prevTouch0 = null;
            _prevTouch1 = null;

            if (_touchController.Touch.PrimaryTouchContact.ReadValue<float>() > 0f)
            {
                if (_prevSingleTouch.HasValue)
                {
                    Vector2 deltaTouch = touch0 - _prevSingleTouch.Value;

                    // Guarded: Ignore tiny jitter deltas during movement
                    if (_isFirstSingleTouch && deltaTouch.magnitude < 1f)
                    {
                        // Skips the mouse handling for this frame as well; _prevSingleTouch stays
                        // at the press point, so later deltas are measured from it.
                        return; // Invalid start
                    }

                    _isFirstSingleTouch = false;

                    // Example: a 10 px rightward delta with rotationSpeed 0.1 aims at (1,0);
                    // starting from zero velocity, the step is 0.2 degrees of yaw.
                    _rotationVelocity = Vector2.Lerp(_rotationVelocity, deltaTouch * rotationSpeed, 0.2f);
                    _targetAngleY += _rotationVelocity.x;
                    _targetAngleX -= _rotationVelocity.y;

                    ClampRotation();
                    _prevSingleTouch = touch0;
                }
                else
                {
                    if (_isFirstSingleTouch)
                    {
                        // Camera-aligned angle calculation
                        Vector3 direction = cam.transform.position - target.position;
                        // Reading the angles from the camera's actual offset makes a new drag
                        // continue from where the camera really is.
                        Quaternion rotation = Quaternion.LookRotation(-direction.normalized);
                        Vector3 euler = rotation.eulerAngles;

                        // eulerAngles returns values from 0 to 360, so values above 180 are made
                        // negative, for example 350 becomes -10, to match the signed clamp ranges.
                        _targetAngleY = _angleY = euler.y > 180 ? euler.y - 360 : euler.y;
                        _targetAngleX = _angleX = euler.x > 180 ? euler.x - 360 : euler.x;
                    }

                    _prevSingleTouch = touch0;
                }
            }
            else
            {
                _prevSingleTouch = null;
                _isFirstSingleTouch = true; // reset on finger lift
                _rotationVelocity = Vector2.Lerp(_rotationVelocity, Vector2.zero, 0.1f);
            }
        }

        // ─── Mouse scroll for zoom ─────────────────────────────────────────────
        if (Mathf.Abs(scrollInput) > 0.01f)
        {
            // Example: a scroll of 1 with zoomSpeed 0.01 narrows the FOV by 1 × 0.01 × 100 = 1
            // degree.
            _targetFOV -= scrollInput * zoomSpeed*100f;
            _targetFOV = Mathf.Clamp(_targetFOV, minFOV, maxFOV);
        }

        // ─── Mouse drag for rotation ────────────────────────────
        if (isMouseDrag)
        {
            // Mouse rotation is added directly each frame, without the touch velocity smoothing.
            _targetAngleY += mouseRotateInput.x * rotationSpeed;
            _targetAngleX -= mouseRotateInput.y * rotationSpeed;
            ClampRotation();
        }
    }

    void LateUpdate()
    {
        ApplySmoothRotation();
        ApplySmoothZoom();
        ApplySkyboxOrBackground();
    }

    void ClampRotation()
    {
        if(clampRotation){
            if (limitHorizontalRotation)
                _targetAngleY = Mathf.Clamp(_targetAngleY, horizontalClamp.x, horizontalClamp.y);

            if (limitVerticalRotation)
                _targetAngleX = Mathf.Clamp(_targetAngleX, verticalClamp.x, verticalClamp.y);
        }
        else
            _targetAngleX = Mathf.Clamp(_targetAngleX, -pitchLimit, pitchLimit);
    }

    void ApplySmoothRotation()
    {
        // LerpAngle takes the shorter way around 360 degrees; at 60 fps with a smooth time of 0.3,
        // each frame closes about 5.6% of the remaining gap.
        _angleX = Mathf.LerpAngle(_angleX, _targetAngleX, Time.deltaTime / rotationSmoothTime);
        _angleY = Mathf.LerpAngle(_angleY, _targetAngleY, Time.deltaTime / rotationSmoothTime);

        var rotation = Quaternion.Euler(_angleX, _angleY, 0f);
        // Places the camera distance units behind the pivot along the rotated forward axis; zero
        // angles give pivot minus (0,0,distance).
        Vector3 position = _targetPanPosition - rotation * Vector3.forward * distance;

        cam.transform.position = position;
        cam.transform.rotation = Quaternion.LookRotation(_targetPanPosition - position);
    }


    void ApplySmoothZoom()
    {
        // Example: a deltaTime of 0.016 and a smooth time of 0.4 give 0.04, which EaseOut raises
        // to about 0.115 of the gap per frame.
        float smoothFactor = Mathf.Clamp01(Time.deltaTime / zoomSmoothTime);

        // Apply subtle easing to make zoom feel smooth at slow speeds
        smoothFactor = EaseOut(smoothFactor);

        cam.Lens.FieldOfView = Mathf.Lerp(cam.Lens.FieldOfView, _targetFOV, smoothFactor);
    }

    float EaseOut(float t)
    {
        // Maps 0 to 0 and 1 to 1 and is never below t inside that range.
        return 1f - Mathf.Pow(1f - t, 3f); // Cubic ease-out for smooth zoom
    }

    void ApplySkyboxOrBackground()
    {
        // Camera.main is read only once, in Start; if it was null, the clear mode is never set.
        if (_camera) _camera.clearFlags = useSkybox ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
    }
    
    bool IsPointerOverUI()
    {
        if (!EventSystem.current) return false;

        // Check for mouse or single touch
        if (EventSystem.current.IsPointerOverGameObject())
            return true;

        // Check all fingers manually (for multi-touch support)
        if (Input.touchCount > 0)
        {
            // Each touch is checked by its fingerId, since the call without arguments tests only
            // the default pointer.
            return Input.touches.Any(touch => EventSystem.current.IsPointerOverGameObject(touch.fingerId));
        }

        return false;
    }
}
