/*
 * Shows an animated error board whenever the assigned Server raises OnErrorOccurred, and hides it
 * again from its OK button or after the help button opens a phone dialer.
 */
using DG.Tweening;
using Script.LoginFolder;
using UnityEngine;
using UnityEngine.UI;

namespace Script
{
    public class ErrorBoardHandle : MonoBehaviour
    {
        [SerializeField] private Button okBtn;
        [SerializeField] private Button getHelpBtn;
        [SerializeField] private float animationDuration = 0.5f;
        [SerializeField] private GameObject errorBoard;
        /// <summary>
        /// Used as the number in a tel: URL.
        /// </summary>
        [SerializeField] private string supportPhoneNumber = "+15555550100";

        /// <summary>
        /// Must be assigned before the component is enabled, because OnEnable subscribes to its
        /// event straight away.
        /// </summary>
        public Server server;

        private void OnEnable()
        {
            server.OnErrorOccurred += ShowErrorBoard;
        }
    
        private void OnDisable()
        {
            server.OnErrorOccurred -= ShowErrorBoard;
        }

        private void Start()
        {
            okBtn.onClick.AddListener(OnOkButtonClick);
            getHelpBtn.onClick.AddListener(OnGetHelpButtonClick);
        
            // Initialize error board state
            errorBoard.SetActive(false);
            // Zero scale matches the starting point of the show animation.
            errorBoard.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// The board stays active while it shrinks and is deactivated only in OnComplete, so the
        /// InBack animation stays visible.
        /// </summary>
        private void OnOkButtonClick()
        {
            // Hide error board with animation
            errorBoard.transform
                .DOScale(Vector3.zero, animationDuration)
                .SetEase(Ease.InBack)
                .OnComplete(() => errorBoard.SetActive(false));
        }

        private void ShowErrorBoard()
        {
            errorBoard.SetActive(true);
            // Resetting the scale first makes each show grow from nothing, even if a hide was
            // still running.
            errorBoard.transform.localScale = Vector3.zero;
            errorBoard.transform
                .DOScale(Vector3.one, animationDuration)
                .SetEase(Ease.OutBack);
        }
    
        private void OnGetHelpButtonClick()
        {
            // Open phone dialer with support number
            Application.OpenURL($"tel:{supportPhoneNumber}");
        
            // Close error board after initiating call
            OnOkButtonClick();
        }
    }
}
