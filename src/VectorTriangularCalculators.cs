/*
 * Adds two 2D vectors head to tail, logs the size of their sum and the angle between them, and
 * draws all three in the scene view.
 */
using UnityEngine;

public class VectorTriangularCalculators : MonoBehaviour
{
    public Vector2 r1 = new Vector2(-3f, 1f);
    public Vector2 r2 = new Vector2(1f, 2f);

    void Start()
    {
        // With the default values, the sum is (-2, 3), so the logged magnitude is about 3.61.
        Vector2 sum = r1 + r2;

        float magSum = sum.magnitude;
        // Vector2.Angle is unsigned (0 to 180). With the defaults, the dot product is -1, which
        // gives about 98.13°.
        float angle = Vector2.Angle(r1, r2);

        Debug.Log($"|r1 + r2| = {magSum:F2}");
        Debug.Log($"Angle θ = {angle:F2}°");
    }

    void OnDrawGizmos()
    {
        // Draw r1
        Gizmos.color = Color.red;
        Gizmos.DrawLine(Vector3.zero, new Vector3(r1.x, r1.y, 0));

        // Draw r2 starting from tip of r1
        Gizmos.color = Color.blue;
        // The blue segment starts at r1's tip, so the black sum closes the triangle.
        Gizmos.DrawLine(new Vector3(r1.x, r1.y, 0), new Vector3(r1.x + r2.x, r1.y + r2.y, 0));

        // Draw sum
        Gizmos.color = Color.black;
        Gizmos.DrawLine(Vector3.zero, new Vector3(r1.x + r2.x, r1.y + r2.y, 0));
    }

}
