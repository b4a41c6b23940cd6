using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Humidity: the water vapour in a space, shown as vapour particles whose number the section's slider sets. The space
/// saturates at saturationCount particles, so the relative humidity is their number's share of that, in percent. Particles
/// are made as needed, each at a random place in the space, and those beyond the number are hidden.
/// </summary>
public class Humidity : MonoBehaviour
{
    public string humidityDefinition;
    public string absoluteHumidityDefinition;
    public string relativeHumidityDefinition;
    public string dewpointDefinition;

    [SerializeField] private GameObject vapourPrefab;
    [SerializeField] private int saturationCount = 50;
    [SerializeField] private Vector3 size = new Vector3(6f, 4f, 0f);

    private readonly List<GameObject> particles = new List<GameObject>();
    private readonly System.Random random = new System.Random(14);
    private float relativeHumidity;

    public void SetParticleNumberForHumidity(float value)
    {
        int count = Mathf.Clamp(Mathf.RoundToInt(value), 0, saturationCount);
        while (particles.Count < count)
        {
            var particle = Instantiate(vapourPrefab, transform);
            particle.transform.localPosition = Vector3.Scale(size, new Vector3((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble()));
            particles.Add(particle);
        }
        for (int i = 0; i < particles.Count; i++) particles[i].SetActive(i < count);
        relativeHumidity = 100f * count / saturationCount;
    }
}
