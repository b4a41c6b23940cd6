/*
 * Shows a row of capacitors, turning on the first N of them and rerouting connection lines as the
 * count changes. Start counts the capacitors already active, and AddDiscardCapacitors adds a
 * signed change to that count, clamps it, toggles the objects by index and picks line points for
 * the new count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;
using Utilities;

public class SeriesCapacitorConnectionController : MonoBehaviour
{
    [SerializeField]
    private List<Transform> capacitors;

    [SerializeField]
    private MultiplePointsLineRenderar[] capacitorLines;
    [SerializeField]
    private Transform[] points;

    int activeCount;



    private void Start()
    {
        // Null entries are not counted.
        activeCount = capacitors.Count(c => c != null && c.gameObject.activeSelf);
    }
    public int AddDiscardCapacitors(int numberOfCapacitors)
    {
        // With no list, or an empty one, it returns 0 and changes nothing.
        if (capacitors == null || capacitors.Count == 0)
        {
            return 0;
        }

        // Update the active count (clamp between 0 and capacitors.Count)
        activeCount += numberOfCapacitors;
        // With 4 capacitors and a count of 3, adding 5 gives 8, clamped to 4, and adding -5 gives
        // -2, clamped to 0.
        activeCount = Mathf.Clamp(activeCount, 0, capacitors.Count);

        // Enable/disable capacitors based on activeCount
        for (int i = 0; i < capacitors.Count; i++)
        {
            if (capacitors[i] != null)
            {
                capacitors[i].gameObject.SetActive(i < activeCount);
            }
        }

        // Only counts 0 to 3 change the lines; any other count leaves them as they were.
        switch (activeCount)
        {
            case 0:
                capacitorLines[0].ReplacePoints(points[0]);
                break;
            case 1:
                capacitorLines[0].ReplacePoints(points[3]);
                capacitorLines[1].ReplacePoints(points[0]);

                break;
            case 2:
                capacitorLines[1].ReplacePoints(points[1]);
                capacitorLines[2].AddPoints(points[4],true);
                break;
            case 3:
                capacitorLines[1].ReplacePoints(points[2]);
                capacitorLines[3].AddPoints(points[5],true);
                break;
        }

        return activeCount;
    }
}
