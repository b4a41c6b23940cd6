/*
 * Tab bar variant that leaves only the first freeButtonCount tabs selectable and hands the rest to
 * a LockedButtonHandler. With five sections and the default of 3, indices 0 to 2 switch sections,
 * while 3 and 4 stay clickable in lockedColor but never reach UpdateButtonStates.
 * SetAllButtonStatus skips the locked tabs, so they keep that colour.
 */
using UnityEngine;

public class BottomTabWithLock : BottomTabController
{
    [Header("Free Button Count (Only this project)")]
    [SerializeField] private int freeButtonCount = 3; 
    [SerializeField] private Color lockedColor = Color.gray;

    protected override void InitSectionButtons()
    {
        m_ButtonList.Clear();

        for (int i = 0; i < m_SectionList.Count; i++)
        {
            var bottomPanelButton = Instantiate(m_BottomPanelButtonPrefab, transform);
            bottomPanelButton.SetText(m_SectionList[i]);
            m_ButtonList.Add(bottomPanelButton);

            if (i < freeButtonCount)
            {
                bottomPanelButton.OnButtonClicked += UpdateButtonStates;
                bottomPanelButton.SetActiveState(true, m_InteractableColor);
            }
            else
            {
                var locked = bottomPanelButton.gameObject.AddComponent<LockedButtonHandler>();
                locked.Init(bottomPanelButton, lockedColor);
            }
        }
    }
}
