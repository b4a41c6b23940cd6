/*
 * Runs an X-ray demo. A toggle starts or stops the tube beam and switches the listed materials and
 * the optional shield into X-ray view. While running, it redraws a 256x256 grayscale detector
 * image every 0.1 s. Each pixel starts at full brightness, is reduced exponentially by each
 * material and the shield, then gets random noise.
 */
using UnityEngine;

public class XRaySimulation : MonoBehaviour
{
    [Header("Components")]
    public XRayTube xRayTube;
    public XRaySpectrum xRaySpectrum;
    public System.Collections.Generic.List<MaterialInteraction> materials = new System.Collections.Generic.List<MaterialInteraction>();
    
    [Header("Detector")]
    public Renderer detectorRenderer;
    public Texture2D detectorTexture;
    
    [Header("Shielding")]
    public MaterialInteraction shielding;
    public bool shieldingEnabled;
    
    private bool isSimulationRunning;
    
    /// <summary>
    /// Both branches call the tube's ToggleBeam, so the beam follows isSimulationRunning only while
    /// the tube's own flag stays in step with it.
    /// </summary>
    public void ToggleSimulation()
    {
        isSimulationRunning = !isSimulationRunning;
        
        if (isSimulationRunning)
        {
            StartSimulation();
        }
        else
        {
            StopSimulation();
        }
    }
    
    private void StartSimulation()
    {
        xRayTube.ToggleBeam();
        xRaySpectrum.GenerateSpectrum();
        
        foreach (var material in materials)
        {
            material.EnableXRayVision();
        }
        
        if (shieldingEnabled && shielding != null)
        {
            shielding.EnableXRayVision();
        }
        
        // The first update comes after 0.1 s, then one every 0.1 s until StopSimulation cancels
        // it.
        InvokeRepeating(nameof(UpdateDetector), 0.1f, 0.1f);
    }
    
    private void StopSimulation()
    {
        xRayTube.ToggleBeam();
        
        foreach (var material in materials)
        {
            material.DisableXRayVision();
        }
        
        if (shieldingEnabled && shielding != null)
        {
            shielding.DisableXRayVision();
        }
        
        CancelInvoke(nameof(UpdateDetector));
    }
    
    private void UpdateDetector()
    {
        // Both must be set in the Inspector. A texture of another size is replaced by a new
        // 256x256 one, which is assigned to the renderer's material.
        if (detectorRenderer == null || detectorTexture == null) return;
        
        if (detectorTexture.width != 256 || detectorTexture.height != 256)
        {
            detectorTexture = new Texture2D(256, 256);
            detectorRenderer.material.mainTexture = detectorTexture;
        }
        
        Color[] pixels = new Color[256 * 256];
        
        for (int y = 0; y < 256; y++)
        {
            for (int x = 0; x < 256; x++)
            {
                float intensity = 1.0f;
                
                foreach (var material in materials)
                {
                    // The factor varies thickness between 0.5 and 1.5 times its value across the
                    // image. For example, coefficient 1 and thickness 1 at x = 0 give intensity
                    // exp(-1) ≈ 0.37.
                    float adjustedThickness = material.thickness * (1 + 0.5f * Mathf.Sin(x * 0.1f) * Mathf.Cos(y * 0.1f));
                    intensity *= Mathf.Exp(-material.GetAttenuationCoefficient() * adjustedThickness);
                }
                
                if (shieldingEnabled && shielding != null)
                {
                    intensity *= Mathf.Exp(-shielding.GetAttenuationCoefficient() * shielding.thickness);
                }
                
                // The random factor ranges from 0.9 to 1.1, so an unattenuated pixel can exceed 1
                // and clip to white.
                intensity *= 0.9f + UnityEngine.Random.Range(0f, 0.2f);
                intensity = Mathf.Clamp01(intensity);
                
                // Pixels are stored row by row: (x, y) sits at y * 256 + x.
                pixels[y * 256 + x] = new Color(intensity, intensity, intensity, 1.0f);
            }
        }
        
        detectorTexture.SetPixels(pixels);
        detectorTexture.Apply();
    }
    
    /// <summary>
    /// This changes the shield's view only while running; otherwise the flag takes effect at the
    /// next start.
    /// </summary>
    public void ToggleShielding()
    {
        shieldingEnabled = !shieldingEnabled;
        
        if (isSimulationRunning)
        {
            if (shieldingEnabled && shielding != null)
            {
                shielding.EnableXRayVision();
            }
            else if (shielding != null)
            {
                shielding.DisableXRayVision();
            }
        }
    }
}
