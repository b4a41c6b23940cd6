using UnityEngine;

/// <summary>
/// The magnitude of the gas constant from the ideal gas equation: R = pV/(nT), with the pressure in pascal, the volume in
/// cubic metres, the amount in moles and the temperature in kelvin. A mole at standard temperature and pressure, 22.414
/// litres at 101325 Pa and 273.15 K, gives 8.3145 J/(mol·K).
/// </summary>
public class MagnitudeOfGasConstant : MonoBehaviour
{
    public float CalculateR(float p, float v, float t, float n) => p * v / (n * t);
}
