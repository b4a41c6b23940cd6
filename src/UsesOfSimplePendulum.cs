using Script.Helper;
using UnityEngine;

/// <summary>
/// Uses of the simple pendulum: a pendulum timed on the ground gives g = 4π²L/T², and the same pendulum timed at a
/// height h swings slower, under g(R/(R+h))², which gives the height. The two Show methods show the ground or the
/// height view and set the pendulum swinging there from its starting angle; Reset stops it back at that angle.
/// </summary>
public class UsesOfSimplePendulum : MonoBehaviour
{
    [SerializeField] private GameObject gDeterminationView;
    [SerializeField] private GameObject heightDeterminationView;
    [SerializeField] private Transform bob;
    [SerializeField] private float length = 1f;
    [SerializeField] private float gravity = 9.8f;
    [SerializeField] private float height = 8848f;
    [SerializeField] private float earthRadius = 6371000f;
    [SerializeField] private float startAngle = 10f;

    private bool running, atHeight;
    private float time, period;

    public void ShowDeterminationOfG() => Show(false);
    public void ShowDeterminationOfHeight() => Show(true);

    public void ResetSimulation()
    {
        running = false;
        time = 0f;
        Place();
    }

    private void Start()
    {
        period = Oscillation.PendulumPeriod(length, Gravity);
        Place();
    }

    private void Update()
    {
        if (!running) return;
        time += Time.deltaTime;
        Place();
    }

    private void Show(bool height)
    {
        atHeight = height;
        gDeterminationView.SetActive(!height);
        heightDeterminationView.SetActive(height);
        running = true;
        time = 0f;
        period = Oscillation.PendulumPeriod(length, Gravity);
        Place();
    }

    /// <summary>The gravity where the pendulum now is.</summary>
    private float Gravity => atHeight ? gravity * Mathf.Pow(earthRadius / (earthRadius + height), 2f) : gravity;

    /// <summary>The small swing θ = θ0·cos(2πt/T).</summary>
    private void Place()
    {
        bob.localPosition = Oscillation.Bob(length, startAngle * Mathf.Deg2Rad * Mathf.Cos(2f * Mathf.PI * time / period));
    }
}
