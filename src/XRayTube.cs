/*
 * Holds the tube settings and switches the electron particle beam and the X-ray line renderer on
 * and off as one beam state. Its anode material selects the peak energies that the spectrum plot
 * uses.
 */
using UnityEngine;

public class XRayTube : MonoBehaviour
{
    [Header("Tube Settings")]
    [Tooltip("High voltage in kilovolts (kV)")]
    [Range(40f, 150f)]
    public float highVoltage = 80f;
    
    [Tooltip("Tube current in milliamperes (mA)")]
    [Range(10f, 500f)]
    public float tubeCurrent = 100f;
    
    [Tooltip("Anode material (affects characteristic X-rays)")]
    public AnodeMaterial anodeMaterial = AnodeMaterial.Tungsten;
    
    public enum AnodeMaterial
    {
        Tungsten,
        Molybdenum,
        Copper
    }
    
    [Header("Components")]
    public Transform cathode;
    public Transform anode;
    public ParticleSystem electronBeam;
    public LineRenderer xRayBeam;
    
    private bool isBeamOn = false;
    
    /// <summary>
    /// Each call flips the state, so callers must pair their calls to return to off.
    /// </summary>
    public void ToggleBeam()
    {
        isBeamOn = !isBeamOn;
        
        if (isBeamOn)
        {
            StartBeam();
        }
        else
        {
            StopBeam();
        }
    }
    
    private void StartBeam()
    {
        if (electronBeam != null)
        {
            var main = electronBeam.main;
            // Particle start speed scales with voltage: 80 kV gives 40.
            main.startSpeed = highVoltage * 0.5f;
            electronBeam.Play();
        }
        
        if (xRayBeam != null)
        {
            xRayBeam.enabled = true;
        }
    }
    
    private void StopBeam()
    {
        if (electronBeam != null)
        {
            electronBeam.Stop();
        }
        
        if (xRayBeam != null)
        {
            xRayBeam.enabled = false;
        }
    }
    
    /// <summary>
    /// Returns a new array on each call, in kV, to match the spectrum's energy axis. A material not
    /// listed falls back to the first tungsten value.
    /// </summary>
    public float[] GetCharacteristicEnergies()
    {
        switch (anodeMaterial)
        {
            case AnodeMaterial.Tungsten:
                return new float[] { 59.3f, 67.2f, 69.1f };
            case AnodeMaterial.Molybdenum:
                return new float[] { 17.5f, 19.6f };
            case AnodeMaterial.Copper:
                return new float[] { 8.05f, 8.91f };
            default:
                return new float[] { 59.3f };
        }
    }
}
