using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Gauss's law section: its definition texts (one per use of the law, in GaussSimulator.Scenario order), the
/// sphere and cube Gaussian surfaces around a charge the user drags, and the simulator of the law's uses.
/// </summary>
public class Sec15GaussLawController : MonoBehaviour
{
    public string definition;
    public List<string> gaussLawUsage = new List<string>();

    public GaussSurface sphereGauss;
    public GaussSurface cubeGauss;

    [SerializeField] private GaussSimulator gaussSimulator;

    public GaussSimulator GaussSimulator => gaussSimulator;

    /// <summary>
    /// The surface now shown, the sphere before the cube; null when neither is.
    /// </summary>
    public Transform ActiveGaussSurfae =>
        sphereGauss.gameObject.activeSelf ? sphereGauss.transform
        : cubeGauss.gameObject.activeSelf ? cubeGauss.transform
        : null;

    /// <summary>
    /// The flux (N·m²/C) through the surface now shown, 0 when none is.
    /// </summary>
    public float GetfluxValue => ActiveGaussSurfae == null ? 0f : ActiveGaussSurfae.GetComponent<GaussSurface>().Flux;
}
