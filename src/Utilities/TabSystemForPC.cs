/*
 * Moves focus through a list of input fields with Tab, wrapping at the end, and presses the login
 * button on Return or keypad Enter. Selecting a field by hand updates the shared index through
 * SetManualActivation, so Tab continues from that field.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Utilities
{
    public class TabSystemForPC : MonoBehaviour
    {
        int indexCounter = 0;
        [SerializeField] List<TMP_InputField> inputFieldList;
        [SerializeField] Button loginButton;

        void Start()
        {
            indexCounter = 0;
            // Needs at least one field in the list; the first field gets focus at start.
            inputFieldList[indexCounter].ActivateInputField();

            foreach (TMP_InputField field in inputFieldList)
            {
                field.onSelect.AddListener((string arg0) =>
                {
                    SetManualActivation(field);
                });
            }
        }

        void SetManualActivation(TMP_InputField field)
        {
            for (int i = 0; i < inputFieldList.Count; i++)
            {
                if (field == inputFieldList[i])
                {
                    // If the same field appears twice in the list, the last match wins.
                    indexCounter = i;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Tab over the input fields.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                indexCounter++;

                // Wraps to the first field: with three fields, index 2 advances to 3 and is reset
                // to 0.
                if (indexCounter >= inputFieldList.Count)
                {
                    indexCounter = 0;
                }

                inputFieldList[indexCounter].ActivateInputField();
            }

            // Check for return key or keypad enter key to press the login button.
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                if (loginButton != null)
                    loginButton.onClick.Invoke();
            }
        }

    }
}
