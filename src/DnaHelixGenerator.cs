/*
 * Animates a double helix on two LineRenderers: every frame Update recomputes both strands' points
 * from the accumulated rotation angle and hands them to the renderers. Start sizes the arrays and
 * renderers once from pointsCount, which the loop reuses, so pointsCount must not change after
 * Start.
 */
using UnityEngine;

public class DnaHelixGenerator : MonoBehaviour
{
    [Header("Helix Parameters")]
    [Tooltip("The number of points to generate for the helix. More points = smoother curve.")]
    [Range(50, 500)]
    public int pointsCount = 100;

    [Tooltip("The radius of the helix.")]
    [Range(0.1f, 5f)]
    public float radius = 1f;

    [Tooltip("The vertical distance between each coil of the helix.")]
    [Range(0.1f, 2f)]
    public float pitch = 0.5f;

    [Tooltip("The speed at which the helix rotates.")]
    [Range(10f, 200f)]
    public float rotationSpeed = 50f;

    public LineRenderer strand1;
    public LineRenderer strand2;

    private float currentRotationAngle = 0f;
    private Vector3[] points1;
    private Vector3[] points2;

    void Start()
    {
        points1 = new Vector3[pointsCount];
        points2 = new Vector3[pointsCount];
        
        strand1.positionCount = pointsCount;
        strand2.positionCount = pointsCount;
    }

    void Update()
    {
        // At 50 degrees per second and 60 fps, the angle grows by about 0.0145 radians a frame.
        currentRotationAngle += Time.deltaTime * rotationSpeed * Mathf.Deg2Rad;
        
        for (int i = 0; i < pointsCount; i++)
        {
            // Height rises by pitch per point, not per turn: 100 points at 0.5 give a strand 49.5
            // units tall.
            float heightOffset = i * pitch;
            // Each strand spans exactly one turn whatever pointsCount is; it turns rotationSpeed
            // degrees per second.
            float angle = currentRotationAngle + ((float)i / pointsCount) * Mathf.PI * 2f;

            float x1 = Mathf.Cos(angle) * radius;
            float z1 = Mathf.Sin(angle) * radius;
            points1[i] = new Vector3(x1, heightOffset, z1);
            
            // Adding π puts the second strand on the opposite side of the circle at the same
            // height.
            float x2 = Mathf.Cos(angle + Mathf.PI) * radius;
            float z2 = Mathf.Sin(angle + Mathf.PI) * radius;
            points2[i] = new Vector3(x2, heightOffset, z2);
        }

        strand1.SetPositions(points1);
        strand2.SetPositions(points2);
    }
}
