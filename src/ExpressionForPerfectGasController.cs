using UnityEngine;

/// <summary>
/// The expression for the pressure of a perfect gas: a molecule of mass m flies at speed c to and fro across a cube of side
/// l. Each hit on the far wall, of area l², changes its momentum by 2mc, and the hits come c/(2l) a second, so the wall
/// feels a force mc²/l and a pressure mc²/l³; for N molecules of mean square speed c̄² that is p = Nmc̄²/(3V). The section
/// counts the hits on that wall and the momentum they carry over the time it runs. Pause freezes the molecule and the count.
/// </summary>
public class ExpressionForPerfectGasController : MonoBehaviour
{
    public string areaDefinition;
    public string tempDefinition;

    [SerializeField] private Transform molecule;
    [SerializeField] private float side = 4f;
    [SerializeField] private float speed = 2f;
    [SerializeField] private float mass = 1f;

    private bool paused;
    private float x, velocity, time, momentum;
    private int hits;

    public void PauseSimulation() => paused = true;
    public void ResumeSimulation() => paused = false;

    private void Start()
    {
        velocity = speed;
        molecule.localPosition = Vector3.zero;
    }

    private void OnDisable() => paused = false;

    private void Update()
    {
        if (paused) return;
        time += Time.deltaTime;
        x += velocity * Time.deltaTime;
        if (x > side)
        {
            x = 2f * side - x;
            velocity = -velocity;
            hits++;
            momentum += 2f * mass * speed;
        }
        else if (x < 0f)
        {
            x = -x;
            velocity = -velocity;
        }
        molecule.localPosition = new Vector3(x, 0f, 0f);
    }
}
