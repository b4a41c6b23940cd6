/*
 * Plots an X-ray emission curve into a LineRenderer. A continuous part falls off with energy up to
 * the tube voltage, and Gaussian peaks are added at the energies reported by the tube's anode.
 */
using UnityEngine;

public class XRaySpectrum : MonoBehaviour
{
    [Header("Spectrum Settings")]
    public XRayTube xRayTube;
    public LineRenderer spectrumLine;
    public int resolution = 100;
    
    [Header("Bremsstrahlung Settings")]
    [Range(0.1f, 2f)]
    public float bremsstrahlungIntensity = 1.0f;
    
    [Header("Characteristic Peaks")]
    [Range(0.1f, 5f)]
    public float characteristicIntensity = 2.0f;
    
    private void Start()
    {
        GenerateSpectrum();
    }
    
    public void GenerateSpectrum()
    {
        if (spectrumLine == null || xRayTube == null) return;
        
        spectrumLine.positionCount = resolution;
        Vector3[] spectrumPoints = new Vector3[resolution];
        
        float maxEnergy = xRayTube.highVoltage;
        float[] characteristicEnergies = xRayTube.GetCharacteristicEnergies();
        
        for (int i = 0; i < resolution; i++)
        {
            // Energies step from 0 to one step below the voltage; with 80 kV and resolution 100
            // the step is 0.8 kV. At energy 0 only peaks contribute, which avoids a division by
            // zero.
            float energy = (float)i / resolution * maxEnergy;
            float intensity = 0f;
            
            if (energy > 0)
            {
                intensity = bremsstrahlungIntensity * (maxEnergy - energy) / energy;
            }
            
            foreach (var peakEnergy in characteristicEnergies)
            {
                // A peak adds only within 1 kV of its energy.
                if (Mathf.Abs(energy - peakEnergy) < 1f)
                {
                    intensity += characteristicIntensity * Mathf.Exp(-Mathf.Pow(energy - peakEnergy, 2) / 0.5f);
                }
            }
            
            // Energy is mapped to x from -5 to 5; for example, 40 of 80 kV lands at 0.
            spectrumPoints[i] = new Vector3(energy / maxEnergy * 10f - 5f, intensity, 0f);
        }
        
        spectrumLine.SetPositions(spectrumPoints);
    }
}
