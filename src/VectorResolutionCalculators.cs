/*
 * Every frame, reads two vectors from line renderer controllers and shows the angle between them.
 * It also shows the smaller and the larger of their two magnitudes. Each value is printed with its
 * working to two decimals.
 */
using UnityEngine;
using TMPro;

public class VectorResolutionCalculators : MonoBehaviour
{
    [Header("References")]
    public LineRendererControllerr vector1;
    public LineRendererControllerr vector2;
    public TMP_Text angleText;
    public TMP_Text rMinText;
    public TMP_Text rMaxText;

    void Start()
    {
        UpdateCalculations();
    }
    void Update()
    {
        UpdateCalculations();
    }

    void UpdateCalculations()
    {
        Vector3 v1 = vector1.GetVector();
        Vector3 v2 = vector2.GetVector();

        // --- Angle ---
        float angle = Vector3.Angle(v1, v2);
        // Vector3.Angle gives an unsigned angle in degrees from 0 to 180 whatever the order of the
        // vectors; (1,0,0) and (0,1,0) show 90.00.
        if (angleText != null)
        {
            angleText.text = $"Angle: " + angle.ToString("F2") + "°";
        }


        // --- R-Min & R-Max ---
        float mag1 = v1.magnitude;
        // Example: (3,4,0) has magnitude 5 and (0,0,1) has magnitude 1, giving R-Min 1.00 and
        // R-Max 5.00; equal magnitudes make both values the same.
        float mag2 = v2.magnitude;
        float rMin = Mathf.Min(mag1, mag2);
        float rMax = Mathf.Max(mag1, mag2);

        if (rMinText != null)
        {
            rMinText.text = $"R-Min Calculation:\n" +
                            $"Magnitude of Vector 1: {mag1:F2}\n" +
                            $"Magnitude of Vector 2: {mag2:F2}\n" +
                            $"R-Min = Min({mag1:F2}, {mag2:F2}) = {rMin:F2}";
        }

        if (rMaxText != null)
        {
            rMaxText.text = $"R-Max Calculation:\n" +
                            $"Magnitude of Vector 1: {mag1:F2}\n" +
                            $"Magnitude of Vector 2: {mag2:F2}\n" +
                            $"R-Max = Max({mag1:F2}, {mag2:F2}) = {rMax:F2}";
        }
    }
}
