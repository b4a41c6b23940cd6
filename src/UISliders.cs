/*
 * Wraps a slider with title and unit labels. Callers can set both texts, get the slider, and set
 * its range and whether it uses whole numbers only.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UISliders : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI sliderTitle; //--> Slider Title Export
    [SerializeField] private TextMeshProUGUI sliderUnit;
    [SerializeField] private Slider slider;

    public void SetSliderTexts(string title, string unit) //--> Set the slider title and unit
    {
        sliderTitle.text = title;
        sliderUnit.text = unit;
    }

    public Slider GetSlider() { return slider; } //--> Slider component Accessory

    public void SetSliderMinMaxValueNumType(float sliderMin, float sliderMax, bool isInteger = false)
    {
        slider.minValue = sliderMin;
        slider.maxValue = sliderMax;
        // When this is true, the slider rounds its value to integers within the new range.
        slider.wholeNumbers = isInteger;
    }
}
