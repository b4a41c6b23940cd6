/*
 * Runs a boat-crossing-a-river simulation. UI setters change the current speed, boat speed,
 * heading or mode, and each one ends in UpdateBoatVelocity. That method builds netVelocity from
 * the current along x plus the boat's heading components and hands it to the Boat component.
 * StartBoat works out the crossing time from the across-river component, makes the Rigidbody
 * dynamic and pushes a scaled velocity. ResetSimulation makes the body kinematic again and puts
 * the boat back. The Boat's time and stuck events update the time label and turn the heading, so
 * SetTimeLabel must be called before the first time event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Utilities;

public class PhysCh2BoatEquationController : MonoBehaviour
{
    [Header("Scene References")]
    public GameObject riverGO;
    public GameObject boatGO;
    public Transform startPosition;
    public Transform midPosition;
    public Transform goalPosition;

    /// <summary>
    /// Cached from boatGO and riverGO in OnEnable, which runs before Start subscribes to the boat's
    /// events.
    /// </summary>
    private Boat boat;
    private WaterFlow waterFlow;
    private Rigidbody boatRigidbody;

    [Header("Debug Info (Read-Only)")]
    public Vector2 netVelocity;
    /// <summary>
    /// Set only in Free, MinimumDistance and MinimumTime modes. For example, current 3 and boat 4
    /// at 90 degrees give 5.
    /// </summary>
    public float dumbMathResultantSpeed;
    public float cosThetaD;
    /// <summary>
    /// Heading in degrees measured from the current's +x direction, where 90 points straight
    /// across.
    /// </summary>
    public float currentAngle;
    public bool riverHasCurrent;
    public BoatMode currentMode;
    /// <summary>
    /// River speed with its sign kept; 0 means still water.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// Read by CalculateCurrentTime and AdjustBoatVisualSpeed, so a new width takes effect at the
    /// next StartBoat or velocity update.
    /// </summary>
    [SerializeField] private float riverWidth;

    /// <summary>
    /// Label supplied from outside through SetTimeLabel.
    /// </summary>
    private Label timeLavel;
    [SerializeField] private TextureScroller[] textureScrollerRiver;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Camera followCamera;

    public float crossingTime;

    private void OnEnable()
    {

        // The follow camera is used only while this controller is enabled; OnDisable switches
        // back.
        mainCamera.enabled = false;
        followCamera.enabled = true;

        boat = boatGO.GetComponent<Boat>();
        waterFlow = riverGO.GetComponent<WaterFlow>();
        boatRigidbody = boatGO.GetComponent<Rigidbody>();

        // Kinematic keeps physics from moving the boat until StartBoat.
        boatRigidbody.isKinematic = true;
    }

    private void OnDisable()
    {
        // Unlike OnEnable, this checks for null, so disabling does not depend on both cameras
        // still being assigned.
        if (mainCamera != null) mainCamera.enabled = true;
        if (followCamera != null) followCamera.enabled = false;

    }

    void Start()
    {
        // Subscribed in Start, after OnEnable has cached boat.
        boat.OnBoatStuckAtBottom += Boat_OnBoatStuckAtBottom;
        boat.OnTimeSpent += Boat_OntimeSpent;
    }

    private void Boat_OntimeSpent(float time)
    {
        // InverseLerp clamps to 0..1, so the shown time never exceeds crossingTime; e.g.
        // crossingTime 8 and time 9.3 displays "08.00". A run that never crosses shows its time.
        var shownTime = float.IsInfinity(crossingTime) ? time : Mathf.Lerp(0, crossingTime, Mathf.InverseLerp(0, crossingTime, time));
        timeLavel.text = shownTime.ToString("00.00");

    }


    // --- UI Input Methods ---


    public void SetCurrentMode(BoatMode boatMode)
    {
        currentMode = boatMode;
        SetMode(boatMode);
    }

    private void Boat_OnBoatStuckAtBottom(bool stuck)
    {
        // A false value is ignored. A true value turns the heading to 0, along the current, so in
        // Free mode net x becomes current plus boat speed and y becomes 0.
        if (stuck)
        {
            currentAngle = 0f;
            UpdateBoatVelocity();
        }

    }

    public void SetCurrentSpeed(float speed)
    {
        foreach (var item in textureScrollerRiver)
        {
            // Maps speeds 0..5 to scroll speeds 0..-0.3, clamped; for example, 2.5 gives -0.15, a
            // negative speed gives 0 and anything above 5 gives -0.3.
            item.scrollSpeedX = Mathf.Lerp(0, -.3f, Mathf.InverseLerp(0, 5, speed));
        }
        riverHasCurrent = Mathf.Abs(speed) > Mathf.Epsilon;
        currentSpeed = speed;
        // The ambient river sound plays only for a positive current.
        Script.Audio.AudioManager.Instance.AmbientBGMSet(SoundType.River, currentSpeed > 0);
        // The mode sets the heading again: a reset zeroes it, and minimum distance's depends on
        // both speeds.
        ComputeModeAngle();
        UpdateBoatVelocity();
    }

    public void SetRiverWidth(float width)
    {
        riverWidth = width;
    }

    public void SetBoatSpeed(float speed)
    {
        // The heading is recomputed before the velocity because the MinimumDistance heading
        // depends on boat speed.
        boat.speed = speed;
        ComputeModeAngle();
        UpdateBoatVelocity();
    }

    public void SetBoatRotation(float angle)
    {
        // Not routed through ComputeModeAngle, so in fixed-heading modes the next speed change
        // overrides it, and WithCurrent/AgainstCurrent ignore it altogether.
        currentAngle = angle;

        boatGO.transform.eulerAngles = new Vector3(boatGO.transform.eulerAngles.x, boatGO.transform.eulerAngles.y, currentAngle);

        UpdateBoatVelocity();
    }

    public void SetMode(BoatMode mode)
    {
        currentMode = mode;
        ComputeModeAngle();


        UpdateBoatVelocity();
        // Positioning comes last, placing the boat at the new mode's starting point.
        SetBoatPosition();
    }

    public void StartBoat()
    {
        CalculateCurrentTime();

        // Made dynamic before AdjustBoatVisualSpeed, which returns early while the body is
        // kinematic.
        boatRigidbody.isKinematic = false;
        boat.started = true;

        AdjustBoatVisualSpeed();
    }

    /// <summary>
    /// Only the cross-river component y counts; e.g. width 40 at vy 4 gives 10 s. A near-zero vy
    /// gives an infinite time.
    /// </summary>
    public void CalculateCurrentTime()
    {
        // Taking the absolute value keeps a heading below the x axis from giving a negative time.
        float verticalVelocity = Mathf.Abs(netVelocity.y);

        if (verticalVelocity < 0.000001f)
        {
            Debug.LogWarning("Boat has no perpendicular velocity! Crossing impossible.");
            crossingTime = float.PositiveInfinity;
        }
        else
        {
            crossingTime = riverWidth / verticalVelocity;
        }

        Debug.Log($"Calculated crossing time: {crossingTime:0.00}s, perpendicular speed: {verticalVelocity:0.00} m/s");
    }

    /// <summary>
    /// The scene's river (start to goal) stands for riverWidth, so the Rigidbody is given netVelocity
    /// in scene units: it crosses in riverWidth / vy, the crossing time, at any width. netVelocity
    /// itself stays in the sliders' units. A kinematic body ignores linearVelocity, so the velocity
    /// is only pushed once the run has started.
    /// </summary>
    private void AdjustBoatVisualSpeed()
    {
        if (boatRigidbody == null || boatRigidbody.isKinematic)
            return;

        // The scale is the scene gap from start to goal along y divided by riverWidth. For
        // example, a gap of 8 and a width of 40 give 0.2, so (3, 4) becomes (0.6, 0.8), which
        // crosses 8 units in 10 s, the same as 40 / 4.
        Vector2 visualVelocity = netVelocity * ((goalPosition.position.y - startPosition.position.y) / riverWidth);

        boatRigidbody.linearVelocity = new Vector3(visualVelocity.x, visualVelocity.y, 0f);
    }

    public void ResetSimulation()
    {
        // Velocity is cleared and the body made kinematic so the boat stays where it is placed
        // below.
        boatRigidbody.linearVelocity = Vector3.zero;
        boatRigidbody.isKinematic = true;
        boat.started = false;
        boat.reachedEnd = false;
        boat.time = 0f;

        // WithCurrent and AgainstCurrent restart at midPosition, and every other mode at
        // startPosition.
        boatGO.transform.position = (currentMode == BoatMode.WithCurrent)
            ? midPosition.localPosition
            : (currentMode == BoatMode.AgainstCurrent)
                ? midPosition.localPosition
                : startPosition.localPosition;

        // The next setter call lets ComputeModeAngle restore fixed headings; Free mode keeps 0.
        currentAngle = 0f;
    }

    private void ComputeModeAngle()
    {
        switch (currentMode)
        {
            // Free keeps whatever heading SetBoatRotation or the stuck event last set.
            case BoatMode.Free:
                break;

            case BoatMode.WithCurrent:
                currentAngle = 0f;
                break;

            case BoatMode.AgainstCurrent:
                currentAngle = 180f;
                break;

            case BoatMode.MinimumDistance:
                // Cos of the heading equals minus current divided by boat speed, so the boat's
                // upstream component cancels the drift; e.g. current 3 and boat 6 give cos -0.5,
                // which is 120 degrees. Without enough boat speed the heading falls back to 90 degrees.
                if (boat.speed > Mathf.Abs(currentSpeed))
                {
                    // The guard keeps cosTheta strictly between -1 and 1, so Acos is defined.
                    float cosTheta = -currentSpeed / boat.speed;
                    currentAngle = Mathf.Acos(cosTheta) * Mathf.Rad2Deg;
                }
                else
                {
                    Debug.LogWarning("River too fast to cancel drift!");
                    currentAngle = 90f;
                }
                break;

            case BoatMode.MinimumTime:
                // Straight across: all of the boat's speed goes into crossing.
                currentAngle = 90f;
                break;
        }
    }


    private void UpdateBoatVelocity()
    {
        float absoluteBoatSpeed = boat.speed;
        float absoluteCurrentSpeed = currentSpeed;


        switch (currentMode)
        {
            case BoatMode.WithCurrent:
                // Along-current modes ignore the heading and add the speeds; for example, boat 4
                // and current 3 give 7.
                netVelocity = new Vector2(absoluteBoatSpeed + absoluteCurrentSpeed, 0f);
                boat.groundVelocity = netVelocity;
                boat.direction = Vector3.right;
                boat.horizontalOnly = true;
                boat.SetHeadingAngle(0f);
                break;

            case BoatMode.AgainstCurrent:
                // For example, current 3 and boat 4 give -1, moving upstream at 1; a positive
                // result means the current wins.
                float signedAlongCurrent = absoluteCurrentSpeed - absoluteBoatSpeed;
                netVelocity = new Vector2(signedAlongCurrent, 0f);
                boat.groundVelocity = netVelocity;
                boat.direction = Vector3.left;
                boat.horizontalOnly = true;
                boat.SetHeadingAngle(180f);

                // Optional debug/warning when the river overpowers the boat.
                if (signedAlongCurrent > 0f)
                {
                    Debug.LogWarning("River dragging the boat downstream (vr > vb).");
                }
                break;

            case BoatMode.Free:
            case BoatMode.MinimumDistance:
            case BoatMode.MinimumTime:
                netVelocity = GetNetBoatVelocity(absoluteCurrentSpeed, absoluteBoatSpeed, currentAngle);
                dumbMathResultantSpeed = GetDumbMathResultantSpeed(absoluteCurrentSpeed, absoluteBoatSpeed, currentAngle);
                boat.groundVelocity = netVelocity;
                // Falls back to right when the net velocity is about zero, so direction is never
                // the zero vector.
                boat.direction = netVelocity.sqrMagnitude > 1e-8f ? netVelocity.normalized : Vector3.right;
                boat.horizontalOnly = false;
                break;
        }


        // Called on every update, but it does nothing until StartBoat has made the body dynamic.
        AdjustBoatVisualSpeed();
    }

    private Vector2 GetNetBoatVelocity(float currentSpeed, float boatSpeed, float angleInDegrees)
    {
        float angleRad = angleInDegrees * Mathf.Deg2Rad;
        // For example, current 3 and boat 6 at 120 degrees give x = 3 - 3 = 0 and y ≈ 5.196.
        float x = currentSpeed + boatSpeed * Mathf.Cos(angleRad);
        float y = boatSpeed * Mathf.Sin(angleRad);
        return new Vector2(x, y);
    }

    private float GetDumbMathResultantSpeed(float currentSpeed, float boatSpeed, float angleInDegrees)
    {
        float angleRad = angleInDegrees * Mathf.Deg2Rad;
        float cosTheta = Mathf.Cos(angleRad);

        // Law of cosines, |c + b|² = c² + b² + 2cb·cosθ, which matches netVelocity's magnitude: 9
        // + 36 - 18 = 27 gives about 5.196.
        float resultant = Mathf.Sqrt(
            currentSpeed * currentSpeed
            + boatSpeed * boatSpeed
            + 2f * currentSpeed * boatSpeed * cosTheta
        );

        return resultant;
    }

    void SetBoatPosition()
    {
        switch (currentMode)
        {

            case BoatMode.WithCurrent:

                // Along-current modes start mid-river; the cross-river modes below start at
                // startPosition with no rotation.
                boat.transform.localPosition = midPosition.localPosition;
                boat.transform.localEulerAngles = new Vector3(0f, 0f, 180);
                break;
            case BoatMode.AgainstCurrent:
                boat.transform.localPosition = midPosition.localPosition;
                boat.transform.localEulerAngles = new Vector3(0f, 0f, 0);
                break;
            case BoatMode.Free:
            case BoatMode.MinimumDistance:
                boat.transform.localPosition = startPosition.localPosition;
                boat.transform.localRotation = Quaternion.identity;
                break;
            case BoatMode.MinimumTime:
                boat.transform.localRotation = Quaternion.identity;
                boat.transform.localPosition = startPosition.localPosition;
                break;
            default:
                break;

        }
    }

    public void SetTimeLabel(Label scorssingTimeLabel)
    {
        // The label's text is first written when Boat raises OnTimeSpent.
        this.timeLavel = scorssingTimeLabel;
    }
}
