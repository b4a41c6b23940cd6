/*
 * Shows or hides capacitors in a series bank and a parallel bank by a signed change in count, and
 * rewires line renderers to match. Start counts the capacitors that are already active.
 * AddDiscardCapacitors then routes to the series or parallel method. That method clamps the new
 * count and shows the first N capacitors. It records the last shown capacitor and the one before
 * it in shared fields, and edits the lines in a switch on the new count. Only counts 0 to 3 have
 * wiring cases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;

public class ParallelSeriesCombinationCapacitorController : MonoBehaviour
{
    /// <summary>
    /// The series and parallel banks are counted and shown separately, and each entry keeps its
    /// list index even when it is null.
    /// </summary>
    [SerializeField] private List<CapacitorsController> capacitorsSeries;
    [SerializeField] private List<CapacitorsController> capacitorsParallel;
    [SerializeField] private MultiplePointsLineRenderar[] capacitorLines;
    [SerializeField] private Transform[] points;
    [SerializeField] private CapacitorsController currentCapacitor;
    [SerializeField] private CapacitorsController previousCapacitor;
    /// <summary>
    /// The number of shown capacitors in each bank, seeded in Start and kept between 0 and the list
    /// count.
    /// </summary>
    int activeCountSeries;
    int activeCountParallel;
    
    private void Start()
    {
        activeCountSeries = capacitorsSeries.Count(c => c != null && c.gameObject.activeSelf);
        activeCountParallel = capacitorsParallel.Count(c => c != null && c.gameObject.activeSelf);
    }

    /// <summary>
    /// numberOfCapacitors is a signed change: +1 shows one more and -1 hides the last. Returns the
    /// new count, or 0 when the chosen list is null or empty. With three series capacitors and two
    /// shown, +5 clamps to 3.
    /// </summary>
    public int AddDiscardCapacitors(int numberOfCapacitors, bool series)
    {
        if (series)
        {
            if (capacitorsSeries == null || capacitorsSeries.Count == 0) return 0;
            SeriesCapacitors(numberOfCapacitors);
            return activeCountSeries;
        }
        else
        {
            if (capacitorsParallel == null || capacitorsParallel.Count == 0) return 0;
            ParallelCapacitors(numberOfCapacitors);
            return activeCountParallel;
        }
        
    }

    private void SeriesCapacitors(int numberOfCapacitors)
    {
        activeCountSeries += numberOfCapacitors;
        activeCountSeries = Mathf.Clamp(activeCountSeries, 0, capacitorsSeries.Count);
        for (int i = 0; i < capacitorsSeries.Count; i++)
        {
            if (capacitorsSeries[i] != null)
            {
                capacitorsSeries[i].gameObject.SetActive(i < activeCountSeries);
                // Gets the same value on every iteration: the last shown capacitor, or null at a
                // count of 0. With a count of 2 it is index 1, and previousCapacitor becomes index
                // 0.
                currentCapacitor = (activeCountSeries - 1) < 0 ? null : capacitorsSeries[activeCountSeries - 1];
            }
        }
        // IndexOf gives -1 for a null current capacitor, so both that case and index 0 yield no
        // previous capacitor.
        previousCapacitor = (capacitorsSeries.IndexOf(currentCapacitor) - 1) < 0
            ? null
            : capacitorsSeries[capacitorsSeries.IndexOf(currentCapacitor) - 1];

        // Only the case for the final count runs, so a change of more than one skips the wiring
        // for the counts in between, and counts above 3 change visibility only.
        switch (activeCountSeries)
        {
            case 0:
                capacitorLines[0].ReplacePoints(capacitorLines[2].transform);
                capacitorLines[2].ReplacePoints(points[0]);
                break;
            case 1:
                capacitorLines[0].ReplacePoints(currentCapacitor.capacitorLeftLeg.transform);
                capacitorLines[2].ReplacePoints(currentCapacitor.capacitorRightLeg.transform);
                currentCapacitor.capacitorRightLeg.RemoverAfter(3);
                break;
            // Each new series capacitor is chained from the previous one's right leg.
            // RemoverAfter(4) trims points left from a longer chain, and RemoverAfter(3) drops the
            // last shown capacitor's link to a hidden one, so removing a capacitor also shortens
            // the wire.
            case 2:
            case 3:
                previousCapacitor.capacitorRightLeg.AddPoints(currentCapacitor.capacitorLeftLeg.transform);
                capacitorLines[2].ReplacePoints(currentCapacitor.capacitorRightLeg.transform);
                previousCapacitor.capacitorRightLeg.RemoverAfter(4);
                currentCapacitor.capacitorRightLeg.RemoverAfter(3);
                break;
        }
    }
    
    private void ParallelCapacitors(int numberOfCapacitors)
    {
        activeCountParallel += numberOfCapacitors;
        activeCountParallel = Mathf.Clamp(activeCountParallel, 0, capacitorsParallel.Count);
        for (int i = 0; i < capacitorsParallel.Count; i++)
        {
            if (capacitorsParallel[i] != null)
            {
                capacitorsParallel[i].gameObject.SetActive(i < activeCountParallel);
                currentCapacitor = (activeCountParallel - 1) < 0 ? null : capacitorsParallel[activeCountParallel - 1];
            }
        }
        previousCapacitor = (capacitorsParallel.IndexOf(currentCapacitor) - 1) < 0
            ? null
            : capacitorsParallel[capacitorsParallel.IndexOf(currentCapacitor) - 1];

        switch (activeCountParallel)
        {
            case 0:
                capacitorLines[1].ReplacePoints(capacitorLines[3].transform);
                capacitorLines[3].RemoverAfter(2);
                break;
            case 1:
                capacitorLines[1].ReplacePoints(currentCapacitor.capacitorRightLeg.transform);
                capacitorLines[3].AddPoints(currentCapacitor.capacitorLeftLeg.transform);
                capacitorLines[1].RemoverAfter(4);
                capacitorLines[3].RemoverAfter(3);
                break;
            case 2:
                capacitorLines[1].AddPoints(points[1]);
                capacitorLines[1].AddPoints(currentCapacitor.capacitorRightLeg.transform);
                capacitorLines[3].AddPoints(capacitorLines[3].transform);
                capacitorLines[3].AddPoints(currentCapacitor.capacitorLeftLeg.transform);
                capacitorLines[1].RemoverAfter(6);
                capacitorLines[3].RemoverAfter(5);
                break;
            // Appends the same four points as case 2; only the trim limits differ, rising by two
            // per branch (4/3, 6/5, 8/7), which is the number of points each case appends to each
            // line.
            case 3:
                capacitorLines[1].AddPoints(points[1]);
                capacitorLines[1].AddPoints(currentCapacitor.capacitorRightLeg.transform);
                capacitorLines[3].AddPoints(capacitorLines[3].transform);
                capacitorLines[3].AddPoints(currentCapacitor.capacitorLeftLeg.transform);
                capacitorLines[1].RemoverAfter(8);
                capacitorLines[3].RemoverAfter(7);
                break;
        }
    }
}
