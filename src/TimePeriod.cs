using Script.Helper;
using UnityEngine;

/// <summary>
/// Time period: a simple pendulum that the start flag sets swinging from its starting angle and the reset flag stops
/// back there. While it swings a stopwatch runs, and each full oscillation (two crossings of the vertical in the same
/// direction) gives the period it took.
/// </summary>
public class TimePeriod : MonoBehaviour
{
    public string definition;
    /// <summary>Raised by the start button; taken up and cleared by the next Update.</summary>
    public bool start;
    /// <summary>Raised by the reset button; taken up and cleared by the next Update.</summary>
    public bool reset;

    [SerializeField] private Transform bob;
    [SerializeField] private float length = 1f;
    [SerializeField] private float gravity = 9.8f;
    [SerializeField] private float startAngle = 10f;

    private bool running;
    private float angle, speed, stopwatch;
    private float lastCrossing = -1f;
    private float period;

    private void Start() => Rest();

    private void Update()
    {
        if (reset)
        {
            reset = false;
            Rest();
        }
        if (start)
        {
            start = false;
            running = true;
        }
        if (!running) return;

        float dt = Time.deltaTime, before = angle;
        Oscillation.Swing(ref angle, ref speed, length, gravity, 0f, dt);
        if (before > 0f && angle <= 0f)
        {
            // The crossing's time, between this frame's start and end, in proportion to the angle it covered.
            float crossing = stopwatch + dt * before / (before - angle);
            if (lastCrossing >= 0f) period = crossing - lastCrossing;
            lastCrossing = crossing;
        }
        stopwatch += dt;
        bob.localPosition = Oscillation.Bob(length, angle);
    }

    private void Rest()
    {
        running = false;
        angle = startAngle * Mathf.Deg2Rad;
        speed = stopwatch = period = 0f;
        lastCrossing = -1f;
        bob.localPosition = Oscillation.Bob(length, angle);
    }
}
