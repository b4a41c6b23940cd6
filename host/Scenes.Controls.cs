/*
 * Registers the control scenes: each Add pairs a scene name with a builder that makes its own
 * canvas through Basics() and hangs the script and the parts it needs beneath it. IconButton
 * serves both icon-button scripts and ValidatedField both validator scenes, so a change to either
 * helper reaches both of its scenes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>Scenes for the small UI controls: the parts their scripts look up, a dropdown sample, the animated text (its
    /// text a placeholder named after its field), and input fields that use the project's validators.</summary>
    public static partial class Scenes
    {
        static void AddControls()
        {
            Add("TestToggleButton", () => Ui("TestToggleButton", Basics(), typeof(Image), typeof(TestToggleButton)));
            Add("ToogleImageChange", () => IconButton(Ui("ToogleImageChange", Basics()).AddComponent<ToogleImageChange>()));
            Add("ButtonColorControll", () => IconButton(Ui("ButtonColorControll", Basics()).AddComponent<ButtonColorControll>()));
            Add("DropdownSample", () =>
            {
                var canvas = Basics();
                var sample = Ui("DropdownSample", canvas).AddComponent<DropdownSample>();
                var text = Ui("text", canvas, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                // Local helper that closes over canvas, so both dropdowns land on the same canvas
                // with the same three options.
                TMP_Dropdown Dropdown(string name)
                {
                    var d = Ui(name, canvas, typeof(Image), typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
                    d.AddOptions(new List<string> { "Option A", "Option B", "Option C" });
                    return d;
                }
                var plain = Dropdown("dropdownWithoutPlaceholder");
                var withPlaceholder = Dropdown("dropdownWithPlaceholder");
                withPlaceholder.placeholder = Ui("placeholder", withPlaceholder.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                // TMP_Dropdown accepts -1 only when a placeholder is set, which is why the
                // placeholder is assigned first. Index -1 selects no option, so this dropdown
                // shows its placeholder while the plain one keeps option 0.
                withPlaceholder.value = -1;
                Wiring.Set(sample, "text", text);
                Wiring.Set(sample, "dropdownWithoutPlaceholder", plain);
                Wiring.Set(sample, "dropdownWithPlaceholder", withPlaceholder);
                // The click handler is added at runtime with AddListener, so it is not stored as a
                // persistent listener in the button's serialized event.
                Ui("Button", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(sample.OnButtonClick);
            });
            Add("TMPTextAnimator", () =>
            {
                var animator = Ui("TMPTextAnimator", Basics()).AddComponent<TMPTextAnimator>();
                // The text object is made under the animator's own transform, and its text is set
                // to its field name.
                Part<TextMeshProUGUI>(animator, "tmpText", animator.transform).text = "tmpText";
            });
            // Each validator is a ScriptableObject made in memory with CreateInstance, one per
            // scene.
            Add("TMP_DigitValidator", () => ValidatedField(ScriptableObject.CreateInstance<TMP_DigitValidator>()));
            Add("TMP_PhoneNumberValidator", () => ValidatedField(ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>()));
        }

        /// <summary>The script's button, with the icon image that the script finds as the button's first child.</summary>
        static void IconButton(MonoBehaviour script)
        {
            // The button sits under the script's object, and the script receives its Button
            // component rather than the GameObject.
            var button = Ui("button", script.transform, typeof(Image), typeof(Button));
            Ui("icon", button.transform, typeof(Image));
            Wiring.Set(script, "button", button.GetComponent<Button>());
        }

        /// <summary>
        /// Builds the field on its own canvas. A child text becomes its textComponent, the text
        /// that TMP_InputField renders input into, and then the field is given the validator.
        /// </summary>
        static void ValidatedField(TMP_InputValidator validator)
        {
            var canvas = Basics();
            var field = Ui("InputField", canvas, typeof(Image), typeof(TMP_InputField)).GetComponent<TMP_InputField>();
            field.textComponent = Ui("Text", field.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            field.inputValidator = validator;
        }
    }
}
