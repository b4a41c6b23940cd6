/*
 * A text button that grows in height to fit its wrapped label, between a minimum and a cap, and
 * shows an active or inactive colour. All live instances register in one static list. When any of
 * them is clicked, it sets every registered button inactive and then makes itself active, so at
 * most one registered button is highlighted. References left empty in the inspector are filled
 * from this object or its children in Awake, before Start uses them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using TMPro;

[RequireComponent(typeof(RectTransform))]
public class SubSectionButtonController : MonoBehaviour, IPointerClickHandler
{
    [Header("References")]
    public TMP_Text buttonText;       // Text inside the button
    public Image buttonImage;         // Button background image
    public Button thisButton;         // Optional reference to Unity Button

    [Header("Settings")]
    public float verticalPadding = 20f; // Extra space above/below text
    public float minHeight = 40f;       // Minimum button height
    public float maxHeightMultiplier = 2f; // Max height = initialHeight * multiplier

    [Header("Colors")]
    public Color activeColor = Color.green;
    public Color inActiveColor = Color.white;

    /// <summary>
    /// This list is shared by every instance. A button joins it in Start and leaves it in
    /// OnDestroy, so a button whose Start has not run yet is not reset by SetActiveExclusive.
    /// </summary>
    private static List<SubSectionButtonController> allButtons = new List<SubSectionButtonController>();

    private RectTransform rectTransform; //--> Button transform
    private RectTransform textRect; //--> Text rect transform
    private bool isActive = false;

    private float initialHeight;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        if (thisButton == null)
            thisButton = GetComponent<Button>();

        if (buttonImage == null)
            buttonImage = GetComponent<Image>();

        if (buttonText == null)
            buttonText = GetComponentInChildren<TMP_Text>();

        if (buttonText != null)
            textRect = buttonText.GetComponent<RectTransform>();
    }

    void Start()
    {
        // The height is read here, before UpdateHeight resizes anything, so the height cap stays
        // based on the layout height rather than a previous fit.
        initialHeight = rectTransform.rect.height;
        SetInactive();
        UpdateHeight();
        allButtons.Add(this);
    }

    void OnDestroy()
    {
        allButtons.Remove(this);
    }

    public void UpdateHeight()
    {
        if (buttonText == null || textRect == null)
            return;

        // Wrapping must be on, and the mesh refreshed, so that the preferred height reflects the
        // line breaks at the given width.
        buttonText.textWrappingMode = TextWrappingModes.Normal;
        buttonText.ForceMeshUpdate();

        Vector2 textSize = buttonText.GetPreferredValues(
            buttonText.text,
            rectTransform.rect.width - 10f,
            Mathf.Infinity
        );

        // Example: text height 30 plus padding 20 gives 50. That is above minHeight 40 and below a
        // cap of 80 (initial height 40 times 2), so the button becomes 50 tall.
        float desiredHeight = textSize.y + verticalPadding;
        desiredHeight = Mathf.Max(desiredHeight, minHeight);
        desiredHeight = Mathf.Min(desiredHeight, initialHeight * maxHeightMultiplier);

        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, desiredHeight);

        // The label is stretched to fill the button, inset by 10 on the left and right and 5 on
        // the top and bottom.
        textRect.anchorMin = new Vector2(0f, 0f);
        textRect.anchorMax = new Vector2(1f, 1f);
        textRect.offsetMin = new Vector2(10f, 5f);
        textRect.offsetMax = new Vector2(-10f, -5f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SetActiveExclusive();
    }

    public void SetActiveExclusive()
    {
        // This loop also resets this button, so SetActive runs last and wins.
        foreach (var btn in allButtons)
        {
            btn.SetInactive();
        }
        SetActive();
    }

    public void SetActive()
    {
        isActive = true;
        if (buttonImage != null)
            buttonImage.color = activeColor;
        // Only activation re-measures the height; SetInactive changes only the colour.
        UpdateHeight();
    }

    public void SetInactive()
    {
        isActive = false;
        if (buttonImage != null)
            buttonImage.color = inActiveColor;
    }
}
