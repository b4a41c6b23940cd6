/*
 * Gives subclasses a toggle that flips a selected flag and sets the assigned Image to the selected
 * or default color; with no Image, the flag is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonBase : MonoBehaviour
{
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color defaultColor;
    [SerializeField] private Image buttonImage;
    private bool isSelected;

    protected virtual void OnButtonColorChanged()
    {
        if(!buttonImage)
            return;

        isSelected =  !isSelected;
        buttonImage.color = isSelected ? selectedColor : defaultColor;
        
        
    }
}
