/*
 * Keeps one listed subsection transform current, hiding the previous one and activating the one at
 * the index a submenu button reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeplerSubsectionController : SubSectionController
{
    [SerializeField] private List<Transform> m_SubsectionsTransforms = new();
    private Transform _currentSubTransform;

    protected override void Awake()
    {
        base.Awake();
        // With an empty list nothing is current, so the first click only activates its target.
        if (m_SubsectionsTransforms.Count > 0)
        {
            _currentSubTransform = m_SubsectionsTransforms[0];
        }
    }

    protected override void OnSubmenuButtonClicked(int index)
    {
        if (_currentSubTransform != null)
        {
            _currentSubTransform.gameObject.SetActive(false);
        }

        _currentSubTransform = m_SubsectionsTransforms[index];
        _currentSubTransform.gameObject.SetActive(true);
    }

}
