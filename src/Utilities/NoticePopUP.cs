/*
 * A popup panel that also runs in the editor, copying inspector text and button visibility flags
 * into its TMP labels and buttons whenever it is enabled. Awake keeps the first instance as the
 * static Instance and destroys later ones. ShowQuitPopup binds the left button to the yes callback
 * and the right button to the no callback, each then hiding the panel, flips the panel's active
 * state and pops its first child in from zero scale.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

namespace Utilities
{
    /// <summary>
    /// Runs the lifecycle methods in edit mode too, so the inspector text and toggles show on the
    /// panel without entering play mode.
    /// </summary>
    [ExecuteAlways]
    public class NoticePopUP : MonoBehaviour
    {
        public static NoticePopUP Instance { get; private set; }
        #region UIElements

        [Header("Button Visibility Togglers")]
        [SerializeField] private bool showLeftButton = true;
        [SerializeField] private bool showMiddleButton = true;
        [SerializeField] private bool showRightButton = true;
        [SerializeField] private bool showCloseButton = true;

        [Space]
        [Header("UI Elements")]
        [SerializeField] TextMeshProUGUI title;
        [SerializeField] TextMeshProUGUI info;
        [SerializeField] TextMeshProUGUI info2;
        [SerializeField] Button leftButton;
        [SerializeField] Button middleButton;
        [SerializeField] Button rightButton;
        [SerializeField] Button closeButton;

        #endregion
        #region TextContents

        [Space]
        [Header("Text Contents")]
        [SerializeField] [TextArea, Tooltip("For Bangla Use ANSII V2 Text")] private string titleField;
        [SerializeField] [Tooltip("For Bangla Use ANSII V2 Text"), TextArea] private string infoField;
        [SerializeField] [Tooltip("For Bangla Use ANSII V2 Text"), TextArea] private string infoField2;
        [SerializeField] [Tooltip("For Bangla Use ANSII V2 Text")] private string leftButtonText;
        [SerializeField] [Tooltip("For Bangla Use ANSII V2 Text")] private string middleButtonText;
        [SerializeField] [Tooltip("For Bangla Use ANSII V2 Text")] private string rightButtonText;

        #endregion
        void Awake()
        {
            // Destroy duplicates
            if (Instance != null && Instance != this)
            {
                // Removes the whole GameObject of the later copy, children included.
                Destroy(gameObject);
                return;
            }

            Instance = this;   // Only assign if not a duplicate
        }
        public void ShowQuitPopup(System.Action onYes, System.Action onNo)
        {
            // Clears earlier runtime listeners so repeated calls do not stack callbacks from
            // previous popups.
            leftButton.onClick.RemoveAllListeners();
            rightButton.onClick.RemoveAllListeners();
            leftButton.onClick.AddListener(() => { onYes?.Invoke(); Hide(); });
            rightButton.onClick.AddListener(() => { onNo?.Invoke(); Hide(); });
            // Flips visibility: an inactive panel is shown, while one already active is hidden by
            // this same call.
            gameObject.SetActive(!this.gameObject.activeInHierarchy);
            // Needs at least one child; it grows from zero to full size over 0.5 seconds with an
            // overshooting OutBack ease.
            gameObject.transform.GetChild(0).localScale = Vector3.zero;
            gameObject.transform.GetChild(0).DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        }
        void Hide()
        {
            this.gameObject.SetActive(false);
        }
        void OnEnable()
        {
            // Reapplies inspector values each time the panel is shown, including each
            // ShowQuitPopup.
            ApplySettings();
        }

        void Start()
        {
            // Applies once more in play mode after every Awake and OnEnable has run.
            if(Application.isPlaying)
                ApplySettings();
        }

        void ApplySettings()
        {
            if (title != null)
                title.text = titleField;
                
            if (info != null)
                info.text = infoField;
            if (info2 != null)
                info2.text = infoField2;
                
            if (leftButton != null)
            {
                leftButton.gameObject.SetActive(showLeftButton);
                // Each button's label is the first TMP text found among its children.
                TextMeshProUGUI btnText = leftButton.GetComponentInChildren<TextMeshProUGUI>();
                if (btnText != null)
                    btnText.text = leftButtonText;
            }
            
            if (rightButton != null)
            {
                rightButton.gameObject.SetActive(showRightButton);
                TextMeshProUGUI btnText = rightButton.GetComponentInChildren<TextMeshProUGUI>();
                if (btnText != null)
                    btnText.text = rightButtonText;
            }
            
            if (middleButton != null)
            {
                middleButton.gameObject.SetActive(showMiddleButton);
                TextMeshProUGUI btnText = middleButton.GetComponentInChildren<TextMeshProUGUI>();
                if (btnText != null)
                    btnText.text = middleButtonText;
            }
            
            if (closeButton != null)
            {
                // The close button only has its visibility set; it gets no text.
                closeButton.gameObject.SetActive(showCloseButton);
            }
        }
    }
}
