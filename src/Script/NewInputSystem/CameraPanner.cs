/*
 * Orbits a Cinemachine camera around a fixed center point using touch or mouse input. Update turns
 * input into target values: two-finger pinch or mouse scroll for field of view, one-finger or
 * primary-mouse drag for yaw and pitch, and two-finger or secondary-mouse drag for the position
 * composer's offset. LateUpdate then eases the current angles and field of view toward those
 * targets and places the camera. The input mode follows the most recent source and falls back to
 * None after one second without input. Start captures the initial pose, and ResetCamera restores
 * it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TouchController = Script.InputSystem.TouchController;
using Unity.Cinemachine;


namespace Script.NewInputSystem
{
    public class CameraPanner : MonoBehaviour
    {
        /// <summary>
        /// Its transform is rewritten every LateUpdate, and its lens field of view is the zoom.
        /// </summary>
        [Header("Camera & Target")] public CinemachineCamera cam;
        public Transform target;
        /// <summary>
        /// Orbit radius around _targetPanPosition; zooming changes field of view, never this
        /// distance.
        /// </summary>
        public float distance = 10f;
        /// <summary>
        /// Consulted only when clampRotation is true.
        /// </summary>
        public bool limitHorizontalRotation = false;

        [Header("Zoom Settings")] public float zoomSpeed = 0.1f;
        public float minFOV = 10f, maxFOV = 60f;
        public float zoomSmoothTime = 0.3f;

        /// <summary>
        /// Multiplies pointer deltas into degrees of yaw or pitch.
        /// </summary>
        [Header("Rotation Settings")] public float rotationSpeed = 0.5f;
        public float rotationSmoothTime = 0.2f;
        /// <summary>
        /// Applies only when clampRotation is false, and then only to pitch.
        /// </summary>
        public float pitchLimit = 89f;
        public bool limitVerticalRotation = true;
        public bool clampRotation = true;
        /// <summary>
        /// Signed degree ranges, matching the -180 to 180 form Start gives the angles.
        /// </summary>
        public Vector2 horizontalClamp = new Vector2(-180f, 180f);
        public Vector2 verticalClamp = new Vector2(-60f, 60f);

        [Header("Pan Settings")] public float panSpeed = 0.01f;
        public bool isPanning = true;
        /// <summary>
        /// Bounds for the composer's TargetOffset x and y after each pan step.
        /// </summary>
        public Vector2 panClampX = new Vector2(-2, 2);
        public Vector2 panClampY = new Vector2(-2, 2);

        /// <summary>
        /// Null when the camera's body stage is not a position composer; panning then does nothing.
        /// </summary>
        private CinemachinePositionComposer _composer;
        private Vector3 _composerOffset;
        private TouchController _touchController;

        /// <summary>
        /// Null means no earlier sample, so the first frame of a gesture only records positions and
        /// produces no delta.
        /// </summary>
        private Vector2? _prevTouch0, _prevTouch1, _prevSingleTouch;
        /// <summary>
        /// X is pitch and Y is yaw, as passed to Quaternion.Euler; these are the smoothed values
        /// that trail the targets.
        /// </summary>
        private float _angleX, _angleY;
        private float _targetAngleX, _targetAngleY;
        private float _targetFOV;
        /// <summary>
        /// Orbit center, set only in Awake and ResetCamera, so moving the target later does not
        /// move the orbit.
        /// </summary>
        private Vector3 _targetPanPosition;
        /// <summary>
        /// True until a single-finger drag produces its first delta of at least one pixel.
        /// </summary>
        private bool _isFirstSingleTouch = true;
        private Vector2 _rotationVelocity = Vector2.zero;

        private enum InputMode
        {
            None,
            Touch,
            Mouse
        }

        private InputMode _inputMode = InputMode.None;
        private float _lastInputTime;
        /// <summary>
        /// Seconds without input before the mode resets to None.
        /// </summary>
        private const float InputTimeOut = 1f;

        [SerializeField] bool useSkybox;
        private Camera _camera;
        private float _initialAngleX, _initialAngleY, _initialFOV;
        private Vector3 _initialPanOffset;
        private Vector3 _initialTargetPosition;

        private void Awake()
        {
            // Created in Awake because OnEnable, which runs next, enables it.
            _touchController = new TouchController();
            _targetFOV = cam.Lens.FieldOfView;
            _targetPanPosition = target.position;
            _composer = cam?.GetCinemachineComponent(CinemachineCore.Stage.Body) as CinemachinePositionComposer;
        }

        private void OnEnable() => _touchController.Enable();
        private void OnDisable() => _touchController.Disable();

        private void Start()
        {
            _camera = Camera.main;

            _initialFOV = cam.Lens.FieldOfView;
            _initialPanOffset = _composer != null ? _composer.TargetOffset : Vector3.zero;
            _composerOffset = _initialPanOffset;

            // Store initial rotation angles
            Vector3 dir = (cam.transform.position - target.position);
            // Looks from the camera toward the target: a camera at (0,0,-10) from the target gives
            // yaw 0 and pitch 0, and ApplySmoothRotation puts it back at (0,0,-10) for a distance
            // of 10.
            Quaternion q = Quaternion.LookRotation(-dir.normalized);
            Vector3 euler = q.eulerAngles;
            // eulerAngles gives 0..360. For example, 330 becomes -30, so the signed clamp ranges
            // apply correctly to yaw and pitch.
            _initialAngleY = _angleY = _targetAngleY = euler.y > 180f ? euler.y - 360f : euler.y;
            _initialAngleX = _angleX = _targetAngleX =
                euler.x > 180f ? euler.x - 360f : euler.x; // Convert to -180 to 180 range

            // Record initial target position
            _initialTargetPosition = target.position;
        }


        private void Update()
        {
            float currentTime = Time.time;

            // Input mode timeout
            if (currentTime - _lastInputTime > InputTimeOut) _inputMode = InputMode.None;

            // Input over UI is ignored for camera control, but the timeout above has already run
            // this frame.
            if (IsPointerOverUI()) return;

            // Input reading
            Vector2 primaryPos = _touchController.Touch.PrimaryFingerPosition.ReadValue<Vector2>();
            Vector2 secondaryPos = _touchController.Touch.SecondaryFingerPosition.ReadValue<Vector2>();
            bool secondaryTouchContact = _touchController.Touch.SecondaryTouchContact.ReadValue<float>() > 0f;

            Vector2 mouseDelta = _touchController.Mouse.Rotate.ReadValue<Vector2>();
            float scroll = _touchController.Mouse.Zoom.ReadValue<float>();
            bool mouseRotating = _touchController.Mouse.MouseTouchContact.ReadValue<float>() > 0f;
            bool mousePanning = _touchController.Mouse.SecodaryMouseButton.ReadValue<float>() > 0f;
            bool primaryTouch = _touchController.Touch.PrimaryTouchContact.ReadValue<float>() > 0f;

            // Determine input mode
            if (secondaryTouchContact || primaryTouch)
            {
                // Touch takes precedence when touch and mouse are both active in the same frame.
                _inputMode = InputMode.Touch;
                _lastInputTime = currentTime;
            }
            else if (mouseRotating || Mathf.Abs(scroll) > 0f || mousePanning)
            {
                _inputMode = InputMode.Mouse;
                _lastInputTime = currentTime;
            }

            // TOUCH MODE HANDLING
            if (_inputMode == InputMode.Touch)
            {
                if (secondaryTouchContact)
                {
                    // Reset state for new multi-touch gesture
                    _isFirstSingleTouch = true;

                    // Both previous points are needed, so the first two-finger frame only stores
                    // positions.
                    if (_prevTouch0.HasValue && _prevTouch1.HasValue)
                    {
                        float prevDist = Vector2.Distance(_prevTouch0.Value, _prevTouch1.Value);
                        float currDist = Vector2.Distance(primaryPos, secondaryPos);
                        // Spreading the fingers lowers the field of view, which zooms in: going
                        // from 200 to 250 pixels apart with zoomSpeed 0.1 lowers it by 5, clamped
                        // to 10 to 60 by default.
                        float zoomDiff = currDist - prevDist;

                        // Apply zoom
                        _targetFOV -= zoomDiff * zoomSpeed;
                        _targetFOV = Mathf.Clamp(_targetFOV, minFOV, maxFOV);

                        // Handle panning
                        Vector2 prevCenter = (_prevTouch0.Value + _prevTouch1.Value) * 0.5f;
                        Vector2 currCenter = (primaryPos + secondaryPos) * 0.5f;
                        // Moving the midpoint of both fingers pans.
                        Vector2 panDelta = currCenter - prevCenter;
                        if (isPanning) HandlePan(panDelta);
                    }

                    // Update previous positions
                    _prevTouch0 = primaryPos;
                    _prevTouch1 = secondaryPos;
                    // Cleared so that a single finger left after a pinch starts a new drag instead
                    // of jumping.
                    _prevSingleTouch = null;
                }
                else
                {
                    // Reset multi-touch positions
                    _prevTouch0 = null;
                    _prevTouch1 = null;

                    if (primaryTouch)
                    {
                        if (_prevSingleTouch.HasValue)
                        {
                            Vector2 delta = primaryPos - _prevSingleTouch.Value;

                            // Skip first delta to prevent initial jump
                            if (_isFirstSingleTouch && delta.magnitude < 1f)
                            {
                                // This leaves Update early and keeps the old _prevSingleTouch, so
                                // small moves add up until the distance from the first point
                                // reaches one pixel.
                                return; // Skip this frame entirely
                            }

                            _isFirstSingleTouch = false;

                            // Smooth the rotation velocity
                            _rotationVelocity = Vector2.Lerp(_rotationVelocity, delta * rotationSpeed, 0.2f);

                            // The velocity moves 20% of the way toward delta times rotationSpeed:
                            // a 10-pixel horizontal drag at speed 0.5, starting from rest, adds 1
                            // degree of yaw. An upward drag lowers pitch.
                            _targetAngleY += _rotationVelocity.x;
                            _targetAngleX -= _rotationVelocity.y;

                            ClampRotation();
                            _prevSingleTouch = primaryPos;
                        }
                        else
                        {
                            // First touch - initialize with current camera angle
                            if (_isFirstSingleTouch)
                            {
                                // Re-reads the angles from the camera's actual pose, so a new drag
                                // starts where the camera is rather than from an older target.
                                Vector3 currentDir = (cam.transform.position - target.position);
                                Quaternion currentRot = Quaternion.LookRotation(-currentDir.normalized);
                                Vector3 currentEuler = currentRot.eulerAngles;

                                _targetAngleY = _angleY = currentEuler.y > 180f ? currentEuler.y - 360f : currentEuler.y;
                                _targetAngleX = _angleX = currentEuler.x > 180f ? currentEuler.x - 360f : currentEuler.x;
                            }

                            _prevSingleTouch = primaryPos;
                        }
                    }
                    else
                    {
                        // After the finger lifts, the velocity decays toward zero and is not
                        // applied, so it only softens the start of the next drag.
                        _prevSingleTouch = null;
                        _isFirstSingleTouch = true;

                        // Smoothly reduce velocity when touch ends
                        _rotationVelocity = Vector2.Lerp(_rotationVelocity, Vector2.zero, 0.1f);
                    }
                }
            }

            // MOUSE MODE HANDLING
            if (_inputMode == InputMode.Mouse)
            {
                // Zoom
                if (Mathf.Abs(scroll) > 0.01f)
                {
                    // With the default zoomSpeed of 0.1, a scroll value of 1 lowers the field of
                    // view by 10 degrees.
                    _targetFOV -= scroll * zoomSpeed * 100f;
                    _targetFOV = Mathf.Clamp(_targetFOV, minFOV, maxFOV);
                }

                // Rotate
                if (mouseRotating)
                {
                    // Mouse rotation is applied directly, without the velocity smoothing used for
                    // touch.
                    _targetAngleY += mouseDelta.x * rotationSpeed;
                    _targetAngleX -= mouseDelta.y * rotationSpeed;
                    ClampRotation();
                }

                // Pan with right mouse button
                if (mousePanning)
                {
                    // Uses the same delta as rotation, so holding both buttons rotates and pans
                    // together.
                    if (isPanning) HandlePan(mouseDelta);
                }
            }
        }

        /// <summary>
        /// Runs after every Update, so it uses this frame's final targets.
        /// </summary>
        private void LateUpdate()
        {
            ApplySmoothRotation();
            ApplySmoothZoom();
            ApplySkyboxOrBackground();
        }

        private void HandlePan(Vector2 delta)
        {
            if (!_composer || !cam) return;

            Vector3 camRight = cam.transform.right;
            Vector3 camUp = cam.transform.up;

            // Turns the screen delta into a world vector along the camera's right and up axes,
            // reversed and scaled. Only its world x and y go into the offset: a delta of (100,0)
            // with an unrotated camera and panSpeed 0.01 moves x by -1, within the default range
            // of -2 to 2.
            Vector3 panDelta = (-delta.x * camRight + -delta.y * camUp) * panSpeed;
            _composerOffset.x += panDelta.x;
            _composerOffset.y += panDelta.y;

            _composerOffset.x = Mathf.Clamp(_composerOffset.x, panClampX.x, panClampX.y);
            _composerOffset.y = Mathf.Clamp(_composerOffset.y, panClampY.x, panClampY.y);

            _composer.TargetOffset = _composerOffset;
        }

        /// <summary>
        /// With clampRotation on, each axis is clamped only if its own flag is set. With it off,
        /// yaw is free and pitch stays within plus or minus pitchLimit, short of straight up or
        /// down, where the look direction would line up with world up.
        /// </summary>
        private void ClampRotation()
        {
            if (clampRotation)
            {
                if (limitHorizontalRotation)
                    _targetAngleY = Mathf.Clamp(_targetAngleY, horizontalClamp.x, horizontalClamp.y);
                if (limitVerticalRotation)
                    _targetAngleX = Mathf.Clamp(_targetAngleX, verticalClamp.x, verticalClamp.y);
            }
            else
            {
                _targetAngleX = Mathf.Clamp(_targetAngleX, -pitchLimit, pitchLimit);
            }
        }

        private void ApplySmoothRotation()
        {
            // LerpAngle takes the shorter way around 360 and clamps its factor, so a frame longer
            // than rotationSmoothTime snaps straight to the target.
            _angleX = Mathf.LerpAngle(_angleX, _targetAngleX, Time.deltaTime / rotationSmoothTime);
            _angleY = Mathf.LerpAngle(_angleY, _targetAngleY, Time.deltaTime / rotationSmoothTime);
            Quaternion rot = Quaternion.Euler(_angleX, _angleY, 0f);
            // Places the camera distance units back from the center, along its viewing direction.
            Vector3 newPos = _targetPanPosition - rot * Vector3.forward * distance;

            cam.transform.position = newPos;
            cam.transform.rotation = Quaternion.LookRotation(_targetPanPosition - newPos);
        }

        private void ApplySmoothZoom()
        {
            // At 60 fps the factor is about 0.056, and easing raises it to about 0.159, so each
            // frame closes roughly 16% of the remaining gap.
            float t = Mathf.Clamp01(Time.deltaTime / zoomSmoothTime);
            // Apply ease-out to the time factor for smoother zoom
            t = EaseOut(t);
            cam.Lens.FieldOfView = Mathf.Lerp(cam.Lens.FieldOfView, _targetFOV, t);
        }

        // Ease-out function: slows down towards the end of the transition
        private float EaseOut(float t)
        {
            return 1f - Mathf.Pow(1f - t, 3f); // Cubic ease-out
        }

        private void ApplySkyboxOrBackground()
        {
            // Acts on the main camera, which is set again every frame.
            if (_camera)
                _camera.clearFlags = useSkybox ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
        }

        private bool IsPointerOverUI()
        {
            if (!EventSystem.current) return false;
            if (EventSystem.current.IsPointerOverGameObject()) return true;
            // Also checks each active touch by finger id, so a finger resting on UI blocks camera
            // input.
            if (Input.touchCount > 0) return Input.touches.Any(touch => EventSystem.current.IsPointerOverGameObject(touch.fingerId));
            return false;
        }

        /// <summary>
        /// Snaps at once: current and target values are both set, so there is no easing back. The
        /// initial values come from Start, so calling this before Start restores zeros.
        /// </summary>
        public void ResetCamera()
        {
            // Reset rotation angles
            _targetAngleX = _angleX = _initialAngleX;
            _targetAngleY = _angleY = _initialAngleY;

            // Reset zoom
            _targetFOV = _initialFOV;
            cam.Lens.FieldOfView = _initialFOV;

            // Reset pan offset
            if (_composer)
            {
                _composerOffset = _initialPanOffset;
                _composer.TargetOffset = _composerOffset;
            }

            // Reset target position
            _targetPanPosition = _initialTargetPosition;
        }
    }
}
