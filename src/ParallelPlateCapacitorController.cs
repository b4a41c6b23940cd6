/*
 * Animates a parallel-plate capacitor scene: it moves a switch cable, sets the plate gap and plate
 * size from slider values, writes resistance and voltage labels, and shows or hides field arrows
 * between the plates. Start saves the cable's starting position and creates a pool of hidden
 * arrows. Charge lays that pool out on a grid between the plates, sorted by distance from the
 * centre, and then lights arrows one at a time from the centre outward. Discharge hides the lit
 * arrows from the outside inward. The isCharging and isCharged flags decide which of the two
 * coroutines may start, and StopAllCoroutines cancels the other.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ParallelPlateCapacitorController : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the upper plate and index 1 the lower one: SetPlateDistance gives the first a
    /// positive y and the second a negative y, and GenerateArrowGrid aims the arrows from the first
    /// toward the second.
    /// </summary>
    [SerializeField] private Transform[] surfaces;
    Vector3 switchOriPosition;
    [UnityEngine.Header("Object References")]
    [SerializeField] Transform switchCable;
    [SerializeField] Transform switchCableConnector;
    [SerializeField] TextMeshPro resistorText;
    [SerializeField] TextMeshPro voltageText;
    [SerializeField] bool isSwitchOn;
    [SerializeField] int maxArrows = 100;
    [UnityEngine.Header("Animation Settings")]
    [SerializeField] private float minAnimationTime = 1.0f;
    /// <summary>
    /// Turns a physical time constant into seconds of animation; with 1e6, a 1e-9 s constant gives
    /// 5 × 1e-9 × 1e6 = 0.005 s, so minAnimationTime takes over.
    /// </summary>
    [SerializeField] private float visualScaleFactor = 1e6f;

    [SerializeField] private Material[] arrowMaterials;
    [SerializeField] GameObject arrowPrefab;

    private bool isCharging = false;
    private bool isCharged = false;

    private float plateDistance;
    private Vector3 plateDir;
    private Vector3 plateCenter;

    private List<GameObject> arrowPool = new List<GameObject>();
    private List<ArrowData> arrowGridData = new();

    void Start()
    {
        switchOriPosition = switchCable.position;
        InitializePool();
    }

    /// <summary>
    /// Chooses the target from the state before the toggle: when on, the cable goes back to the
    /// position saved in Start, and when off it snaps to the connector. The method returns the new
    /// state.
    /// </summary>
    public bool SetSwitchOnOff()
    {
        switchCable.position = isSwitchOn ? switchOriPosition : switchCableConnector.position;
        isSwitchOn = !isSwitchOn;
        return isSwitchOn;
    }

    /// <summary>
    /// disVal from 0.5 to 1.0, clamped by InverseLerp, maps to world heights of ±0.03 to ±0.15. For
    /// example, 0.75 gives 0.09 and -0.09, a gap of 0.18.
    /// </summary>
    public void SetPlateDistance(float disVal)
    {
        Vector3 up = new Vector3(
            surfaces[0].position.x,
            Mathf.Lerp(0.03f, 0.15f, Mathf.InverseLerp(0.5f, 1.0f, disVal)),
            surfaces[0].position.z
        );
        Vector3 down = new Vector3(
            surfaces[1].position.x,
            Mathf.Lerp(-0.03f, -0.15f, Mathf.InverseLerp(0.5f, 1.0f, disVal)),
            surfaces[1].position.z
        );
        surfaces[0].position = up;
        surfaces[1].position = down;
    }

    /// <summary>
    /// An area of 1 to 5 maps to a local y and z scale of 0.2 to 0.8, so 3 gives 0.5, and x is kept
    /// as it is. The next grid spreads its arrows over these y and z extents.
    /// </summary>
    public void SetSurfaceScale(float surfaceScaleInMeterSquire)
    {
        float scale = Mathf.Lerp(0.2f, 0.8f, Mathf.InverseLerp(1, 5, surfaceScaleInMeterSquire));

        foreach (Transform surface in surfaces)
        {
            surface.localScale = new Vector3(surface.localScale.x, scale, scale);
        }
    }
    
    public void SetResistor(float r)
    {
        resistorText.text = string.Format("Resistor: {0:0.0} Ω", r);
    }

    public void SetVoltage(float v)
    {
        voltageText.text = string.Format("Voltage: {0:0.0} V", v);
    }

    /// <summary>
    /// Needs at least two arrowMaterials; each arrow is parented to this object and starts hidden.
    /// </summary>
    private void InitializePool()
    {
        for (int i = 0; i < maxArrows; i++)
        {
            GameObject newArrow = Instantiate(arrowPrefab, transform);
            newArrow.GetComponent<ArrowController>().SetMaterials(arrowMaterials[0], arrowMaterials[1]);
            newArrow.SetActive(false);
            arrowPool.Add(newArrow);
        }
    }

    [ContextMenu("Charge")]
    public void Charging()
    {
        // 500 of 1100 lights round(45.45) = 45 of 100 arrows, and the tiny time constant falls
        // back to minAnimationTime.
        Charge(500, 0.000000001f);
    }

    public void Charge(float storedEnergy, float timeConstant)
    {
        // A charge already in progress blocks a new one, while a running discharge is cancelled by
        // StopAllCoroutines and replaced.
        if (isCharging) return;
        StopAllCoroutines();
        StartCoroutine(ChargeRoutine(storedEnergy, timeConstant));
    }

    public void Discharge(float timeConstant)
    {
        // isCharged stays false while a charge runs, so Discharge cannot interrupt a charge.
        if (!isCharged) return;
        StopAllCoroutines();
        StartCoroutine(DischargeRoutine(timeConstant));
    }

    IEnumerator ChargeRoutine(float storedEnergy, float timeConstant)
    {
        isCharging = true;
        isCharged = false;
        
        GenerateArrowGrid();
        // Energy is measured against a full scale of 1100; for example 550 lights 50 of 100
        // arrows. At least 5 arrows are always shown, and never more than the grid holds, which
        // is fewer than maxArrows when its root rounds down.
        float chargeFraction = Mathf.Clamp01(storedEnergy / 1100);
        int activeCount = Mathf.Min(arrowGridData.Count, Mathf.Max(5, Mathf.RoundToInt(maxArrows * chargeFraction)));

        // Uses five time constants scaled into seconds. Each arrow waits duration / activeCount,
        // so the whole sequence lasts about this long, and the sorted grid makes the arrows light
        // from the centre outward.
        float animationDuration = Mathf.Max(minAnimationTime, 5f * timeConstant * visualScaleFactor);
        
        for (int i = 0; i < activeCount; i++)
        {
            arrowGridData[i].arrow.SetActive(true);
            yield return new WaitForSeconds(animationDuration / activeCount);
        }

        isCharging = false;
        isCharged = true;
    }

    IEnumerator DischargeRoutine(float timeConstant)
    {
        float duration = Mathf.Max(minAnimationTime, 5f * timeConstant * visualScaleFactor);
        // Cleared at the start so that a second Discharge call is ignored while this one runs.
        isCharged = false;

        var activeArrows = arrowGridData.FindAll(a => a.arrow.activeSelf);
        // Sorted by descending distance, so the outermost arrows go out first, the reverse of
        // charging.
        activeArrows.Sort((a, b) => b.distanceFromCenter.CompareTo(a.distanceFromCenter));

        int activeCount = activeArrows.Count;
        // Taking the maximum with 1 avoids dividing by zero when no arrow is lit.
        float stepDelay = duration / Mathf.Max(activeCount, 1);

        for (int i = 0; i < activeCount; i++)
        {
            GameObject arrow = activeArrows[i].arrow;
            if (arrow == null) continue;

            arrow.SetActive(false);
            yield return new WaitForSeconds(stepDelay);
        }
    }

    void GenerateArrowGrid()
    {
        if (arrowPool.Count == 0) InitializePool();

        arrowGridData.Clear();

        Vector3 up = surfaces[0].position;
        Vector3 down = surfaces[1].position;

        // Arrows point from the upper plate to the lower one, and their uniform scale equals the
        // gap, so a wider spacing gives longer arrows.
        plateDir = (down - up).normalized;
        plateDistance = Vector3.Distance(up, down);
        plateCenter = (up + down) * 0.5f;

        Vector3 planeRight = surfaces[0].up;
        Vector3 planeForward = surfaces[0].forward;

        // Half the upper plate's local scale; y is used along the plate's up axis and z along its
        // forward axis.
        Vector3 scale = surfaces[0].localScale * 0.5f;

        // 100 arrows give a 10×10 grid; 50 give round(7.07) = 7, so 49 cells.
        int gridSize = Mathf.RoundToInt(Mathf.Sqrt(maxArrows));
        float stepX = (scale.y * 2) / gridSize;
        float stepZ = (scale.z * 2) / gridSize;

        int index = 0;
        for (int x = 0; x < gridSize; x++)
        {
            for (int z = 0; z < gridSize; z++)
            {
                if (index >= arrowPool.Count) return;

                // Centres each arrow in its cell: with a half extent of 0.25 and 10 cells, the
                // step is 0.05 and the first offset is -0.25 + 0.025 = -0.225.
                float offsetX = -scale.y + x * stepX + stepX * 0.5f;
                float offsetZ = -scale.z + z * stepZ + stepZ * 0.5f;

                Vector3 pos = plateCenter +
                              planeRight * offsetX +
                              planeForward * offsetZ;

                GameObject currArrow = arrowPool[index];
                currArrow.transform.position = pos;
                currArrow.transform.rotation = Quaternion.LookRotation(plateDir);
                currArrow.transform.localScale = Vector3.one * plateDistance;
                currArrow.SetActive(false);

                float distFromCenter = Vector3.Distance(pos, plateCenter);
                arrowGridData.Add(new ArrowData { arrow = currArrow, distanceFromCenter = distFromCenter });

                index++;
            }
        }
        // The ascending order lets ChargeRoutine take the first N entries as the most central
        // ones.
        arrowGridData.Sort((a, b) => a.distanceFromCenter.CompareTo(b.distanceFromCenter));
    }

    private struct ArrowData
    {
        public GameObject arrow;
        public float distanceFromCenter;
    }
}
