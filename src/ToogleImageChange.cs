/*
 * Each click swaps the sprite of an Image under the button's first child between onImage and
 * offImage; it starts unselected, so the first click shows onImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleImageChange : MonoBehaviour
{
   
    [SerializeField] private Sprite onImage;
    [SerializeField] private Sprite offImage;
    [SerializeField] private Button button;
    private Image _buttonImage;
    private bool _isSelected;

    private void Start()
    {
        _buttonImage = button.transform.GetChild(0)
            .GetComponentInChildren<Image>();
        button.onClick.AddListener(OnButtonImageChanged);
    }

    private void OnButtonImageChanged()
    {
        if(!_buttonImage)
            return;

        _isSelected = !_isSelected;
        _buttonImage.sprite = _isSelected ? onImage : offImage;
    }
}
