using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;

/// <summary>
/// Shows a parallel circuit with a variable number of capacitors, each on its own branch between two rails, and
/// runs the rails out to the last branch shown.
/// </summary>
public class ParallelCapacitorConnectionController : MonoBehaviour
{
    [SerializeField]
    private List<Transform> capacitors;

    [Tooltip("The two rails; each ends at the last branch shown")]
    [SerializeField]
    private MultiplePointsLineRenderar[] capacitorLines;
    [Tooltip("Where each branch meets the rails: two points per capacitor, the first rail's then the second's")]
    [SerializeField]
    private Transform[] points;

    int activeCount;

    private void Start()
    {
        activeCount = capacitors.Count(c => c != null && c.gameObject.activeSelf);
    }

    /// <summary>
    /// Shifts the visible count by a signed delta (negative removes), clamped to the list, and returns the new count,
    /// or 0 when no capacitors are assigned.
    /// </summary>
    public int AddDiscardCapacitors(int numberOfCapacitors)
    {
        if (capacitors == null || capacitors.Count == 0)
        {
            return 0;
        }

        activeCount = Mathf.Clamp(activeCount + numberOfCapacitors, 0, capacitors.Count);
        for (int i = 0; i < capacitors.Count; i++)
        {
            if (capacitors[i] != null)
            {
                capacitors[i].gameObject.SetActive(i < activeCount);
            }
        }

        // With no branch the rails shrink back to their own start.
        for (int rail = 0; rail < capacitorLines.Length; rail++)
        {
            capacitorLines[rail].ReplacePoints(activeCount == 0 ? capacitorLines[rail].transform : points[2 * (activeCount - 1) + rail]);
        }

        return activeCount;
    }
}
