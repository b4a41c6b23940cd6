using UnityEngine;

/// <summary>
/// Beer-Lambert attenuation of the X-ray beam, I = I0 * exp(-mu * t), with thicknesses in cm. The beam leaves the tube
/// with intensity 1.
/// </summary>
public static class AttenuationCalculator
{
    /// <summary>
    /// Linear attenuation coefficients in 1/cm near 60 keV, in ObjectType order: Flesh, Bone, Metal (iron), Lead,
    /// Aluminum.
    /// </summary>
    private static readonly float[] Coefficients = { 0.2f, 0.55f, 9.4f, 57f, 0.75f };

    public static float GetAttenuationCoefficient(ObjectType material)
    {
        return Coefficients[(int)material];
    }

    /// <summary>
    /// The intensity that reaches each object, in beam order, and the intensity that leaves the last one for the
    /// screen. The shielding slab sits at the tube's window, in front of every object. An object that is destroyed or
    /// inactive is out of the beam and takes nothing from it.
    /// </summary>
    public static float[] ComputeIncidentIntensities(TestObjectXRay[] objects, bool shieldingOn, float shieldingThickness,
        ObjectType shieldingMaterial, out float finalIntensity)
    {
        float intensity = 1f;
        if (shieldingOn)
            intensity *= Mathf.Exp(-GetAttenuationCoefficient(shieldingMaterial) * shieldingThickness);

        float[] incident = new float[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            incident[i] = intensity;
            TestObjectXRay o = objects[i];
            if (o != null && o.gameObject.activeInHierarchy)
                intensity *= Mathf.Exp(-GetAttenuationCoefficient(o.objectType) * o.thickness);
        }

        finalIntensity = intensity;
        return incident;
    }
}
