using UnityEngine;

/// <summary>
/// The electric dipole section: a positive and a negative charge of equal size and two sensors, one for the field
/// and one for the potential, that the user drags about.
/// </summary>
public class Sec6ElectricDipoleController : MonoBehaviour
{
    private const float CoulombConstant = 8.9875e9f; // N·m²/C²

    public string definition;
    public string efDef;
    public string potentialDef;

    public Transform electricFieldSensor;
    public Transform voltageSensor;

    [SerializeField] private Transform positiveCharge;
    [SerializeField] private Transform negativeCharge;
    [Tooltip("Size of each charge in coulombs")]
    [SerializeField] private float charge = 1e-9f;

    /// <summary>
    /// The field intensity (N/C) and the potential (V) of the two charges at the sensor now shown, the field sensor
    /// when it is active, else the potential sensor; distances are in scene units (metres).
    /// </summary>
    public (float, float) GetSensorReadings()
    {
        Vector3 at = electricFieldSensor.gameObject.activeSelf ? electricFieldSensor.position : voltageSensor.position;
        Vector3 toPositive = at - positiveCharge.position;
        Vector3 toNegative = at - negativeCharge.position;

        // E = kq r̂/r² from each charge, added as vectors; V = kq/r from each, added as numbers.
        Vector3 field = CoulombConstant * charge * (toPositive / Mathf.Pow(toPositive.magnitude, 3) - toNegative / Mathf.Pow(toNegative.magnitude, 3));
        float potential = CoulombConstant * charge * (1f / toPositive.magnitude - 1f / toNegative.magnitude);
        return (field.magnitude, potential);
    }
}
