using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Rain lesson: tilts the umbrella to match apparent rain (wind and fall minus walker velocity),
/// either automatically or from a manual slider.
/// </summary>
public class PhysCh2RainEquationController : MonoBehaviour
{
    public GameObject umbrellaGO;
    public GameObject rainGO;
    public Vector3 initUmbrellaDirection;

    private RainController rainController;

    private float rainSpeed;
    private float windSpeed;
    private float personVelocityX;
    [SerializeField] private Image angleImage;

    private float manualAngle;

    [SerializeField] TextureScroller textureScrollerGround;
    [SerializeField] TextureScroller textureScrollerBG;

    [SerializeField] Animator controller;

    [SerializeField] Transform holderGo;

    private void OnEnable()
    {
        Camera.main.orthographic = true;

        rainController = rainGO.GetComponent<RainController>();
    }

    public void SetRainIntensity(float speed)
    {

        rainSpeed = speed;

        // The rain controller takes a scale of slider value / 100; e.g. 50 gives 0.5.
        rainController.OnRainChanged(speed / 100);

        if (automaticMode)
        {
            UpdateUmbrellaAngle();
        }
    }

    public void SetWindIntensity(float speed)
    {
        windSpeed = speed;

        rainController.OnWindChanged(speed / 100);

        if (automaticMode)
        {
            UpdateUmbrellaAngle();
        }
    }

    public void SetPersonVelocity(float velocityX)
    {
        personVelocityX = velocityX;
        // A negative velocity flips the walker 180 degrees about Y to face left; zero keeps the
        // walker facing right.
        holderGo.transform.localEulerAngles = new(0, velocityX >= 0 ? 0 : -180, 0);

        // Velocity -20..20 maps linearly onto the scroll speed, clamped; e.g. 10 gives 0.025 for
        // the ground and 0.0025 for the background.
        textureScrollerGround.scrollSpeedX = Mathf.Lerp(-0.05f, 0.05f, Mathf.InverseLerp(-20f, 20f, velocityX));
        textureScrollerBG.scrollSpeedX = Mathf.Lerp(-0.005f, 0.005f, Mathf.InverseLerp(-20f, 20f, velocityX));
        // Animation speed follows |velocity| over 0..20, mapped to 0..2; e.g. -10 gives 1.
        controller.speed = velocityX >= 0 ? Mathf.Lerp(0, 2f, Mathf.InverseLerp(0f, 20f, velocityX)) : Mathf.Lerp(0, 2f, Mathf.InverseLerp(0, -20f, velocityX));

        if (automaticMode)
        {
            UpdateUmbrellaAngle();
        }
    }

    /// <summary>
    /// Called whenever a simulation variable changes while in Automatic mode. Computes the
    /// physics-correct umbrella angle from the resultant relative-wind and rotates the umbrella.
    /// </summary>
    private void UpdateUmbrellaAngle()
    {
        float angle = GetCalculatedUmbrellaAngle();
        // The angle is negated because a positive tilt from GetCalculatedUmbrellaAngle has to lean
        // the umbrella clockwise toward +x.
        umbrellaGO.transform.rotation = Quaternion.Euler(0f, 0f, -angle);
        UpdateImageAngle(angle);
    }

    #region Getters

    public float GetRainSpeed() => rainSpeed;

    public float GetWindSpeed() => windSpeed;

    public float GetPersonVelocityX() => personVelocityX;

    #endregion



    #region External Methods

    /// <summary>
    /// Calculates the 3D formula coordinates (from 3 vectors) for printing on your TMP_Text.
    /// Returns a tuple (finalAngleDeg, finalSpeed).
    /// </summary>
    public (float finalAngleDeg, float finalSpeed) Compute3DCoordinates(float alphaDeg)
    {
        float rainSpd = rainSpeed;
        float windSpd = windSpeed;

        float alphaRad = (alphaDeg) * Mathf.Deg2Rad;
        // Vector 1: Person Velocity (Horizontal only)
        Vector3 v_person = new Vector3(this.personVelocityX, 0f, 0f);

        // Vector 2: Wind Velocity (Angled physically downward into the right background)
        Vector3 v_wind = new Vector3(
            windSpd * Mathf.Cos(alphaRad),
            0f,
            windSpd * Mathf.Sin(alphaRad)
        );

        // Vector 3: Raindrop Velocity (Straight down)
        Vector3 v_rain = new Vector3(0f, -rainSpd, 0f);

        // Calculate resultant vector: R = V_wind + V_rain - V_person
        Vector3 v_resultant = v_wind + v_rain - v_person;

        // Angle of the resultant measured from the downward vertical
        float horizLen = Mathf.Sqrt(v_resultant.x * v_resultant.x + v_resultant.z * v_resultant.z);
        // Angle from straight down: 0 for vertical rain and 90 when there is no fall component.
        float finalAngleDeg = Mathf.Atan2(horizLen, -v_resultant.y) * Mathf.Rad2Deg;

        float finalSpeed = Mathf.Sqrt(horizLen * horizLen + v_resultant.y * v_resultant.y);

        return (finalAngleDeg, finalSpeed);
    }

    /// <summary>
    /// Calculates alternate angle definition to print on your TMP_Text UI,
    /// using the law of cosines combined with the primitive-math rain equation.
    /// </summary>
    public (float finalAngleDeg, float finalSpeed) ComputePremitive(float alphaDeg)
    {
        float rainSpd = rainSpeed;
        float windSpd = windSpeed;
        float personSpd = Mathf.Abs(personVelocityX);

        float alphaRad = (alphaDeg) * Mathf.Deg2Rad;

        // Step 1: calculate apparent horizontal wind speed using Law of Cosines (Cyl 2, Eq 1)
        float vR = Mathf.Sqrt(
            (personSpd * personSpd) + (windSpd * windSpd) - (2f * personSpd * windSpd * Mathf.Cos(alphaRad))
        );

        // Calculate the horizontal angle built between the wind vector and the originating background wind direction
        float b_angleDeg = Mathf.Atan2(
            windSpd * Mathf.Sin(alphaRad),
            personSpd + (windSpd * Mathf.Cos(alphaRad))
        ) * Mathf.Rad2Deg;

        // beta is the complement of the horizontal angle, measured in radians for the cosine rule
        // below.
        float beta = (90f - b_angleDeg) * Mathf.Deg2Rad;

        // Step 2: final resultant speed R = sqrt(vR^2 + vT^2 + 2 * vR * vT * cos(beta)) (Cyl 2, Eq 2)
        float finalSpeed = Mathf.Sqrt(
            (vR * vR) + (rainSpd * rainSpd) + (2f * vR * rainSpd * Mathf.Cos(beta))
        );

        // Calculate internal exact angle deviation based entirely on primitive geometry (for tracking reference)
        float finalAngleDeg = Mathf.Atan2(
            vR * Mathf.Sin(beta),
            rainSpd + (vR * Mathf.Cos(beta))
        ) * Mathf.Rad2Deg;

        return (finalAngleDeg, finalSpeed);
    }

    /// <summary>
    /// Calculates the umbrella tilt angle using the book's primitive vector-subtraction equation:
    ///   tan α = (W - U) / R
    /// where W = horizontal wind speed, U = person (horizontal) speed, R = rain (fall) speed.
    /// This gives the purely mathematical umbrella-alignment angle, independent of the
    /// law-of-cosines geometric build-up used in ComputePremitive.
    /// </summary>
    public float GetCalculatedUmbrellaAngle()
    {
        Vector2 vWind = new Vector2(windSpeed, -rainSpeed);    // wind comes from the right/above
        Vector2 vPerson = new Vector2(personVelocityX, 0f);   // person moving at constant x-speed
        Vector2 vApparent = vWind - vPerson;                  // Eq. 3.3.15
        // Atan2(x, -y) measures from the downward vertical; e.g. wind 3, rain 4, walker 0 gives
        // about 36.9 degrees, and walking at speed 3 gives 0.
        return Mathf.Atan2(vApparent.x, -vApparent.y) * Mathf.Rad2Deg;

    }

    /// <summary>
    /// Resultant rain speed (Eq. 3.3.15): |V_W − V_M + V_ξ|
    /// = sqrt((W - U)^2 + R^2).
    /// </summary>
    public float GetResultantRainSpeed()
    {
        Vector2 vWind = new Vector2(windSpeed, -rainSpeed);
        Vector2 vPerson = new Vector2(personVelocityX, 0f);
        return (vWind - vPerson).magnitude;
    }


    /// <summary>
    /// Called from your menu's Automatic toggle / Manual toggle.
    /// When automatic is on, the umbrella continuously tracks the physics-equation angle.
    /// When manual is on, the umbrella follows the user-dragged manual slider instead.
    /// </summary>
    public void SetAutomaticMode(bool isAutomatic)
    {
        automaticMode = isAutomatic;
        if (automaticMode == false)
        {
            ApplyManualAngle();
        }
        else
        {
            UpdateUmbrellaAngle();

        }
    }

    /// <summary>
    /// Called from your menu's Manual angle slider (wire this to the slider's onValueChanged).
    /// The slider's value is treated as the umbrella angle in degrees.
    /// </summary>
    public void OnManualAngleChanged(float value)
    {
        manualAngle = value;
        ApplyManualAngle();
    }

    /// <summary>
    /// Applies the current manualAngle to the umbrella rotation and
    /// refreshes the angle image overlay.
    /// </summary>
    private void ApplyManualAngle()
    {

        umbrellaGO.transform.rotation = Quaternion.Euler(0f, 0f, -manualAngle);
        UpdateImageAngle(manualAngle);


    }

    /// <summary>
    /// Updates the angle Image to reflect the current umbrella angle: mirrors it for negative
    /// angles and fills it according to the angle's magnitude (clamped to 90°).
    /// </summary>
    private void UpdateImageAngle(float angle)
    {

        // The fill is capped at 90 degrees, but it is divided by 360, so the widest fill is a
        // quarter circle.
        float absAngle = Mathf.Clamp(Mathf.Abs(angle), 0f, 90f);
        if (angle < 0)
        {
            angleImage.transform.localEulerAngles = new Vector3(0, 180, 0f);
            angleImage.fillAmount = absAngle / 360.0f;
        }
        else
        {
            angleImage.transform.localEulerAngles = new Vector3(0, 0, 0f);
            angleImage.fillAmount = absAngle / 360.0f;
        }

    }

    #endregion

    #region Internal Methods


    public void StartSimulation()
    {
        rainController.StartSimulation();

    }
    public void ResetSimulation()
    {
        // Auto-update is turned off first, so zeroing the inputs below does not feed back into the
        // rain controller.
        rainController.autoUpdate = false;

        rainController.OnRainChanged(0);
        rainController.OnWindChanged(0);
        SetRainIntensity(0);
        SetWindIntensity(0);
        SetPersonVelocity(0);
        manualAngle = 0;
        ApplyManualAngle();
    }


    #endregion

    #region Manual Angle State


    // When true, the umbrella is rotated using the physics-calculated angle; when false,
    // it follows the user-set manual slider value instead.
    private bool automaticMode = true;

    #endregion
}
