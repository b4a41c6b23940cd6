using Script.Helper;
using UnityEngine;

/// <summary>
/// How a gas's density varies with its temperature and pressure: from pV = nRT, ρ = pM/(RT). One graph shows the density
/// against the temperature at standard pressure (falling as 1/T), the other against the pressure at standard temperature
/// (a straight line through the origin). Both are drawn at Start, the temperature or pressure across the width and the
/// density up at densityScale units a kg/m³.
/// </summary>
public class VariationOfDensityWithTemperatureAndPressure : MonoBehaviour
{
    [SerializeField] private LineRenderer densityWithTemperature;
    [SerializeField] private LineRenderer densityWithPressure;
    [SerializeField] private float molarMass = 0.029f;
    [SerializeField] private float minTemperature = 200f;
    [SerializeField] private float maxTemperature = 400f;
    [SerializeField] private float maxPressure = 200000f;
    [SerializeField] private float width = 8f;
    [SerializeField] private float densityScale = 2f;
    [SerializeField] private int points = 30;

    private void Start()
    {
        densityWithTemperature.positionCount = densityWithPressure.positionCount = points;
        for (int i = 0; i < points; i++)
        {
            float f = i / (points - 1f), t = Mathf.Lerp(minTemperature, maxTemperature, f), p = f * maxPressure;
            densityWithTemperature.SetPosition(i, new Vector3(f * width, densityScale * Density(Gas.StandardPressure, t), 0f));
            densityWithPressure.SetPosition(i, new Vector3(f * width, densityScale * Density(p, Gas.StandardTemperature), 0f));
        }
    }

    /// <summary>ρ = pM/(RT), in kg/m³.</summary>
    private float Density(float pressure, float temperature) => pressure * molarMass / (Gas.R * temperature);
}
