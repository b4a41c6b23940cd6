/*
 * Highlights one submenu button at a time and broadcasts the clicked button's index through a
 * static event shared by every instance. Awake wires each button to recolor the whole set and
 * raise the event, then highlights the first button without raising the event. Show calls
 * RectPopIn on the panel's RectTransform cached in Awake.
 */
using System;
using ALRIRIO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    public class SubMenuToggleControll : UIPanelBase
    {
        public static event Action<int> OnSubmenuButtonClicked;
        [SerializeField] private List<Button> m_Buttons;

        private RectTransform _panelRectTransform;
        private Button _activeButton; // The currently active button

        public Color activeColor;
        public Color deActiveColor;

        protected virtual void Awake()
        {
            _panelRectTransform = m_Panel.GetComponent<RectTransform>();

            // Add listeners to buttons
            foreach (var subButton in m_Buttons)
            {
                subButton.onClick.AddListener(() =>
                {
                    ToggleButtonColor(subButton);
                    // IndexOf returns the first match, so a button listed twice always reports its
                    // first position.
                    OnSubmenuButtonClicked?.Invoke(m_Buttons.IndexOf(subButton));
                });
            }

            // Initialize the first button as active
            if (m_Buttons.Count > 0)
            {
                ToggleButtonColor(m_Buttons[0]);
            }
        }

        public override void Show()
        {
            base.Show();
            RectPopIn(_panelRectTransform, 0.5f, 0.4f);
        }

        // Set the clicked button's color to active and others to inactive
        private void ToggleButtonColor(Button clickedButton)
        {
            // Buttons without a TMP_Text child are skipped entirely, so _activeButton is only
            // updated when the clicked button has text.
            foreach (var button in m_Buttons)
            {
                var buttonText = button.GetComponentInChildren<TMP_Text>();
                if (!buttonText) continue;

                if (button == clickedButton)
                {
                    buttonText.color = activeColor;
                    _activeButton = clickedButton;
                }
                else
                {
                    buttonText.color = deActiveColor;
                }
            }
        }
    }
}
