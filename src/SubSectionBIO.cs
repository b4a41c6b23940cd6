/*
 * Keeps one subsection transform active at a time, switching to the clicked index and hiding the
 * previous one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubSectionBIO : SubSectionController
{
    private Transform _currentSubTransform;

    [SerializeField]
    private List<Transform> m_SubsectionsTransforms = new List<Transform>();
    protected override void Awake()
    {
        base.Awake();
        // The first entry becomes current but is not activated here; the first click deactivates
        // it.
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
