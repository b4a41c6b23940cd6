using UnityEngine;

/// <summary>
/// The specific heats of a gas: the section's definition, those of the molar heats at constant pressure and at constant
/// volume, and that of their difference Cp − Cv = R (Inspector texts). The section's heating runs on the
/// RelationAmongHeatInternalEnergyAndWork beside it.
/// </summary>
public class RelativeTemperature : MonoBehaviour
{
    public string definition;
    public string definition2;
    public string definition3;
    public string definitionCpCv;
}
