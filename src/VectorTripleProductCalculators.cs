using UnityEngine;




using TMPro;

/// <summary>
/// Shows A · (B × C) with every cross and dot term written out, refreshed each frame.
/// </summary>
public class VectorTripleProductCalculators : MonoBehaviour
{
    [Header("References")]
    public LineRendererControllerr vectorA; // Assign the controller for vector A
    public LineRendererControllerr vectorB; // Assign the controller for vector B
    public LineRendererControllerr vectorC; // Assign the controller for vector C
    public TMP_Text tripleProductText;


    void Start()
    {
        UpdateCalculation();
    }

    void Update()
    {
        UpdateCalculation();
    }

    void UpdateCalculation()
    {
        // Get vector values
        Vector3 A = vectorA.GetVector();
        Vector3 B = vectorB.GetVector();
        Vector3 C = vectorC.GetVector();

        // Cross product B × C
        Vector3 crossBC = Vector3.Cross(B, C);

        // Dot product A · (B × C)
        float tripleProduct = Vector3.Dot(A, crossBC);

        // Display the result in the UI
        if (tripleProductText != null)
        {
            // Values use F2, so the printed terms are rounded while the final result comes from
            // full-precision floats and may differ slightly from hand arithmetic on the shown
            // digits.
            tripleProductText.text = "Vector Triple Product: A · (B × C) =\n" +
 $"Cross product (B × C) breakdown \n" +
                                  $"= ({A.x:F2}, {A.y:F2}, {A.z:F2}) · \n" +
                                  $"  ( ({B.y:F2} * {C.z:F2} - {B.z:F2} * {C.y:F2}), \n" +
                                  $"    ({B.z:F2} * {C.x:F2} - {B.x:F2} * {C.z:F2}), \n" +
                                  $"    ({B.x:F2} * {C.y:F2} - {B.y:F2} * {C.x:F2}) )\n\n" +


                                   "Dot product breakdown\n" +
                                  $"= {A.x:F2} * ({B.y:F2} * {C.z:F2} - {B.z:F2} * {C.y:F2}) + \n" +
                                  $"  {A.y:F2} * ({B.z:F2} * {C.x:F2} - {B.x:F2} * {C.z:F2}) + \n" +
                                  $"  {A.z:F2} * ({B.x:F2} * {C.y:F2} - {B.y:F2} * {C.x:F2})\n\n" +
                                   "Final result of the triple product\n" +
                                  $"= {tripleProduct:F2}";
        }
    }
}
