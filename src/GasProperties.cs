using Script.Helper;
using UnityEngine;

/// <summary>
/// The gas of the basic postulates of the kinetic theory: molecules alike in mass and of negligible size, flying at random
/// in every direction and at every speed, in straight lines between their elastic hits on the walls of their box. They move
/// on scaled time, so the section's pause (a time scale of 0) stops them.
/// </summary>
public class GasProperties : MonoBehaviour
{
    [SerializeField] private GameObject moleculePrefab;
    [SerializeField] private int moleculeCount = 40;
    [SerializeField] private float side = 4f;
    [SerializeField] private float rmsSpeed = 2f;

    private MoleculeBox gas;

    private void Start() => gas = new MoleculeBox(transform, moleculePrefab, moleculeCount, Vector3.one * side, rmsSpeed, 6);

    private void Update() => gas.Step(Time.deltaTime);
}
