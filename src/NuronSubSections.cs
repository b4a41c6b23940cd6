/*
 * Shows one subsection transform at a time when a submenu button is clicked, then plays the
 * PlayableDirector on this object.
 */
using System.Collections.Generic;
using UnityEngine.Playables;

public class NuronSubSections : SubSectionController
{
    private UnityEngine.Transform _currentSubTransform;
    private PlayableDirector m_PlayableDirector;

    [UnityEngine.SerializeField]
    private List<UnityEngine.Transform> m_SubsectionsTransforms = new List<UnityEngine.Transform>();
    protected override void Awake()
    {
        base.Awake();
        // The first entry counts as current without being activated, so the first click hides it.
        if (m_SubsectionsTransforms.Count > 0)
        {
            _currentSubTransform = m_SubsectionsTransforms[0];
        }

        m_PlayableDirector = GetComponent<PlayableDirector>();
    }

    protected override void OnSubmenuButtonClicked(int index)
    {
        if (_currentSubTransform != null)
        {
            _currentSubTransform.gameObject.SetActive(false);
        }

        // index must be a valid position in the list.
        _currentSubTransform = m_SubsectionsTransforms[index];
        _currentSubTransform.gameObject.SetActive(true);
        m_PlayableDirector.Play();
    }
}
