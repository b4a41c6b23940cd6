/*
 * Shows a row of sub-section buttons for whichever section tab is chosen, reading the tabs and
 * section names from another component's private fields by reflection. When enabled, it waits one
 * frame, shows section 0, and hooks each unlocked tab to rebuild the row from subSectionInfos at
 * the same index. Buttons come from a pool: all are hidden, then one inactive button per name is
 * reused or instantiated. Subscribers to OnSubSectionAdded get the same two lists each time,
 * cleared and refilled per switch. A context-menu command reorders subSectionInfos to follow the
 * source's section names.
 */
namespace Utilities
{
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIManagerSubSectionHandler : MonoBehaviour
    {
        [Header("Reference to your section list source")]
        [SerializeField] private MonoBehaviour sectionListSource; // Component that has m_ButtonList and m_SectionList

        [Header("UI References")]
        [SerializeField] private Transform subSectionButton;
        [SerializeField] private Transform buttonParent;
        [SerializeField] private TextMeshProUGUI sectionTitleOnSubSection;
        [Header("Voluntary Subsection Setup")]
        public bool UseUIManagerSubSections;

        [SerializeField] private List<SubSectionInfo> subSectionInfos = new List<SubSectionInfo>();

        /// <summary>
        /// Every button made here; one is free for reuse whenever it is inactive.
        /// </summary>
        private readonly List<Transform> buttonPool = new List<Transform>();

        /// <summary>
        /// These list objects are never replaced, so a reference held by a subscriber sees every
        /// later refill.
        /// </summary>
        public List<Button> CurrentActiveSubSectionButtons { get; private set; } = new List<Button>();
        public List<GameObject> CurrentActiveSubSectionPanels { get; private set; } = new List<GameObject>();
        /// <summary>
        /// -1 until a section is shown.
        /// </summary>
        public int CurrentSectionIndex { get; private set; } = -1;

        /// <summary>
        /// Reflection runs on every read, so callers copy the result into a local. These flags find
        /// only fields declared on the runtime type itself, not private fields of a base class.
        /// </summary>
        private List<BottomPanelButton> m_ButtonList =>
            sectionListSource != null
            ? sectionListSource.GetType().GetField("m_ButtonList",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance)
                ?.GetValue(sectionListSource) as List<BottomPanelButton>
            : null;
        private List<string> m_SectionList =>
            sectionListSource != null
            ? sectionListSource.GetType().GetField("m_SectionList",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance)
                ?.GetValue(sectionListSource) as List<string>
            : null;

        public event System.Action<List<Button>, List<GameObject>> OnSubSectionAdded;
        void Start()
        {
            if (UseUIManagerSubSections)
            {
                StartCoroutine(SetDelayedInitialization());
            }
        }

        private IEnumerator SetDelayedInitialization()
        {
            // The one-frame wait runs the setup after the Start calls of the first frame.
            yield return null;
            InitializeFirstSection();
            HookButtonEvents();
        }

        private void HookButtonEvents()
        {
            List<BottomPanelButton> buttons = m_ButtonList;
            if (buttons == null) return;

            for (int i = 0; i < buttons.Count; i++)
            {
                int index = i; // capture value for closure
                // A locked tab only asks for the purchase, so it keeps the shown sub-sections.
                if (buttons[i].GetComponent<LockedButtonHandler>()) continue;
                // Tab i shows subSectionInfos[i], so both lists must share one order; skipping
                // locked tabs keeps the numbering of the rest.
                buttons[i].transform.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowSubSectionsFor(index);
                });
            }
        }

        private void InitializeFirstSection()
        {
            if (subSectionInfos.Count > 0)
            {
                ShowSubSectionsFor(0);
            }
        }

        private void ShowSubSectionsFor(int sectionIndex)
        {
            // An index past subSectionInfos leaves the previous row, title and lists untouched.
            if (sectionIndex < 0 || sectionIndex >= subSectionInfos.Count) return;

            SubSectionInfo section = subSectionInfos[sectionIndex];
            CurrentSectionIndex = sectionIndex;

            if (sectionTitleOnSubSection != null)
                sectionTitleOnSubSection.text = section.sectionName;

            // Hide all buttons
            foreach (Transform btn in buttonPool)
            {
                // Hiding every button returns it to the pool for GetPooledButton.
                btn.gameObject.SetActive(false);
            }

            // Clear current active lists
            CurrentActiveSubSectionButtons.Clear();
            CurrentActiveSubSectionPanels.Clear();

            for (int i = 0; i < section.subSectionNames.Count; i++)
            {
                Transform button = GetPooledButton();
                // Passing false keeps the button's local position, rotation and scale when
                // re-parented.
                button.SetParent(buttonParent != null ? buttonParent : transform, false);
                button.gameObject.SetActive(true);

                TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
                if (label != null)
                    label.text = section.subSectionNames[i];

                Button realButton = button.GetComponent<Button>();
                // A button without a Button component is shown but not listed.
                if (realButton != null)
                    CurrentActiveSubSectionButtons.Add(realButton);
            }

            // Add subsection panels
            for (int j = 0; j < section.subSectionPanels.Count; j++)
            {
                CurrentActiveSubSectionPanels.Add((section.subSectionPanels[j]));
            }
            // Fired on every switch, the first one included.
            OnSubSectionAdded?.Invoke(CurrentActiveSubSectionButtons, CurrentActiveSubSectionPanels);
        }

        private Transform GetPooledButton()
        {
            foreach (Transform btn in buttonPool)
            {
                // Each button taken is activated before the next call, so for three names three
                // distinct buttons come back.
                if (!btn.gameObject.activeSelf)
                    return btn;
            }

            Transform newBtn = Instantiate(subSectionButton, buttonParent != null ? buttonParent : transform);
            // New buttons start inactive like freed ones; the caller activates them.
            newBtn.gameObject.SetActive(false);
            buttonPool.Add(newBtn);
            return newBtn;
        }
        private void SyncSectionsWithManager()
        {
            List<string> managerSections = m_SectionList;
            if (managerSections == null) return;

            // Existing per-section data as a lookup
            Dictionary<string, SubSectionInfo> existing = new Dictionary<string, SubSectionInfo>();
            foreach (var s in subSectionInfos)
            {
                // Null entries, empty names and repeated names are dropped; for a repeat, the
                // first entry's data is kept.
                if (s != null && !string.IsNullOrEmpty(s.sectionName) && !existing.ContainsKey(s.sectionName))
                    existing.Add(s.sectionName, s);
            }

            // Rebuild the list in the SAME ORDER as the manager sections
            List<SubSectionInfo> synced = new List<SubSectionInfo>();
            foreach (string secName in managerSections)
            {
                // Matching is by name, so renaming a section in the source drops the entry under
                // the old name and adds an empty one.
                if (existing.TryGetValue(secName, out SubSectionInfo info))
                {
                    // keep your previously serialized data for this section
                    synced.Add(info);
                }
                else
                {
                    // create entry with the correct name so Inspector shows the right header
                    synced.Add(new SubSectionInfo { sectionName = secName });
                }
            }

            // Entries whose names are not in the source list are discarded here.
            subSectionInfos = synced;
        }

        /// <summary>
        /// Run from the component's context menu in the Inspector.
        /// </summary>
        [ContextMenu("Sync With UI Manager")]
        public void RefreshManually()
        {
            SyncSectionsWithManager();
        }
    }
}
