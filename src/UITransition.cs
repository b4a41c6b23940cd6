using DG.Tweening;
using ALRIRIO.UI;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Slides a set of book text panels in from the right screen edge, or back out, when the book
/// button is pressed, tinting the button to match the state held in _isActive. Each toggle disables
/// the button for 0.5 s, the same length as the slide. Hiding also turns the large PDF viewer off;
/// nothing here turns it on. DeactivateBookUI resets the state and hides everything at once without
/// sliding.
/// </summary>
public class UITransition : UIPanelBase
{
    [SerializeField] protected GameObject[] bookTexts;
    [SerializeField] protected GameObject bigPdfViewerScreen;
    [SerializeField] protected Color activeColor;
    [SerializeField] Color deActiveColor;
    [SerializeField] protected Button bookBtn;
    [SerializeField]  protected Image buttonImage;

    private bool _isActive;

    private void Awake()
    {
        foreach (var text in bookTexts)
        {
            text.SetActive(false);
        }
    }

    protected virtual void Start()
    {
        SetBookTextsActive(false);
        SetButtonColor(deActiveColor);

        bookBtn?.onClick.AddListener(ToggleBookTexts);
    }


    private void ToggleBookTexts()
    {
        if (bookBtn)
            bookBtn.interactable = false;

        _isActive = !_isActive;

        SetBookTextsActive(_isActive);
        SetBigScreenPdfActive(_isActive);

        SetButtonColor(_isActive ? activeColor : deActiveColor);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            if (bookBtn)
                bookBtn.interactable = true;
        });
    }

    private void SetBookTextsActive(bool state)
    {
        var screenWidth = Screen.width;

        var targetX = state ? 0f : screenWidth;

        var fromX = state ? screenWidth : 0f;

        foreach (var text in bookTexts)
        {
            if (!text) continue;

            var textRect = text.GetComponent<RectTransform>();

            if (!textRect) continue;

            // Killing the running slide drops its completion callback, so a slide-out cut short
            // never deactivates a panel that is now sliding in.
            textRect.DOKill();

            text.SetActive(true);

            // On a 1920-pixel-wide screen, showing moves a panel from x 1920 to 0, and hiding
            // moves it from 0 to 1920.
            textRect.anchoredPosition = new Vector2(fromX, textRect.anchoredPosition.y);

            textRect.DOAnchorPosX(targetX, 0.5f)
                .SetEase(Ease.InOutSine)
                .OnComplete(() =>
                {
                    if (!state)
                        text.SetActive(false);
                });
        }
    }

    private void SetButtonColor(Color color)
    {
        if (buttonImage)
            buttonImage.color = color;
    }

    private void SetBigScreenPdfActive(bool state)
    {
        if (!state)
            bigPdfViewerScreen.SetActive(false);
    }

    public void DeactivateBookUI()
    {
        _isActive = false;

        foreach (var text in bookTexts)
            text.SetActive(false);

        SetBigScreenPdfActive(false);

        SetButtonColor(deActiveColor);
    }
}
