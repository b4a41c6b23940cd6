/*
 * Switches between biology subsections, keeping one current. InitSubSectionData initializes every
 * entry, hides all of their objects and fades in the first. A click on a different valid index
 * fades the current entry out and the new one in. A fade drives the entry's labels and material
 * controllers at once. Then a delayed call, tagged with the entry as its DOTween id, shows or
 * hides the entry's objects once the activation or deactivation time has passed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ToggleSubsections : ToggleSubsectionController
{
    private BiologySubSectionData _currentBiologySubsectionData;
    
    [SerializeField] private List<BiologySubSectionData> m_subsectionDataList = new List<BiologySubSectionData>();
    
    protected override void InitSubSectionData()
    {
        
        foreach (var biologySubSectionData in m_subsectionDataList)
        {
            biologySubSectionData.SubSectionInitData();
            
            foreach (var biologyObject in biologySubSectionData.m_Transforms)
            {
                // All objects start hidden, the first entry's included; its objects appear only
                // after its fade-in delay.
                biologyObject.gameObject.SetActive(false);
            }     
        }
        
        // With an empty list nothing becomes current, and every later click fails the range check.
        if (m_subsectionDataList.Count <= 0) return;

        _currentBiologySubsectionData = m_subsectionDataList[0];
        EnableNewSubSection();
    }

    protected override void OnSubmenuButtonClicked(int index)
    {
        if (index < 0 || index >= m_subsectionDataList.Count) return;
        // Clicking the current entry again does nothing, so its fade-in is not restarted.
        if(_currentBiologySubsectionData == m_subsectionDataList[index])
            return;
        
        if (_currentBiologySubsectionData != null)
        {
            DisableCurrentSubSection();
        }
        
        _currentBiologySubsectionData = m_subsectionDataList[index];
        EnableNewSubSection();
    }

    protected override void EnableNewSubSection()
    {
        FadeInSubSection(_currentBiologySubsectionData);
    }

    protected override void DisableCurrentSubSection()
    {
        FadeOutSubSection(_currentBiologySubsectionData);
    }

    private void FadeInSubSection(BiologySubSectionData biologySectionData)
    {
        // A delayed call of this subsection's last fade out, still pending, would hide it again.
        DOTween.Kill(biologySectionData);

        foreach (var label in biologySectionData.LabelControllers)
            label.ActivateAllLabels();

        foreach (var subsection in biologySectionData.SubSectionMatarialControllers)
            subsection.ActiveSubSectionRenderers(biologySectionData.ActivationTime);

        // Objects are switched on only after ActivationTime: with one second, the material fade-in
        // runs over that second and the objects appear at its end.
        DOVirtual.DelayedCall(biologySectionData.ActivationTime, () =>
        {
            foreach (var biologyObject in biologySectionData.m_Transforms)
            {
                biologyObject.gameObject.SetActive(true);
            }
        }).SetId(biologySectionData);
    }

    private void FadeOutSubSection(BiologySubSectionData biologySectionData)
    {
        // Likewise a pending delayed call of its last fade in would show it while it fades out.
        DOTween.Kill(biologySectionData);

        foreach (var label in biologySectionData.LabelControllers)
            label.FadeAllLabels();

        foreach (var subsection in biologySectionData.SubSectionMatarialControllers)
        {
            subsection.DissolveSubSectionRenderers(biologySectionData.DeactivationTime);
            subsection.DissolveSubSectionLineRenderers();
        }

        // Objects are switched off only after DeactivationTime, once the dissolve over that same
        // time has run.
        DOVirtual.DelayedCall(biologySectionData.DeactivationTime, () =>
        {
            foreach (var biologyObject in biologySectionData.m_Transforms)
            {
                biologyObject.gameObject.SetActive(false);
            }
        }).SetId(biologySectionData);
    }
}
