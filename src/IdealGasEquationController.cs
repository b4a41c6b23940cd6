using Script.Helper;
using UnityEngine;

/// <summary>
/// The ideal gas equation pV = nRT on a p–V diagram, in three families of curves that are shown or hidden as a whole:
/// isotherms (p = nRT/V at each of the temperatures), isobars (each pressure, a horizontal line) and isochors (each volume,
/// a vertical line). The lines are drawn under their family at Start, the diagram spanning 0..maxVolume across its width
/// and 0..maxPressure up its height; all three start hidden, as the section's toggles start off.
/// </summary>
public class IdealGasEquationController : MonoBehaviour
{
    public string idealGasDefinition;

    [SerializeField] private GameObject isobars;
    [SerializeField] private GameObject isotherms;
    [SerializeField] private GameObject isochors;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float[] temperatures = { 200f, 300f, 400f };
    [SerializeField] private float[] pressures = { 50000f, 100000f, 150000f };
    [SerializeField] private float[] volumes = { 0.01f, 0.02f, 0.03f };
    [SerializeField] private float maxVolume = 0.05f;
    [SerializeField] private float maxPressure = 200000f;
    [SerializeField] private float width = 8f;
    [SerializeField] private float height = 5f;
    [SerializeField] private int isothermPoints = 40;

    public void SetIsobars(bool on) => isobars.SetActive(on);
    public void SetIsotherms(bool on) => isotherms.SetActive(on);
    public void SetIsochors(bool on) => isochors.SetActive(on);

    private void Start()
    {
        foreach (float t in temperatures)
        {
            // From where the isotherm enters the diagram's top to its right edge.
            float from = moles * Gas.R * t / maxPressure;
            var line = Line(isotherms, "Isotherm" + t, isothermPoints);
            for (int i = 0; i < isothermPoints; i++)
            {
                float v = Mathf.Lerp(from, maxVolume, i / (isothermPoints - 1f));
                line.SetPosition(i, Point(v, Gas.Pressure(moles, t, v)));
            }
        }
        foreach (float p in pressures)
        {
            var line = Line(isobars, "Isobar" + p, 2);
            line.SetPosition(0, Point(0f, p));
            line.SetPosition(1, Point(maxVolume, p));
        }
        foreach (float v in volumes)
        {
            var line = Line(isochors, "Isochor" + v, 2);
            line.SetPosition(0, Point(v, 0f));
            line.SetPosition(1, Point(v, maxPressure));
        }
        SetIsobars(false);
        SetIsotherms(false);
        SetIsochors(false);
    }

    private Vector3 Point(float volume, float pressure) => new Vector3(width * volume / maxVolume, height * pressure / maxPressure, 0f);

    private static LineRenderer Line(GameObject family, string name, int points)
    {
        var line = new GameObject(name).AddComponent<LineRenderer>();
        line.transform.SetParent(family.transform, false);
        line.useWorldSpace = false;
        line.positionCount = points;
        return line;
    }
}
