/*
 * Makes the Image on this object act as a toggle with a hover highlight. A click flips the
 * selected state, entering shows selectedColor, and leaving restores the color of the current
 * state. Start first sets defaultColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestToggleButton : MonoBehaviour , IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
     [SerializeField] private Color selectedColor;
    [SerializeField] private Color defaultColor;
    private Image _buttonImage;
    private bool _isSelected;
    private void Start()
    {
        _buttonImage = GetComponent<Image>();
        _buttonImage.color = defaultColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(!_buttonImage)
            return;

        _isSelected = !_isSelected;
        _buttonImage.color = _isSelected ? selectedColor : defaultColor;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(!_buttonImage)
            return;
        
        // Hover shows selectedColor even when the button is not selected, until the pointer
        // leaves.
        _buttonImage.color = selectedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(!_buttonImage)
            return;
        
        _buttonImage.color = _isSelected ? selectedColor : defaultColor;
    }
}
