/*
 * Builds one BottomPanelButton for each entry of m_SectionList in Awake and tracks which one is
 * selected. Selecting a tab broadcasts its index through the static OnSectionSet event and to the
 * PdfDynamicSetup supplied by ChapterAPIManager. It then locks every tab for m_TransitionDelay
 * seconds while the book UI transitions. The first tab is selected in Start and again whenever a
 * PDF setup completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Unity.Collections;
using UnityEngine;

public class BottomTabController : MonoBehaviour
{
    [SerializeField] private SectionNoteRenderer2 _sectionNoteRenderer2;
    [SerializeField] private Color m_ActiveColor;
    [SerializeField] private Color m_InactiveColor;
    [SerializeField] protected Color m_InteractableColor;

    private BottomPanelButton _currentButton;

    [SerializeField] protected List<string> m_SectionList;
    [ReadOnly] [SerializeField] protected List<BottomPanelButton> m_ButtonList = new ();

    [SerializeField] protected BottomPanelButton m_BottomPanelButtonPrefab;
    [SerializeField] private float m_TransitionDelay = 2f;
    [SerializeField] private UITransition uiTransition;
    [SerializeField] private ChapterAPIManager chapterAPIManager;

    PdfDynamicSetup _pdfDynamicSetup;

    public static event Action<int> OnSectionSet;

    private void Awake()
    {
        chapterAPIManager.OnPdfSetupComplete += HandlePdfSetup;
        InitSectionButtons();
    }

    private void Start()
    {
        SetFirstSection();
    }

    public void SetPdfDynamicSetup(PdfDynamicSetup pdfDynamicSetup)
    {
        _pdfDynamicSetup = pdfDynamicSetup;
    }

    private void HandlePdfSetup(PdfDynamicSetup setup)
    {
        SetPdfDynamicSetup(setup);
        SetFirstSection();
    }

    /// <summary>
    /// Needs at least one section, because with an empty m_SectionList the lookup at index 0
    /// throws. PDF page info is only updated once a PdfDynamicSetup has been set.
    /// </summary>
    public void SetFirstSection()
    {
        m_ButtonList[0].SetActiveState(true, m_ActiveColor);
        _currentButton = m_ButtonList[0];
        OnSectionSet?.Invoke(0);
        _pdfDynamicSetup?.UpdatePageInfo(0);
    }

    /// <summary>
    /// Virtual so a subclass can build the buttons differently. Each button's click is routed to
    /// UpdateButtonStates, and a button's index in m_ButtonList matches its index in m_SectionList.
    /// </summary>
    protected virtual void InitSectionButtons()
    {
        m_ButtonList.Clear();

        foreach (var item in m_SectionList)
        {
            var bottomPanelButton = Instantiate(m_BottomPanelButtonPrefab, transform);
            bottomPanelButton.SetText(item);
            m_ButtonList.Add(bottomPanelButton);
            bottomPanelButton.OnButtonClicked += UpdateButtonStates;
        }
    }

    protected void UpdateButtonStates(BottomPanelButton bottomPanelButton)
    {
        // Clicking the tab that is already current does nothing, so no transition or event
        // repeats.
        if (_currentButton == bottomPanelButton)
            return;

        _currentButton = bottomPanelButton;

        int selectedIndex = m_ButtonList.IndexOf(bottomPanelButton);

        uiTransition.DeactivateBookUI();
        OnSectionSet?.Invoke(selectedIndex);
        // Tabs are greyed and made non-interactable for the delay, 2 seconds by default, so no
        // other tab can be picked mid-transition. After the delay all tabs become interactable
        // again and the chosen one is recoloured active.
        SetAllButtonStatus(false);
        DOVirtual.DelayedCall(m_TransitionDelay, () =>
        {
            SetAllButtonStatus(true);
            bottomPanelButton.SetActiveState(true, m_ActiveColor);
        });
        _pdfDynamicSetup?.UpdatePageInfo(selectedIndex);
    }

    private void SetAllButtonStatus(bool state)
    {
        var color = state ? m_InteractableColor : m_InactiveColor;
        
        foreach (var item in m_ButtonList)
        {
            // Locked tabs (BottomTabWithLock) keep their locked colour and their click.
            if (!item.GetComponent<LockedButtonHandler>())
                item.SetActiveState(state, color);
        }
    }

    private void OnDestroy()
    {
        chapterAPIManager.OnPdfSetupComplete -= HandlePdfSetup;

        foreach (var item in m_ButtonList)
        {
            item.OnButtonClicked -= UpdateButtonStates;
        }
    }
}
