/*
 * On Start and every frame, reads two vectors from line renderer controllers, then computes their
 * dot and cross product. Each result goes into its own text field as a component-wise formula with
 * two decimals.
 */
using UnityEngine;
using TMPro;

public class VectorProductCalculators : MonoBehaviour
{
    [Header("References")]
    public LineRendererControllerr vector1;
    public LineRendererControllerr vector2;
    public TMP_Text dotProductText;
    public TMP_Text crossProductText;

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

        // --- Dot Product ---
        float dotProduct = Vector3.Dot(v1, v2);

        // --- Cross Product ---
        Vector3 crossProduct = Vector3.Cross(v1, v2);

        // --- Update UI ---
        if (dotProductText != null)
        {
            // Example: v1=(1,2,3) and v2=(4,5,6) give (1*4)+(2*5)+(3*6) = 32.00.
            dotProductText.text =
                $"Dot Product: ({v1.x:F2} * {v2.x:F2}) + " +
                $"({v1.y:F2} * {v2.y:F2}) + " +
                $"({v1.z:F2} * {v2.z:F2}) = {dotProduct:F2}";
        }

        if (crossProductText != null)
        {
            // Each line spells out one component of the cross product; the same vectors give
            // x=2*6-3*5=-3, y=3*4-1*6=6, z=1*5-2*4=-3.
            crossProductText.text =
                $"Cross Product:\n" +
                $"x: ({v1.y:F2} * {v2.z:F2}) - ({v1.z:F2} * {v2.y:F2}) = {crossProduct.x:F2}\n" +
                $"y: ({v1.z:F2} * {v2.x:F2}) - ({v1.x:F2} * {v2.z:F2}) = {crossProduct.y:F2}\n" +
                $"z: ({v1.x:F2} * {v2.y:F2}) - ({v1.y:F2} * {v2.x:F2}) = {crossProduct.z:F2}";
        }
    }
}
