using UnityEngine;

/// <summary>
/// Uses of Gauss's law: for the chosen charge arrangement, the field intensity at distance r and the flux through the
/// Gaussian surface of that radius (a cylinder round a line, a sphere round a point or inside a sphere, a pillbox
/// across a sheet or a conductor's surface), from the charge q, the radius r and the surface density σ.
/// </summary>
public class GaussSimulator : MonoBehaviour
{
    /// <summary>
    /// In the order of the formulas E = λ/(2πε₀r), q/(4πε₀r²), 0, qr/(4πε₀R³), σ/(2ε₀) and σ/ε₀.
    /// </summary>
    public enum Scenario
    {
        LineCharge,
        PointCharge,
        InsideConductor,
        InsideChargedSphere,
        ChargedSheet,
        ConductorSurface
    }

    private const float Epsilon0 = 8.854e-12f; // F/m

    [Tooltip("Length (m) of the line charge inside the Gaussian cylinder; λ = q / length")]
    [SerializeField] private float lineLength = 1f;
    [Tooltip("Radius R (m) of the uniformly charged sphere")]
    [SerializeField] private float sphereRadius = 12f;
    [Tooltip("One view per scenario, in Scenario order")]
    [SerializeField] private GameObject[] scenarioViews;

    private Scenario scenario;
    private float charge;
    private float radius = 0.5f;
    private float density = 0.1f;

    public void SetCharge(float q) { charge = q; }
    public void SetRadius(float r) { radius = r; }
    public void SetDensity(float sigma) { density = sigma; }

    /// <summary>
    /// Picks the arrangement by its place in Scenario and shows its view.
    /// </summary>
    public void SetCurrentScenario(int index)
    {
        scenario = (Scenario)index;
        for (int i = 0; i < scenarioViews.Length; i++)
        {
            scenarioViews[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// E in N/C and Φ in N·m²/C; Φ = q_enclosed/ε₀ in every case.
    /// </summary>
    public (float intensity, float flux) GetIntensityAndFlux()
    {
        switch (scenario)
        {
            case Scenario.LineCharge:
                float lambda = charge / lineLength;
                return (lambda / (2 * Mathf.PI * Epsilon0 * radius), lambda * lineLength / Epsilon0);
            case Scenario.PointCharge:
                return (charge / (4 * Mathf.PI * Epsilon0 * radius * radius), charge / Epsilon0);
            case Scenario.InsideChargedSphere:
                // Only the charge within r counts: q(r/R)³, with r no farther out than R.
                float r = Mathf.Min(radius, sphereRadius);
                return (charge * r / (4 * Mathf.PI * Epsilon0 * Mathf.Pow(sphereRadius, 3)), charge * Mathf.Pow(r / sphereRadius, 3) / Epsilon0);
            case Scenario.ChargedSheet:
                // The pillbox's faces of area πr² lie on both sides of the sheet.
                return (density / (2 * Epsilon0), density * Mathf.PI * radius * radius / Epsilon0);
            case Scenario.ConductorSurface:
                // Only the pillbox's outer face, of area πr², has field through it.
                return (density / Epsilon0, density * Mathf.PI * radius * radius / Epsilon0);
            default:
                return (0f, 0f);
        }
    }
}
