/*
 * Wraps a serialized Button and its TextMeshPro label. Callers can fetch the button to attach
 * handlers and can replace the label text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIButtons : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI buttonsText;

    public Button GetButton() { return button; } //--> Get the "Button"

    public void SetButtonText(string btText) // -->> Set the button text 
    {
        buttonsText.text = btText;
    }
}
