using UnityEngine;

/// <summary>
/// Despite the name, places this object at A minus B each frame.
/// </summary>
public class VectorAddition : MonoBehaviour
{
    // Points representing vectors
    public Transform vectorA;
    public Transform vectorB;
    public Transform result;

    void Start()
    {
        // A missing Transform is reported once and the component is disabled, so Update never
        // reads it.
        if (vectorA == null || vectorB == null)
        {
            Debug.LogError("Please assign all vector Transforms in the Inspector.");
            enabled = false;
            return;
        }

        // Compute the difference of the two vectors
        Vector3 resultVector = vectorA.position - vectorB.position;

        // Move the RESULT vector (this object) to the difference
        transform.position = resultVector;

        // Logging the reult to the console
        Debug.Log("Resulting Position: " + resultVector);
    }

    void Update()
    {
        // Update the RESULT vector (this object) in real-time
        Vector3 resultVector = vectorA.position - vectorB.position;

        // Move the RESULT vector (this object) to the difference
        transform.position = resultVector;
    }
}
