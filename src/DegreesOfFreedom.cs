/*
 * Holds four definition texts and exposes three serialized scene objects through read-only
 * properties, so other code can reach them without reassigning them.
 */
using UnityEngine;

public class DegreesOfFreedom : MonoBehaviour
{
    public string degreesOfFreedomDefinition;
    public string equalDivisionOfPowerDifinition;
    public string steamAndGasDefinition;
    public string saturatedAndUnsaturatedVapourPressureDefinition;

    [SerializeField] private GameObject degreeOfFreedom;
    [SerializeField] private GameObject equipartition;
    [SerializeField] private GameObject steamnGas;

    public GameObject Equipartition { get { return equipartition; } }
    public GameObject SteamnGas { get { return steamnGas; } }
    public GameObject DegreeOfFreedom { get { return degreeOfFreedom; } }
}
