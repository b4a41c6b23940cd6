/*
 * Combines two vectors every frame, adding or subtracting them according to a pair of toggles, and
 * draws the outcome through resultVector starting at vector1.sphere1's position. Start registers
 * the toggle listeners before it sets the toggle states, so those changes pass through the
 * listeners, which keep at most one toggle on. Each frame the result is redrawn before the angle
 * text reads it back, so the angle matches the current frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VectorCalculators : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private LineRendererControllerr vector1;
    [SerializeField] private LineRendererControllerr vector2;
    [SerializeField] private LineRendererControllerr resultVector;
    public Toggle additionToggle;
    public Toggle subtractionToggle;
    public TMP_Text angleText;

    private void Start()
    {
        if (additionToggle != null)
        {
            additionToggle.onValueChanged.AddListener(OnAdditionToggleChanged);
        }

        if (subtractionToggle != null)
        {
            subtractionToggle.onValueChanged.AddListener(OnSubtractionToggleChanged);
        }

        // Setting isOn raises onValueChanged when the value changes; turning subtraction off in
        // the next step reaches its listener with false, which does nothing.
        additionToggle.isOn = true;
        subtractionToggle.isOn = false;
        UpdateResult();
        UpdateAngle(); // Call UpdateAngle to initialize the angle text
    }

    private void Update()
    {
        UpdateResult();
        UpdateAngle(); // Continuously update the angle as vectors are dragged
    }

    private void OnAdditionToggleChanged(bool isOn)
    {
        if (isOn)
        {
            subtractionToggle.isOn = false;
            UpdateResult();
        }
    }

    private void OnSubtractionToggleChanged(bool isOn)
    {
        if (isOn)
        {
            additionToggle.isOn = false;
            UpdateResult();
        }
    }

    private void UpdateResult()
    {
        Vector3 result;
        if (additionToggle.isOn)
        {
            result = vector1.GetVector() + vector2.GetVector();
        }
        else if (subtractionToggle.isOn)
        {
            result = vector1.GetVector() - vector2.GetVector();
        }
        else
        {
            // Reached when the user switches the active toggle off, since neither listener turns
            // the other one back on.
            result = Vector3.zero;
        }

        // Update Result Vector (starts from vector1's endpoint)
        Vector3 startPoint = vector1.sphere1.position;
        resultVector.SetVector(startPoint, startPoint + result);
    }

    private void UpdateAngle()
    {
        // Calculate the angle between result vector and vector2
        float angle = Vector3.Angle(resultVector.GetVector(), vector2.GetVector());
        
        if (angleText != null)
        {
            angleText.text = "Angle: " + angle.ToString("F2") + "°";
        
        }
    }
}
