/*
 * Works like SubMenuToggleControll, except that wiring happens in Start, no button is highlighted
 * initially, and each click flips only the clicked button's text color. The clicked index goes out
 * through this class's own static event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ALRIRIO.UI;
using TMPro;

namespace UI
{
    public class Submenu : UIPanelBase
    {
        public static event Action<int> OnSubmenuButtonClicked;
        [SerializeField] private List<Button> m_Buttons;

        private RectTransform _panelRectTransform;
        private Button _activeButton;

        public Color activeColor;
        public Color deActiveColor;

        protected virtual void Start()
        {
            _panelRectTransform = m_Panel.GetComponent<RectTransform>();
            foreach (var subButton in m_Buttons)
            {
                subButton.onClick.AddListener(() =>
                {
                    ToggleButtonColor(subButton);
                    OnSubmenuButtonClicked?.Invoke(m_Buttons.IndexOf(subButton));
                });
            }
        }

        public override void Show()
        {
            base.Show();
            RectPopIn(_panelRectTransform, 0.5f, 0.4f);
        }

        // Toggle the clicked button's text color between active and inactive
        private void ToggleButtonColor(Button clickedButton)
        {
            var buttonText = clickedButton.GetComponentInChildren<TMP_Text>();
            if (!buttonText)
            {
                return;
            }

            // Colors are compared exactly, so any color other than deActiveColor, such as an
            // untouched starting color, becomes deActiveColor on the first click and activeColor
            // on the second.
            buttonText.color = buttonText.color == deActiveColor ? activeColor : deActiveColor;
        }
    }
}
