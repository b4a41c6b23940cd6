/*
 * Holds the capacitance section's texts, which are set in the scene. It hands out its four
 * capacitor set-up controllers through read-only properties, so other code can reach each set-up
 * but cannot replace it.
 */
using UnityEngine;

/// <summary>
/// The capacitance section: its definition texts and the four capacitor set-ups its sub-buttons open.
/// </summary>
public class Sec7ConductorCapacitanceController : MonoBehaviour
{
    public string definition;
    public string defCapacitor;
    public string defCapacitance;
    public string defParallelPlateCapacitor;
    public string defSeriesCapacitor;
    public string defParallelCombination;
    public string defEquivalantCapacitance;

    /// <summary>
    /// These four references are assigned in the Inspector. An unassigned one reads as null through
    /// its property, since nothing here fills it in.
    /// </summary>
    [SerializeField] private ParallelPlateCapacitorController parallelPlateCapacitorController;
    [SerializeField] private SeriesCapacitorConnectionController seriesCapacitorConnectionController;
    [SerializeField] private ParallelCapacitorConnectionController parallelCapacitorConnectionController;
    [SerializeField] private ParallelSeriesCombinationCapacitorController parallelSeriesCombinationCapacitorController;

    /// <summary>
    /// Each property returns its field as it is and has no setter.
    /// </summary>
    public ParallelPlateCapacitorController ParallelPlateCapacitorController => parallelPlateCapacitorController;
    public SeriesCapacitorConnectionController SeriesCapacitorConnectionController => seriesCapacitorConnectionController;
    public ParallelCapacitorConnectionController ParallelCapacitorConnectionController => parallelCapacitorConnectionController;
    public ParallelSeriesCombinationCapacitorController ParallelSeriesCombinationCapacitorController => parallelSeriesCombinationCapacitorController;
}
