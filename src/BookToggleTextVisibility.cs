/*
 * Shows or hides a set of text objects when a button is clicked, and tints the button image to
 * match. Start hides all the texts and sets the inactive color. Each click then flips _isActive
 * and applies both the visibility and the color again.
 */
using ALRIRIO.UI;
using UnityEngine;
using UnityEngine.UI;

public class BookToggleTextVisibility : UIPanelBase
{
    [SerializeField] protected GameObject[] bookTexts;
    [SerializeField] protected Color activeColor;
    [SerializeField] private Color deActiveColor;
    [SerializeField] protected Button bookBtn;
    [SerializeField] protected Image buttonImage;
    private bool _isActive;
 
    protected virtual void Start()
    {
        SetBookTextsActive(false);
        SetButtonColor(deActiveColor);
        // If bookBtn is null, no listener is added and the texts stay hidden.
        bookBtn?.onClick.AddListener(ToggleBookTexts);
    }

    private void ToggleBookTexts()
    {
        _isActive = !_isActive;
        SetBookTextsActive(_isActive);
        SetButtonColor(_isActive ? activeColor : deActiveColor);
    }

    private void SetBookTextsActive(bool state)
    {
        foreach (var text in bookTexts)
        {
            text?.SetActive(state);
        }
    }

    private void SetButtonColor(Color color)
    {
        if (buttonImage != null)
        {
            buttonImage.color = color;
        }
    }
}
