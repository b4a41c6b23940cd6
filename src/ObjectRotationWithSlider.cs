using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets absolute rotation from two sliders each frame, so any other rotation on this object is
/// overwritten.
/// </summary>
public class ObjectRotationWithSlider : MonoBehaviour
{
    public Slider xRotationSlider;  // Reference to the slider
    public Slider yRotationSlider;

    void Update()
    {
        // Get the slider value
        float xRotation = xRotationSlider.value; // The value of the slider
        float yRotation = yRotationSlider.value;

        // Apply the rotation to the object on the X and Y axes
        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);   
    }
}
