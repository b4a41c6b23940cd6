using UnityEngine;

/// <summary>
/// Pendulum clocks away from the ground: a clock counts its pendulum's swings as seconds, so where gravity is weaker its
/// period T = 2π√(L/g) grows and it loses time. Above a mountain of height h gravity is g(R/(R+h))², inside a mine of
/// depth d it is g(1 − d/R). The clock's seconds hand shows the time it keeps; the real time runs beside it, both
/// counted from the moment a fact is shown. Its place is an AltitudeEffect: One on the ground, Two above the mountain,
/// Three inside the mine.
/// </summary>
public class SomeFactsAboutPendulumClocks : MonoBehaviour
{
    [SerializeField] private GameObject aboveMountainView;
    [SerializeField] private GameObject insideMineView;
    [SerializeField] private Transform secondsHand;
    [SerializeField] private AltitudeEffect altitude = AltitudeEffect.One;
    [SerializeField] private float mountainHeight = 8848f;
    [SerializeField] private float mineDepth = 3000f;
    [SerializeField] private float earthRadius = 6371000f;

    private float realTime, clockTime;

    public void ShowAboveMountainFact() => MoveTo(AltitudeEffect.Two);
    public void ShowInsideMineFact() => MoveTo(AltitudeEffect.Three);
    public void ResetAboveMountainFact() => MoveTo(AltitudeEffect.One);

    private void Start() => MoveTo(altitude);

    private void Update()
    {
        realTime += Time.deltaTime;
        // Each swing counts as the ground's period, so the clock's time runs at T0/T = √(g'/g) of real time.
        clockTime += Time.deltaTime * Mathf.Sqrt(GravityRatio);
        secondsHand.localRotation = Quaternion.Euler(0f, 0f, -6f * clockTime);
    }

    /// <summary>g'/g where the clock is now.</summary>
    private float GravityRatio =>
        altitude == AltitudeEffect.Two ? Mathf.Pow(earthRadius / (earthRadius + mountainHeight), 2f)
        : altitude == AltitudeEffect.Three ? 1f - mineDepth / earthRadius
        : 1f;

    private void MoveTo(AltitudeEffect place)
    {
        altitude = place;
        aboveMountainView.SetActive(place == AltitudeEffect.Two);
        insideMineView.SetActive(place == AltitudeEffect.Three);
        realTime = clockTime = 0f;
        secondsHand.localRotation = Quaternion.identity;
    }
}
