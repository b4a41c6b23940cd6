using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Coulomb's law section: its definition texts and the force demonstrations (one object each) that the
/// sub-buttons pick.
/// </summary>
public class Sec2CoulombsLawController : MonoBehaviour
{
    public string definition;
    public string positiveDef;
    public string negativeDef;

    [SerializeField] private List<GameObject> forceDemos = new List<GameObject>();

    /// <summary>
    /// Shows demonstration number mode (1 for the first) and hides the others; a number outside the list hides them all.
    /// </summary>
    public void SetCurrentAttractionRepultionForce(int mode)
    {
        for (int i = 0; i < forceDemos.Count; i++)
        {
            forceDemos[i].SetActive(i == mode - 1);
        }
    }
}
