using UnityEngine;

namespace Pelsatix
{
    public class RotateObject : MonoBehaviour
    {
        // Speed at which the object will rotate in degrees per second (can be adjusted in the Inspector)
        public float rotationSpeed = 50f; // Adjust this value to control rotation speed

        // Update is called once per frame
        void Update()
        {
            // Rotate the object horizontally (around Y-axis)
            transform.Rotate(Vector3.up, -rotationSpeed * Time.deltaTime); // Rotate around the Y-axis (horizontal)
        }
    }
}
