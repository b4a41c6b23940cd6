using UnityEngine;
using Utilities;

/// <summary>
/// One capacitor of the series-parallel combination, with the wires of its two legs.
/// </summary>
public class CapacitorsController : MonoBehaviour
{
    public MultiplePointsLineRenderar capacitorLeftLeg;
    public MultiplePointsLineRenderar capacitorRightLeg;
}
