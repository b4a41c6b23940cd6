/*
 * Base for chapter screens that show one content section at a time. BottomTabController's static
 * OnSectionSet event picks the section, and subclasses react through OnSectionChanged. The Get
 * helpers borrow the first n widgets of each kind from the UIInteractionController singleton's
 * pools by index and activate them. ResetUiInfoSectionRight hides and clears all pooled widgets
 * again. SetDefinition toggles a definition panel.
 */
using System.Collections.Generic;
using TMPro;
using UIInteractions;
using UnityEngine;

public class PhysHSCChapterManager : MonoBehaviour
{
    /// <summary>
    /// Each of these five lists is cleared and refilled by its Get method, so a list returned
    /// earlier changes when that getter is called again.
    /// </summary>
    private List<UISliders> currentActiveUISliders = new List<UISliders>();
    private List<UITMPTextGUIs> currentActiveUITMPTextGUIs = new List<UITMPTextGUIs>();
    private List<UIButtons> currentActiveUIButtons = new List<UIButtons>();
    private List<UIInputFields> currentActiveUIInputFields = new List<UIInputFields>();
    private List<UIDropdowns> currentActiveUIDropdowns = new List<UIDropdowns>();

    public string ChapterName;

    [SerializeField] private TextMeshProUGUI chapterTitleTextField;
    [SerializeField] private TextMeshProUGUI definitionTextField;

    public List<GameObject> contentSections;

    private int currentContentIndex;

    [Header("UISections")]
    private protected UIInteractionController uIInteractionController;

    /// <summary>
    /// OnEnable runs first and may already have fetched the controller; this assignment repeats it.
    /// </summary>
    protected virtual void Start()
    {
        chapterTitleTextField.text = ChapterName;
        uIInteractionController = UIInteractionController.Instance;
    }


    /// <summary>
    /// Subscribes to BottomTabController in OnEnable and unsubscribes in OnDisable, so after a
    /// disable/enable cycle the tabs still reach this chapter.
    /// </summary>
    protected virtual void OnEnable()
    {
        BottomTabController.OnSectionSet += BottomTabController_OnSectionSet;
        InitializeSections();
    }

    protected virtual void OnDisable()
    {
        BottomTabController.OnSectionSet -= BottomTabController_OnSectionSet;
    }

    /// <summary>
    /// All sections start hidden; none shows until a tab event selects one.
    /// </summary>
    private void InitializeSections()
    {
        for (int i = 0; i < contentSections.Count; i++)
        {
            contentSections[i].SetActive(false);
        }

        if (uIInteractionController == null)
        {
            uIInteractionController = UIInteractionController.Instance;
        }
    }

    private void BottomTabController_OnSectionSet(int buttonIndex)
    {
        SetSectionContents(buttonIndex);
    }
    /// <summary>
    /// An index outside the list hides every section, and null entries are skipped. The index is
    /// stored before OnSectionChanged so overrides can read it through CurrentSectionIndex.
    /// </summary>
    protected void SetSectionContents(int contentSectionsIndex)
    {
        
        // Show only the selected content section
        for (int i = 0; i < contentSections.Count; i++)
        {
            if (contentSections[i] != null)
            {
                contentSections[i].SetActive(i == contentSectionsIndex);
            }
        }

        currentContentIndex = contentSectionsIndex;
        OnSectionChanged(contentSectionsIndex);
    }

    protected int CurrentSectionIndex()
    {
        return currentContentIndex;
    }

    /// <summary>
    /// Hook for subclasses, run after the chosen section is shown; empty by default.
    /// </summary>
    protected virtual void OnSectionChanged(int sectionIndex)
    {

    }

    /// <summary>
    /// The text field's parent is the panel being toggled. For example, with "Force" shown, calling
    /// with "Force" hides it, while calling with "Mass" keeps it open and swaps the text. Null or
    /// empty always hides it.
    /// </summary>
    protected void SetDefinition(string definition)
    {
        if (!string.IsNullOrEmpty(definition))
        {
            // A new definition shows the panel; calling twice with the same text hides it again.
            definitionTextField.transform.parent.gameObject.SetActive(definitionTextField.text != definition || !definitionTextField.transform.parent.gameObject.activeSelf);
            definitionTextField.text = definition;
        }
        else
        {
            definitionTextField.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the controller and the first numOfSliders pooled sliders and passes 0, 1 and false
    /// to SetSliderMinMaxValueNumType on each. Asking for more than the pool holds throws, and zero
    /// returns an empty list.
    /// </summary>
    protected List<UISliders> GetCurrentSectionSliders(int numOfSliders)
    {
        uIInteractionController.gameObject.SetActive(true);
        currentActiveUISliders.Clear();
        for (int i = 0; i < numOfSliders; i++)
        {
            UISliders uISlider = uIInteractionController.GetUISliders()[i];
            uISlider.gameObject.SetActive(true);
            uISlider.SetSliderMinMaxValueNumType(0, 1, false);
            currentActiveUISliders.Add(uISlider);
        }
        return currentActiveUISliders;
    }
    /// <summary>
    /// Same pattern as the slider getter but with no reset step; the three getters below follow it
    /// too.
    /// </summary>
    protected List<UITMPTextGUIs> GetCurrentSectionInfoTextFields(int numOfTextFields)
    {
        uIInteractionController.gameObject.SetActive(true);
        currentActiveUITMPTextGUIs.Clear();
        for (int i = 0; i < numOfTextFields; i++)
        {
            UITMPTextGUIs uITMPTextGUIs = uIInteractionController.GetUITMPTextGUIs()[i];
            uITMPTextGUIs.gameObject.SetActive(true);
            currentActiveUITMPTextGUIs.Add(uITMPTextGUIs);
        }
        return currentActiveUITMPTextGUIs;
    }
    protected List<UIButtons> GetCurrentSectionUIButtons(int numOfUIButtons)
    {
        uIInteractionController.gameObject.SetActive(true);
        currentActiveUIButtons.Clear();
        for (int i = 0; i < numOfUIButtons; i++)
        {
            UIButtons uIButtons = uIInteractionController.GetUIButtons()[i];
            uIButtons.gameObject.SetActive(true);
            currentActiveUIButtons.Add(uIButtons);

        }
        return currentActiveUIButtons;

    }
    protected List<UIInputFields> GetCurrentSectionUIInputFields(int numOfUIInputFields)
    {
        uIInteractionController.gameObject.SetActive(true);
        currentActiveUIInputFields.Clear();
        for (int i = 0; i < numOfUIInputFields; i++)
        {
            UIInputFields uIInputFields = uIInteractionController.GetUIInputFields()[i];
            uIInputFields.gameObject.SetActive(true);
            currentActiveUIInputFields.Add(uIInputFields);

        }
        return currentActiveUIInputFields;
    }

    protected List<UIDropdowns> GetCurrentSectionUIDropdowns(int numOfUIDropdowns)
    {
        uIInteractionController.gameObject.SetActive(true);
        currentActiveUIDropdowns.Clear();
        for (int i = 0; i < numOfUIDropdowns; i++)
        {
            UIDropdowns uIDropdowns = uIInteractionController.GetUIDropdowns()[i];
            uIDropdowns.gameObject.SetActive(true);
            currentActiveUIDropdowns.Add(uIDropdowns);

        }
        return currentActiveUIDropdowns;
    }

    /// <summary>
    /// Removes click, slider and dropdown listeners, makes buttons interactable again, empties
    /// input text and hides every widget. Text fields keep their text. Does nothing if no
    /// controller was found.
    /// </summary>
    protected void ResetUiInfoSectionRight()
    {
        if (uIInteractionController == null) return;

        foreach (var btn in uIInteractionController.GetUIButtons())
        {
            btn.GetButton().onClick.RemoveAllListeners();
            btn.GetButton().interactable = true;
            btn.gameObject.SetActive(false);
        }

        foreach (var slider in uIInteractionController.GetUISliders())
        {
            slider.GetSlider().onValueChanged.RemoveAllListeners();
            slider.gameObject.SetActive(false);
        }

        foreach (var txt in uIInteractionController.GetUITMPTextGUIs())
        {
            txt.gameObject.SetActive(false);
        }

        foreach (var input in uIInteractionController.GetUIInputFields())
        {
            input.GetInputField().text = "";
            input.gameObject.SetActive(false);
        }

        foreach (var dropdown in uIInteractionController.GetUIDropdowns())
        {
            dropdown.GetTMP_Dropdown().onValueChanged.RemoveAllListeners();
            dropdown.gameObject.SetActive(false);
        }

        uIInteractionController.SetUISectionDeactivate();
    }


    protected float GetSliderValue(UISliders slider)
    {
        return slider.GetSlider().value;
    }

    /// <summary>
    /// Uses Camera.main, so a camera tagged MainCamera must exist.
    /// </summary>
    protected void SetCameraPerspective(bool isOrthographic)
    {
        Camera.main.orthographic = isOrthographic;
    }

}
