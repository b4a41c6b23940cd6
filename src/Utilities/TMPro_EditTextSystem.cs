/*
 * Hooks the username and password input fields so that selecting either one calls OnFieldSelected
 * with that field, after asking each to hide the mobile input box shown above the on-screen
 * keyboard.
 */
using UnityEngine;
using TMPro;

namespace Utilities
{
    public class TMPro_EditTextSystem : MonoBehaviour
    {
        [SerializeField] private TMP_InputField usernameField;
        [SerializeField] private TMP_InputField passwordField;

        private TMP_InputField activeField;
        private TouchScreenKeyboard keyboard;
        private string prevText = "";
        private int prevCaret = 0;
        private bool initialized = false;

        void Start()
        {
            // listen for when fields are selected
            if (usernameField != null)
            {
                usernameField.shouldHideMobileInput = true;
                // The lambda ignores the string it receives and passes the field itself, so one
                // handler serves both fields.
                usernameField.onSelect.AddListener((_) => OnFieldSelected(usernameField));
            }

            if (passwordField != null)
            {
                passwordField.shouldHideMobileInput = true;
                passwordField.onSelect.AddListener((_) => OnFieldSelected(passwordField));
            }
        }

        void OnFieldSelected(TMP_InputField field)
        {
        }

        void Update()
        {
           
        }
    }
}
