/*
 * Each of the sixteen public topic methods passes one view to Show, which activates that view and
 * deactivates the other fifteen, so the views form a single-choice set in which at most one is
 * shown at a time. The definition texts sit beside them, one per topic, matched to the views by
 * name.
 */
using UnityEngine;

/// <summary>
/// The principle of measuring temperature, in sixteen topics (thermal equilibrium and the zeroth law, thermometers and
/// their kinds, the fixed points and scales, the triple point, the kelvin and absolute scales, the heat meter...): each has
/// its definition (an Inspector text) and its view, and each topic's method shows its view alone.
/// </summary>
public class PrincipleOfMeasurementOfTemperature : MonoBehaviour
{
    public string internationalScaleDefinition;
    public string absoluteScaleDefinition;
    public string kelvinDefinition;
    public string waterTripplePointDefinition;
    public string tripplePointDefinition;
    public string clinicalThermometerDefinition;
    public string resistanceThermometerDefinition;
    public string mercuryThermometerDefinition;
    public string upperFixedPointDefinition;
    public string lowerFixedPointDefinition;
    public string temperatureScaleDefinition;
    public string thermoplasticMaterialDefinition;
    public string thermalEquilibriumDefinition;
    public string thermometerDefinition;
    public string zeroLawDefinition;
    public string heatMeterDefinition;
    /// <summary>
    /// Every view must be assigned in the Inspector: Show calls SetActive on all sixteen, so an
    /// unassigned field throws and stops the loop partway, leaving the earlier views switched and
    /// the later ones untouched.
    /// </summary>
    [SerializeField] private GameObject internationalScaleView;
    [SerializeField] private GameObject absoluteScaleView;
    [SerializeField] private GameObject kelvinView;
    [SerializeField] private GameObject waterTripplePointView;
    [SerializeField] private GameObject tripplePointView;
    [SerializeField] private GameObject clinicalThermometerView;
    [SerializeField] private GameObject resistanceThermometerView;
    [SerializeField] private GameObject mercuryThermometerView;
    [SerializeField] private GameObject upperFixedPointView;
    [SerializeField] private GameObject lowerFixedPointView;
    [SerializeField] private GameObject temperatureScaleView;
    [SerializeField] private GameObject thermoplasticMaterialView;
    [SerializeField] private GameObject thermalEquilibriumView;
    [SerializeField] private GameObject thermometerView;
    [SerializeField] private GameObject zeroLawView;
    [SerializeField] private GameObject heatMeterView;

    /// <summary>
    /// Each method is public, parameterless and returns void, so it can be bound to a UI event such
    /// as a button click. KelvinScale, Thermometers and ZerothLawOfThermodynamics pass fields whose
    /// names differ from the method names.
    /// </summary>
    public void InternationalScale() => Show(internationalScaleView);
    public void AbsoluteScale() => Show(absoluteScaleView);
    public void KelvinScale() => Show(kelvinView);
    public void WaterTripplePoint() => Show(waterTripplePointView);
    public void TripplePoint() => Show(tripplePointView);
    public void ClinicalThermometer() => Show(clinicalThermometerView);
    public void ResistanceThermometer() => Show(resistanceThermometerView);
    public void MercuryThermometer() => Show(mercuryThermometerView);
    public void UpperFixedPoint() => Show(upperFixedPointView);
    public void LowerFixedPoint() => Show(lowerFixedPointView);
    public void TemperatureScale() => Show(temperatureScaleView);
    public void ThermoplasticMaterial() => Show(thermoplasticMaterialView);
    public void ThermalEquilibrium() => Show(thermalEquilibriumView);
    public void Thermometers() => Show(thermometerView);
    public void ZerothLawOfThermodynamics() => Show(zeroLawView);
    public void HeatMeter() => Show(heatMeterView);

    /// <summary>
    /// The match is by reference. Passing one of the sixteen views shows it and hides the rest, and
    /// repeating the call changes nothing. Passing null hides them all.
    /// </summary>
    private void Show(GameObject view)
    {
        // The array is built afresh on each call, so it reads the fields' current values. A new
        // topic's view must be added here as well as given a method above, or Show will never hide
        // it.
        foreach (var v in new[]
        {
            internationalScaleView, absoluteScaleView, kelvinView, waterTripplePointView,
            tripplePointView, clinicalThermometerView, resistanceThermometerView, mercuryThermometerView,
            upperFixedPointView, lowerFixedPointView, temperatureScaleView, thermoplasticMaterialView,
            thermalEquilibriumView, thermometerView, zeroLawView, heatMeterView,
        })
            v.SetActive(v == view);
    }
}
