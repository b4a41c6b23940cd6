/*
 * Counts three text readouts (time, temperature, pressure) up from zero to their targets over one
 * shared duration using DOTween, and can blank all three.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class AutoClaveMachine : MonoBehaviour
{
    [Header("UI Texts")]
    public TMP_Text timeText;
    public TMP_Text tempText;
    public TMP_Text pressureText;

    [Header("Targets")]
    public int targetTime = 20;
    public int targetTemp = 121;
    public int targetPressure = 15;
    public float duration = 5f;



    public void StartSignals()
    {
        // The tween closures capture these locals and write them back on every step, so each call
        // animates again from zero with integer values.
        int t = 0;
        int temp = 0;
        int press = 0;

        DOTween.To(() => t, x => { t = x; timeText.text = $"{t} min"; }, targetTime, duration);
        DOTween.To(() => temp, x => { temp = x; tempText.text = $"{temp} °C"; }, targetTemp, duration);
        DOTween.To(() => press, x => { press = x; pressureText.text = $"{press} psi"; }, targetPressure, duration);
    }
    public void IntitalValueSet()
    {
        timeText.text = "";
        tempText.text = "";
        pressureText.text = "";
    }
}
