using UnityEngine;

/// <summary>
/// A motion that repeats but is not simple harmonic: a ball dropped from a height bounces on the floor without losing
/// energy. The force on it is its constant weight, not one towards a centre growing with the distance, so its height is
/// y = h − ½gτ² (τ the time from the top) and its period is 2√(2h/g). The start flag lets it drop, the reset flag puts it
/// back at the top at rest; both are taken up and cleared by the next Update.
/// </summary>
public class NonsimpleHarmonicMotion : MonoBehaviour
{
    public bool start;
    public bool reset;
    [SerializeField] private Transform ball;
    [SerializeField] private float height = 2f;
    [SerializeField] private float gravity = 9.8f;

    private bool running;
    private float time;

    private void Start() => Place();

    private void Update()
    {
        if (reset)
        {
            reset = false;
            running = false;
            time = 0f;
        }
        if (start)
        {
            start = false;
            running = true;
        }
        if (running) time += Time.deltaTime;
        Place();
    }

    private void Place()
    {
        float half = Mathf.Sqrt(2f * height / gravity);
        float fromTop = Mathf.Repeat(time + half, 2f * half) - half;
        ball.localPosition = new Vector3(0f, height - 0.5f * gravity * fromTop * fromTop, 0f);
    }
}
