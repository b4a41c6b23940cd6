using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Two-tab switcher. The selected tab's button is disabled and its paired GameObject is shown.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public Button[] uiButtons;
        public GameObject[] uiGameObjects;
        public static EventHandler<bool> OnDrawingSelected;
        
        private void Start()
        {
            // Add listeners for button clicks
            uiButtons[0].onClick.AddListener(() => ToggleUI(0));
            // Only indices 0 and 1 get listeners, so uiButtons needs at least two entries, and any
            // extra buttons are never clickable tabs.
            uiButtons[1].onClick.AddListener(() => ToggleUI(1));

            // Initialize the UI to show the first set of buttons by default
            ToggleUI(0);
        }

        private void ToggleUI(int activeIndex)
        {
            for (int i = 0; i < uiButtons.Length; i++)
            {
                // Toggle button interactability
                bool isActive = (i == activeIndex);
                uiButtons[i].interactable = !isActive;

                // Toggle associated GameObjects if provided
                if (uiGameObjects != null && i < uiGameObjects.Length)
                {
                    uiGameObjects[i].SetActive(isActive);
                }
            }

            // Sends true for any tab other than 0, which means tab 1 is treated as drawing mode.
            OnDrawingSelected?.Invoke(this, activeIndex != 0);
        }
    }
}
