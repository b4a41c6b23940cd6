using System;
using UnityEngine;

/// <summary>
/// The mean free path: the mean distance a molecule flies between two collisions, λ = kT/(√2·πd²p) for molecules of
/// diameter d in a gas at temperature T and pressure p (about 6×10⁻⁸ m for nitrogen at standard conditions). The section
/// follows one molecule among the others, drawn at pathScale units a metre: it flies straight at its speed, each free path
/// as long as the exponential spread of mean λ gives it, and then a collision sends it off in a new direction. It stays in
/// its cubic box, off whose walls it bounces (those are no collisions). The distance it has flown over the collisions it
/// has had is the mean free path it measures.
/// </summary>
public class MeanFreePath : MonoBehaviour
{
    public string definition;

    [SerializeField] private Transform molecule;
    [SerializeField] private float temperature = 273.15f;
    [SerializeField] private float pressure = 101325f;
    [SerializeField] private float diameter = 3.7e-10f;
    [SerializeField] private float speed = 2f;
    [SerializeField] private float pathScale = 1e7f;
    [SerializeField] private float side = 4f;

    private const float Boltzmann = 1.380649e-23f;
    private readonly System.Random random = new System.Random(11);
    private float meanFreePath, travelled, toCollision, measuredPath;
    private int collisions;
    private Vector3 direction;

    private void Start()
    {
        meanFreePath = Boltzmann * temperature / (Mathf.Sqrt(2f) * Mathf.PI * diameter * diameter * pressure);
        molecule.localPosition = Vector3.one * side / 2f;
        Collide();
    }

    private void Update()
    {
        float step = speed * Time.deltaTime;
        while (step > 0f)
        {
            float flight = Mathf.Min(step, toCollision);
            Fly(flight);
            step -= flight;
            toCollision -= flight;
            if (toCollision > 0f) break;
            collisions++;
            measuredPath = travelled / collisions / pathScale;
            Collide();
        }
    }

    /// <summary>A new direction, uniform over the sphere, and the length of the next free path.</summary>
    private void Collide()
    {
        float z = 2f * (float)random.NextDouble() - 1f, angle = 2f * Mathf.PI * (float)random.NextDouble(), r = Mathf.Sqrt(1f - z * z);
        direction = new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
        toCollision = -(float)Math.Log(1.0 - random.NextDouble()) * meanFreePath * pathScale;
    }

    private void Fly(float distance)
    {
        travelled += distance;
        Vector3 p = molecule.localPosition + direction * distance;
        if (p.x < 0f || p.x > side) { p.x = p.x < 0f ? -p.x : 2f * side - p.x; direction.x = -direction.x; }
        if (p.y < 0f || p.y > side) { p.y = p.y < 0f ? -p.y : 2f * side - p.y; direction.y = -direction.y; }
        if (p.z < 0f || p.z > side) { p.z = p.z < 0f ? -p.z : 2f * side - p.z; direction.z = -direction.z; }
        molecule.localPosition = p;
    }
}
