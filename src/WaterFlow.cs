using UnityEngine;

/// <summary>
/// Marks the river of the crossing lesson, the water the boat crosses. The lesson looks it up on the river but reads
/// nothing from it: the current's speed is the lesson's own.
/// </summary>
public class WaterFlow : MonoBehaviour
{
}
