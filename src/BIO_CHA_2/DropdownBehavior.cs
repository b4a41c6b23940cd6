using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace BIO_CHA_2
{
    /// <summary>
    /// Fills a TMP dropdown from data and shows only the item groups whose dropDownIndex matches
    /// the selection.
    /// </summary>
    public class DropdownBehavior : MonoBehaviour
    {
        [System.Serializable]
        public class ItemHandler
        {
            public int dropDownIndex;
            public GameObject[] itemObject;
            
        }

        [Header("Dropdown Component")]
        public TMP_Dropdown dropdown; // Reference to the TMP_Dropdown component.

        [Header("Dropdown String")]
        public string[] data; // Array of object names to populate the dropdown.

        public ItemHandler[] itemHandler;

        void OnEnable()
        {
            // Populate dropdown options and set the default value (select only)
            PopulateDropdown();
            // Index 0 is treated as the placeholder, so handlers should not use 0 unless they
            // should show on start.
            dropdown.value = 0; // Start at "Select" option.

            // Add listener for dropdown value changes.
            dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

            // Update initial visibility (all objects inactive at index 0)
            UpdateObjectVisibility(0);
        }

        void OnDisable()
        {
            // Deactivate all objects
            DeactivateItemManager();

            // Remove listener for dropdown value changes.
            dropdown.onValueChanged.RemoveListener(OnDropdownValueChanged);
        }

        void PopulateDropdown()
        {
            // Clear existing options in the dropdown.
            dropdown.ClearOptions();

            // Convert the array to a list of strings for TMP dropdown.
            List<string> options = new List<string>(data);

            // Add the list of options to the dropdown.
            dropdown.AddOptions(options);
        }

        void DeactivateItemManager()
        {
            // -1 matches no handler whose index is zero or higher, so every item is hidden.
            UpdateObjectVisibility(-1);
        }

        void OnDropdownValueChanged(int index)
        {
            // Show/hide objects based on the selected index
            UpdateObjectVisibility(index);
        }

        void UpdateObjectVisibility(int currentIndex)
        {
            // Show/hide objects based on the selected index
            foreach (ItemHandler item in itemHandler)
            {
                foreach (GameObject obj in item.itemObject)
                {
                    // Several handlers may list the same object; the last one processed wins.
                    obj.SetActive(item.dropDownIndex == currentIndex);
                }
            }
        }
    }

}
