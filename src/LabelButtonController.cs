/*
 * Toggles a group of label objects from two buttons, a main one and a submenu one. The buttons
 * share one _isActive flag, so either can undo the other. Start hides every label and gives the
 * indicator image defaultColor. Each toggle sets every label to the new state and recolors that
 * image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LabelButtonController : MonoBehaviour
{

    [SerializeField] private GameObject[] labels;
    [SerializeField] private Image labelBtnImage;
    [SerializeField] private Button labelButton;
    [SerializeField] private Button subMenuLabelBtn;
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color defaultColor;
    [SerializeField] private float fadeDuration = 0.2f;
    private bool _isActive;

    private void Start()
    {
        if (labelBtnImage)
            labelBtnImage.color = defaultColor;

        foreach (var label in labels)
        {
            label?.SetActive(false);
        }
        
        labelButton.onClick.AddListener(ToggleLabels);
        subMenuLabelBtn.onClick.AddListener(ToggleLabels);
        
        UpdateUI();
    }

    private void Update()
    {
        IsPointerOverUIElement();
    }

    private void ToggleLabels()
    {
        _isActive = !_isActive;
        foreach (var label in labels)
        {
            label.SetActive(_isActive);
        }
        
        UpdateUI();
    }

    private void UpdateUI()
    {
        // selectedColor marks the labels as shown and defaultColor marks them as hidden.
        var color = _isActive ? selectedColor : defaultColor;
        labelBtnImage.color = color;
    }

    private bool IsPointerOverUIElement()
    {
        return EventSystem.current && EventSystem.current.IsPointerOverGameObject();
    }
}
