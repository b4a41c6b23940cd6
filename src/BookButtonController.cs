/*
 * Toggles a set of small PDF panels from a UI Toolkit button. Each click flips one flag, slides
 * the panels in from the right or out to the right with DOTween, hides the big viewer when turning
 * off, and tints the button. OnEnable must run before Start, because Start tints the button that
 * OnEnable finds. DeactivateBookUI resets everything at once without animation.
 */
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;

public class BookButtonController : MonoBehaviour
{
    [SerializeField]
    protected GameObject[] _smallPdfViewerScreen;

    [SerializeField]
    protected GameObject bigPdfViewerScreen;

    [SerializeField]
    protected Color activeColor;

    [SerializeField]
    private Color deActiveColor;

    private bool _isActive = false;
    private Button _bookButton;

    public UIDocument _uiDocument;
    private VisualElement root;

    private void Awake()
    {
        foreach (var panel in _smallPdfViewerScreen)
        {
            panel.SetActive(false);
        }
    }


    private void OnEnable()
    {
        root = _uiDocument.rootVisualElement;

        _bookButton = root.Q<Button>("bookBtn");

        _bookButton.style.visibility = Visibility.Visible;
        // Subscribed on each enable and removed on disable, so one click always toggles once.
        _bookButton.clicked += ToggleBookTexts;
    }

    private void OnDisable()
    {
        _bookButton.clicked -= ToggleBookTexts;
    }

    protected virtual void Start()
    {
        SetBookTextsActive(false);
        SetButtonColor(deActiveColor);
    }

    private void ToggleBookTexts()
    {
        _isActive = !_isActive;

        SetBookTextsActive(_isActive);
        SetBigScreenPdfActive(_isActive);

        SetButtonColor(_isActive ? activeColor : deActiveColor);
    }

    /// <summary>
    /// Positions are anchored X values in screen pixels. With a width of 1080, showing starts each
    /// panel at 1080 and tweens it to 0 over 0.5 s; hiding starts it at 0, ends at 1080 and then
    /// deactivates the panel.
    /// </summary>
    private void SetBookTextsActive(bool state)
    {
        float screenWidth = Screen.width;
        float targetX = state ? 0 : screenWidth;
        float hideX = state ? screenWidth : 0;

        foreach (var panel in _smallPdfViewerScreen)
        {
            if (panel)
            {
                RectTransform rectTransform = panel.GetComponent<RectTransform>();

                if (rectTransform)
                {
                    // Stops any running slide first, so a quick second click cannot let an earlier
                    // hide deactivate a panel that is now being shown.
                    rectTransform.DOKill();

                    // The panel must be active for the hide slide to be seen; the completion
                    // callback turns it off again.
                    panel.SetActive(true);
                    rectTransform.anchoredPosition = new Vector2(hideX, rectTransform.anchoredPosition.y);
                    rectTransform.DOAnchorPosX(targetX, 0.5f)
                                 .SetEase(Ease.OutCubic)
                                 .OnComplete(() =>
                                 {
                                     if (!state)
                                         panel.SetActive(false);
                                 });

                }
            }
        }
    }

    private void SetButtonColor(Color color)
    {
        this._bookButton.style.unityBackgroundImageTintColor = color;
    }
    /// <summary>
    /// Only turns the big viewer off; a true state leaves it as it is.
    /// </summary>
    private void SetBigScreenPdfActive(bool state)
    {
        if (!state)
        {
            bigPdfViewerScreen.SetActive(false);
        }
    }


    /// <summary>
    /// Hides the panels at once with no slide, and clears the flag so the next click shows them
    /// again.
    /// </summary>
    public void DeactivateBookUI()
    {
        _isActive = false;
        foreach (var panel in _smallPdfViewerScreen)
        {
            panel.SetActive(false);
        }

        SetBigScreenPdfActive(false);
        SetButtonColor(deActiveColor);
    }
}
