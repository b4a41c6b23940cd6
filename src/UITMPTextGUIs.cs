/*
 * Replaces the text of one serialized TextMeshPro label when asked.
 */
using UnityEngine;
using TMPro;
public class UITMPTextGUIs : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI tmpTexts;

    public void SetTexts(string text)
    {
        tmpTexts.text = text;
    }
}
