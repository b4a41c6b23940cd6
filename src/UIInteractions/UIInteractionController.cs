/*
 * Keeps a static Instance, which is the first controller to wake. On Awake, it hides the sliders,
 * text GUIs, buttons, input fields, dropdowns and section objects that were assigned in the
 * Inspector. Callers then ask for a control group through one of the Get methods. Each of these
 * methods reactivates the parent of that group's first element and returns the whole array. The
 * controls themselves stay inactive until the caller enables them.
 */
using UnityEngine;

namespace UIInteractions
{
    public class UIInteractionController : MonoBehaviour
	{

        [Header("Sliders")]
        [SerializeField]
        private UISliders[] uiSliders;

        [Header("Buttons")]
        [SerializeField]
        private UIButtons[] uiButtons;

        [Header("TMPTextGUI")]
        [SerializeField]
        private UITMPTextGUIs[] uiTMPGUIs;


        [Header("Input Fields")]
        [SerializeField] private UIInputFields[] uiInputFields;

        [Header("UI Dropdowns")]
        [SerializeField] private UIDropdowns[] uiDropdowns;


        [Header("Togglers")]
        [SerializeField]
        private UITogglers[] uiTogglers;

        [Space]
        [Header("Section Refs")]
        [SerializeField]
        private GameObject[] uiSections;


        public static UIInteractionController Instance { get; private set; }

        private void Awake()
        {
            // Only the first controller is stored. A later instance does not replace it, but it
            // still runs Initialize on its own arrays.
            if (Instance == null)
            {
                Instance = this;
            }
            Initialize();
        }

        private void Initialize()
        {
            // The togglers array is not hidden here, so togglers keep their state from the scene.
            for (int i = 0; i < uiSliders.Length; i++)
            {
                uiSliders[i].gameObject.SetActive(false);
            }
            for (int j = 0; j < uiTMPGUIs.Length; j++)
            {
                uiTMPGUIs[j].gameObject.SetActive(false);
            }
            for (int k = 0; k < uiButtons.Length; k++)
            {
                uiButtons[k].gameObject.SetActive(false);
            }
            for (int l = 0; l < uiInputFields.Length; l++)
            {
                uiInputFields[l].gameObject.SetActive(false);
            }
            for (int m = 0; m < uiDropdowns.Length; m++)
            {
                uiDropdowns[m].gameObject.SetActive(false);
            }
            // Sections are hidden after the controls. These same objects may be the parents that
            // the Get methods turn back on.
            SetUISectionDeactivate();
        }
        public void SetUISectionDeactivate()
        {
            foreach (GameObject uiSection in uiSections)
            {
                uiSection.SetActive(false);
            }
        }
        /// <summary>
        /// This method requires at least one element, or indexing element 0 throws. It activates
        /// only the first slider's parent, so it assumes every slider shares that parent.
        /// </summary>
        public UISliders[] GetUISliders()
        {
            uiSliders[0].transform.parent.gameObject.SetActive(true);
            return uiSliders;
        }
        public UITMPTextGUIs[] GetUITMPTextGUIs()
        {
            uiTMPGUIs[0].transform.parent.gameObject.SetActive(true);
            return uiTMPGUIs;
        }
        public UIButtons[] GetUIButtons()
        {
            uiButtons[0].transform.parent.gameObject.SetActive(true);
            return uiButtons;
        }
        public UIInputFields[] GetUIInputFields()
        {
            uiInputFields[0].transform.parent.gameObject.SetActive(true);
            return uiInputFields;
        }
        public UIDropdowns[] GetUIDropdowns()
        {
            uiDropdowns[0].transform.parent.gameObject.SetActive(true);
            return uiDropdowns;
        }
    }
}
