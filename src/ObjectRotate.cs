using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public Vector3 rotationSpeed = new Vector3(0f, 100f, 0f); // Rotation speed in degrees per second for each axis (X, Y, Z)

    // Array to hold the objects that should rotate
    public Transform[] objectsToRotate;

    void Update()
    {
        // Loop through each object in the array and rotate it
        foreach (Transform obj in objectsToRotate)
        {
            if (obj != null)
            {
                // Rotate the object
                obj.Rotate(rotationSpeed * Time.deltaTime);
            }
        }
    }
}
