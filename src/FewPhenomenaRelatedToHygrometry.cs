using UnityEngine;

/// <summary>
/// A few phenomena related to hygrometry: the six texts (Inspector data) that the section's buttons show.
/// </summary>
public class FewPhenomenaRelatedToHygrometry : MonoBehaviour
{
    public string phenomena1;
    public string phenomena2;
    public string phenomena3;
    public string phenomena4;
    public string phenomena5;
    public string phenomena6;
}
