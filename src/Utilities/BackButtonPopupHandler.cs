using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    /// <summary>
    /// Opens the quit confirmation from the exit button or, on Android, the back key.
    /// </summary>
    public class BackButtonPopupHandler : MonoBehaviour
    {
        [SerializeField] private NoticePopUP noticePopUP;
        [SerializeField] private Button exitButton;

        void Start()
        {
            if (exitButton != null)
            {
                exitButton.onClick.AddListener(TryShowPopup);
            }
        }

        void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                    TryShowPopup();
            }
        }

        /// <summary>
        /// Shows the quit popup if a popup reference is assigned.
        /// </summary>
        public void TryShowPopup()
        {
            // With no popup assigned the button does nothing.
            if (!noticePopUP)
            {
                return;
            }
            

            // Show the popup for Yes/No choice
            noticePopUP.ShowQuitPopup(
                onYes: () => { Application.Quit(); },
                onNo: () => { }
            );
        }
    }
}
