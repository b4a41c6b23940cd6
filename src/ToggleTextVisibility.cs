/*
 * Toggles a text panel with a 0.2-second CanvasGroup fade, started from bookButton, and tints this
 * object's Image to show the state. Start hides the panel at zero alpha, adding a CanvasGroup if
 * needed. The toggle does nothing unless the panel, its group and this Image all exist.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToggleTextVisibility : MonoBehaviour
{
    public GameObject textObject;
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    [SerializeField] private Button bookButton;

    private Image _buttonImage;
    private CanvasGroup textCanvasGroup;

    void Start()
    {
        if (textObject != null)
        {
            textCanvasGroup = textObject.GetComponent<CanvasGroup>();

            if (textCanvasGroup == null)
            {
                textCanvasGroup = textObject.AddComponent<CanvasGroup>();
            }

            textCanvasGroup.alpha = 0;
            textObject.SetActive(false);
        }

        bookButton.onClick.AddListener(OnToggleTextButtonIconClicked);
        
        _buttonImage = GetComponent<Image>();
        if (_buttonImage != null)
        {
            _buttonImage.color = inactiveColor;
        }
    }


    private void OnToggleTextButtonIconClicked()
    {
        if (textObject == null || _buttonImage == null || textCanvasGroup == null)
            return;

        // The panel is deactivated only after the fade-out completes, so a click during that fade
        // still sees it active and takes the hide branch again.
        if (!textObject.activeSelf)
        {
            textObject.SetActive(true);

            textCanvasGroup.DOFade(1f, 0.2f).OnComplete(() =>
            {
                _buttonImage.color = activeColor;
            });
        }
        else
        {
            textCanvasGroup.DOFade(0f, 0.2f).OnComplete(() =>
            {
                textObject.SetActive(false);
                _buttonImage.color = inactiveColor;
            });
        }
    }
}
