/*
 * Spins this object about its own X axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rotationSpeed = 90f;

    void Update()
    {
        transform.Rotate(rotationSpeed * Time.deltaTime, 0f, 0f);
    }
}
