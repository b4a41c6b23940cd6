using TMPro;
using UnityEngine;

namespace Android
{
    /// <summary>
    /// Opens the on-screen keyboard when the input field is selected and ends editing once the
    /// keyboard closes.
    /// </summary>
    public class KeybordActivator : MonoBehaviour
    {
        private TMP_InputField _inputField;
        private TouchScreenKeyboard _keyboard;


        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {
            _inputField = GetComponent<TMP_InputField>();



            _inputField.onSelect.AddListener(OnSelect);
        }

        void OnSelect(string text)
        {
            _keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
        }


        // Update is called once per frame
        void Update()
        {
            // Once the keyboard has closed, the field is deactivated so it stops holding focus.
            if (_keyboard != null && !_keyboard.active)
            {
                _inputField.DeactivateInputField();
            }
        }
    }
}
