/*
 * Each OnButtonColorChanged call flips a selected flag and sets an Image under the button's first
 * child to the selected or default color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonColorControll : MonoBehaviour
{
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color defaultColor;
    [SerializeField] private Button button;
    private Image _buttonImage;
    private bool _isSelected;

    private void Start()
    {
        // GetComponentInChildren also checks the child itself, so an Image on the first child wins
        // over deeper ones.
        _buttonImage = button.transform.GetChild(0)
            .GetComponentInChildren<Image>();
    }

    public void OnButtonColorChanged()
    {
        if (!_buttonImage)
            return;

        _isSelected = !_isSelected;

        _buttonImage.color = _isSelected ? selectedColor : defaultColor;
    }
}
