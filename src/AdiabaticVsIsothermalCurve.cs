using System.Collections;
using UnityEngine;

/// <summary>
/// The isothermal and the adiabatic curve of a gas from the same state (V1, p1) out to the volume V2, each drawn point by
/// point over its drawing time on its own line as (V, p): the isothermal keeps pV constant, the adiabatic pV^γ, so it falls
/// more steeply. Starting a drawing draws its curve afresh with the γ of that moment; stopping leaves what is drawn.
/// ClearLines stops both drawings and empties both lines; ResetGamma takes γ back to the value the scene gave it.
/// </summary>
public class AdiabaticVsIsothermalCurve : MonoBehaviour
{
    [SerializeField] private LineRenderer isothermalLine;
    [SerializeField] private LineRenderer adiabaticLine;
    [SerializeField] private float startVolume = 1f;
    [SerializeField] private float endVolume = 3f;
    [SerializeField] private float startPressure = 3f;
    [SerializeField] private float gamma = 1.4f;
    [SerializeField] private float drawSeconds = 2f;

    private float savedGamma;
    private Coroutine isothermalDrawing, adiabaticDrawing;

    public void StartIsothermalDrawing() => isothermalDrawing = StartCoroutine(Draw(isothermalLine, 1f));
    public void StopIsothermalDrawing() => Stop(isothermalDrawing);
    public void StartAdiabaticCurveDrawing() => adiabaticDrawing = StartCoroutine(Draw(adiabaticLine, gamma));
    public void StopAdiabaticCurveDrawing() => Stop(adiabaticDrawing);
    public void ResetGamma() => gamma = savedGamma;

    public void ClearLines()
    {
        StopIsothermalDrawing();
        StopAdiabaticCurveDrawing();
        isothermalLine.positionCount = 0;
        adiabaticLine.positionCount = 0;
    }

    private void Awake()
    {
        savedGamma = gamma;
        ClearLines();
    }

    private void Stop(Coroutine drawing)
    {
        if (drawing != null) StopCoroutine(drawing);
    }

    /// <summary>Adds a point each frame, p = p1·(V1/V)^exponent, the volume moving evenly from V1 to V2.</summary>
    private IEnumerator Draw(LineRenderer line, float exponent)
    {
        line.positionCount = 0;
        for (float time = 0f; ; time += Time.deltaTime)
        {
            float v = Mathf.Lerp(startVolume, endVolume, time / drawSeconds);
            line.positionCount++;
            line.SetPosition(line.positionCount - 1, new Vector3(v, startPressure * Mathf.Pow(startVolume / v, exponent), 0f));
            if (time >= drawSeconds) yield break;
            yield return null;
        }
    }
}
