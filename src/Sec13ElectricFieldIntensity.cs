using UnityEngine;

/// <summary>
/// The field intensity section: its definition text and the test charge that the user drags through the field.
/// </summary>
public class Sec13ElectricFieldIntensity : MonoBehaviour
{
    public string definition;

    [SerializeField] private Transform testCharge;

    private Vector3 startPosition;

    private void Awake()
    {
        startPosition = testCharge.position;
    }

    /// <summary>
    /// Puts the test charge back where the scene placed it.
    /// </summary>
    public void ResetPosition()
    {
        testCharge.position = startPosition;
    }
}
