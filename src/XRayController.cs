using System.Linq;
using UnityEngine;

/// <summary>
/// Top-level controller for the satellite X-Ray simulator.
/// Place this on an empty GameObject (XRaySimulationController) in your scene.
/// It will try to auto-find referenced objects by name if you leave them empty:
/// - "ElectronBeam" (ParticleSystem)
/// - "XRayBeam" (LineRenderer)
/// - "AnodeTarget"
/// - "ShieldingSlab"
/// - "FluorescentScreen" (component) or use FluorescentScreen in scene
/// </summary>
public class XRayController : MonoBehaviour
{
    [Header("Tube settings (Inspector-adjustable)")]
    [Range(20f, 150f)]
    public float tubeVoltage = 100f; // kVp
    [Range(1f, 50f)]
    public float tubeCurrent = 10f;  // mA (displayed only)

    [Header("Shielding settings")]
    public bool shieldingOn = false;
    public TargetMaterial targetMaterial;
    public ObjectType shieldingMaterialType = ObjectType.Lead;
    [Min(0f)]
    public float shieldingThickness = 1f; // user-specified thickness for slab

    [Header("References (can be left empty; auto-find will attempt)")]
    public ParticleSystem electronBeam;
    public GameObject xrayCone;
    public Transform anodeTransform;
    public FluorescentScreen screen;
    public GameObject shieldingSlab;

    [Header("Behavior")]
    public bool autoStart = true;

    // internal
    private TestObjectXRay[] orderedObjects;
    /// <summary>
    /// Tracks whether the beam runs; Update does nothing else while it is false, so the visuals and
    /// attenuation stop with the beam.
    /// </summary>
    private bool beamOn = false;

    // For debug
    private float debugTimer = 0f;

    /// <summary>
    /// References are resolved before the list is built because the ordering reads the anode and
    /// screen positions.
    /// </summary>
    void Awake()
    {
        AutoAssignReferences();
        BuildOrderedObjectList();
    }

    void Start()
    {
        if (autoStart)
            StartBeam();
    }

    void Update()
    {
        // toggle input for quick testing
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (beamOn) StopBeam();
            else StartBeam();
        }

        if (!beamOn)
            return;

        // update visual beam state
        if (xrayCone) xrayCone.SetActive(true);
        // Restarts the particle system each frame if it stopped, so the electron beam keeps
        // emitting while the beam is on.
        if (electronBeam && !electronBeam.isPlaying) electronBeam.Play();

        // update shielding display
        if (shieldingSlab) shieldingSlab.SetActive(shieldingOn);

        // Ensure object ordering is fresh
        if (orderedObjects == null || orderedObjects.Length == 0)
        {
            // Rebuilds lazily when the list is empty, so test objects spawned after Awake are
            // picked up the next frame.
            BuildOrderedObjectList();
            if (orderedObjects == null || orderedObjects.Length == 0)
            {
                Debug.LogWarning("[XRayController] No TestObject elements found (attach TestObject components to your blocks).");
                // Skips the attenuation step entirely; with no objects there is nothing to index
                // into the intensities array.
                return;
            }
        }

        // compute per-object incident intensity and final screen intensity
        float[] intensities = AttenuationCalculator.ComputeIncidentIntensities(
            orderedObjects,
            shieldingOn,
            shieldingThickness,
            shieldingMaterialType,
            out float finalIntensity);

        // apply visuals to objects
        for (int i = 0; i < orderedObjects.Length; i++)
        {
            // Destroyed objects compare equal to null in Unity, so a removed block is skipped
            // without rebuilding the list.
            if (orderedObjects[i] != null)
            {
                orderedObjects[i].UpdateVisual(intensities[i]);
            }
        }

        // update fluorescent screen
        if (screen != null)
            screen.UpdateBrightness(finalIntensity);

        // debug output periodically
        debugTimer -= Time.deltaTime;
        if (debugTimer <= 0f)
        {
            // Logs at most twice per second, so the console is not flooded every frame.
            debugTimer = 0.5f;
            string debugText = $"[XRay] finalIntensity={finalIntensity:F3}";
            for (int i = 0; i < orderedObjects.Length; i++)
            {
                if (orderedObjects[i] != null)
                    debugText += $" | {orderedObjects[i].name}:{intensities[i]:F2}";
            }
            Debug.Log(debugText);
        }
    }

    public void StartBeam()
    {
        beamOn = true;
        if (xrayCone) xrayCone.SetActive(true);
        if (electronBeam) electronBeam.Play();
    }

    public void StopBeam()
    {
        beamOn = false;
        if (xrayCone) xrayCone.SetActive(false);
        if (electronBeam) electronBeam.Stop();
    }

    private void AutoAssignReferences()
    {
        if (electronBeam == null)
        {
            var go = GameObject.Find("ElectronBeam");
            if (go != null) electronBeam = go.GetComponent<ParticleSystem>();
        }
        if (xrayCone == null)
        {
            var go = GameObject.Find("XRayBeam");
            if (go != null) xrayCone = go;
        }
        if (anodeTransform == null)
        {
            var go = GameObject.Find("AnodeTarget");
            if (go != null) anodeTransform = go.transform;
        }
        if (screen == null)
        {
            screen = FindObjectOfType<FluorescentScreen>();
        }
        if (shieldingSlab == null)
        {
            var go = GameObject.Find("ShieldingSlab");
            if (go != null) shieldingSlab = go;
        }
    }

    /// <summary>
    /// Sorts every TestObjectXRay by distance along the anode-to-screen axis, so attenuation is
    /// applied in beam order.
    /// </summary>
    private void BuildOrderedObjectList()
    {
        var found = FindObjectsOfType<TestObjectXRay>();
        if (found == null || found.Length == 0)
        {
            orderedObjects = new TestObjectXRay[0];
            return;
        }

        // Determine ordering: closest to anode -> towards screen.
        Vector3 origin = (anodeTransform != null) ? anodeTransform.position : transform.position;
        // Without a screen the axis falls back to world forward; with the screen at the origin the
        // normalized vector is zero and every object gets the same key.
        Vector3 dir = (screen != null) ? (screen.transform.position - origin).normalized : Vector3.forward;

        // Projects each object onto the beam axis; e.g. origin at 0, screen at z=10, a block at
        // z=3 sorts before one at z=7.
        orderedObjects = found.OrderBy(t => Vector3.Dot(t.transform.position - origin, dir)).ToArray();

        // inform the fluorescent screen too
        if (screen != null)
        {
            // The screen receives the same ordered array, so both see the objects in one order.
            screen.objectsInPath = orderedObjects;
        }
    }
}
