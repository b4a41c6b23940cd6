/*
 * Shows a resistive cable whose scale and texture tiling stand in for length, cross-section and
 * resistivity, with a heat source that can be shown or hidden. Each setter is independent and
 * changes only its own part of the cable's scale or texture.
 */
using UnityEngine;
using Utilities;

public class Sec1EffectofTemperatureonResistanceController : MonoBehaviour
{
    public string resistanceDef;
    public string heatResestanceDef;

    [SerializeField]
    private Transform resistiveCable;
    [SerializeField]
    private Transform heatSource;

    float baseLength = 1;

    public void SetCableLength(float length)
    {
        resistiveCable.localScale = new Vector3(baseLength*length, resistiveCable.localScale.y, resistiveCable.localScale.z);
    }

    public void SetCableArea(float areaYZ)
    {
        // The same value scales both Y and Z, so 2 gives a 2 by 2 cross-section.
        resistiveCable.localScale = new Vector3(resistiveCable.localScale.x, baseLength * areaYZ, baseLength * areaYZ);
    }

    public void SetResistivity(float resistivity)
    {
        resistiveCable.GetComponentInChildren<TextureScroller>().SetTilingValue(resistivity);
    }

    public void SetHeatsourceActive(bool status)
    {
        heatSource.gameObject.SetActive(status);
    }
}
