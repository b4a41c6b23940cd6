using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The electric flux section: a surface of area A in a uniform field E, whose normal makes the angle θ with the
/// field, so the flux through it is Φ = E·A·cosθ. The field runs along the section's forward axis and the surface's
/// normal is its own forward axis; the field lines shown grow in number with E.
/// </summary>
public class Sec14ElectricFluxController : MonoBehaviour
{
    public string definition;

    [SerializeField] private Transform surface;
    [SerializeField] private List<GameObject> fieldLines = new List<GameObject>();
    [SerializeField] private float maxElectricField = 5f;
    [Tooltip("Degrees a second the surface turns while the flux is shown changing")]
    [SerializeField] private float rotationSpeed = 30f;

    private int rotationMode;
    private float surfaceAngle;
    private float sliderAngle;

    /// <summary>
    /// 1 faces the surface across the field (θ = 0, most flux), 2 keeps it turning (the flux changes), 3 turns it
    /// edge-on (θ = 90°, no flux), 4 sets it to the angle chosen with SetSurfaceAngle.
    /// </summary>
    public void SetSurfaceRotation(int mode)
    {
        rotationMode = mode;
        switch (mode)
        {
            case 1: SetAngle(0f); break;
            case 3: SetAngle(90f); break;
            case 4: SetAngle(sliderAngle); break;
        }
    }

    /// <summary>
    /// Makes the surface a square of the given area (m²).
    /// </summary>
    public void SetSurfaceScale(float area)
    {
        float side = Mathf.Sqrt(area);
        surface.localScale = new Vector3(side, side, surface.localScale.z);
    }

    /// <summary>
    /// Shows a share of the field lines equal to E over the largest field.
    /// </summary>
    public void SetElectricField(float electricField)
    {
        int shown = Mathf.RoundToInt(fieldLines.Count * Mathf.Clamp01(electricField / maxElectricField));
        for (int i = 0; i < fieldLines.Count; i++)
        {
            fieldLines[i].SetActive(i < shown);
        }
    }

    /// <summary>
    /// θ in degrees, between the surface's normal and the field.
    /// </summary>
    public void SetSurfaceAngle(float angle)
    {
        sliderAngle = angle;
        if (rotationMode == 4) SetAngle(angle);
    }

    private void Update()
    {
        if (rotationMode == 2) SetAngle(Mathf.Repeat(surfaceAngle + rotationSpeed * Time.deltaTime, 360f));
    }

    private void SetAngle(float angle)
    {
        surfaceAngle = angle;
        surface.localRotation = Quaternion.Euler(0f, angle, 0f);
    }
}
