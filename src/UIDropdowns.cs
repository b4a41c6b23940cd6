using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIDropdowns : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown uiDropdown; //--> Serialized TMP Dropdown access

    /// <summary>
    /// Hands the Inspector-assigned dropdown to code that fills or reads it.
    /// </summary>
    public TMP_Dropdown GetTMP_Dropdown() //--> Dropdown accessing method
    {
        return uiDropdown;
    }
}
