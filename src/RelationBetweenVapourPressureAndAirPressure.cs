using UnityEngine;

/// <summary>
/// The relation between the vapour pressure and the air pressure: moist air at pressure p and temperature t holds vapour at
/// pressure f, and weighs as dry air at pressure p − ⅜f would (water vapour being ⅝ as dense as dry air), so its density is
/// da = d0·((p − ⅜f)/p0)·(t0/t), d0 being dry air's density at t0 and p0. Solved for the vapour pressure, that gives
/// f = ⁸⁄₃·(p − (da/d0)·(t/t0)·p0), in the unit of the pressures.
/// </summary>
public class RelationBetweenVapourPressureAndAirPressure : MonoBehaviour
{
    public float GetVapourPressure(float p, float da, float t, float d0, float t0, float p0) => 8f / 3f * (p - da / d0 * (t / t0) * p0);
}
