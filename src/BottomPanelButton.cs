/*
 * Wraps one bottom-tab button: a click raises OnButtonClicked with this instance so a listener can
 * tell which tab fired, and the setters change its interactability, tint and label.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BottomPanelButton : MonoBehaviour
{
    [SerializeField] private Button m_Button;
    [SerializeField] private Image m_Image;
    [SerializeField] private TextMeshProUGUI m_Text;

    public event Action<BottomPanelButton> OnButtonClicked;

    private void OnEnable()
    {
        m_Button.onClick.AddListener(() => OnButtonClicked?.Invoke(this));
    }

    public void SetActiveState(bool state, Color color)
    {
        m_Button.interactable = state;
        m_Image.color = color;
    }

    public void SetText(string sectionText)
    {
        m_Text.text = sectionText;
    }
}
