/*
 * Exposes a serialized TextMeshPro input field and lets callers set the text of its title label.
 */
using UnityEngine;
using TMPro;

public class UIInputFields : MonoBehaviour
{
    [SerializeField] private TMP_InputField uiInputField;
    [SerializeField] private TextMeshProUGUI inputfieldTitle;

    public TMP_InputField GetInputField() { return uiInputField; }

    public void SetTitle(string title)
    {
        inputfieldTitle.text = title;
    }
}
