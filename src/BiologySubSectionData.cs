using System;
using System.Collections.Generic;
using Script.UISystem.View;
using UnityEngine;

/// <summary>
/// One sub-section inside a biology section: its labels, the renderers that fade with it, and the
/// objects shown only while it is current.
/// </summary>
[Serializable]
public class BiologySubSectionData
{
    public List<Transform> m_Transforms = new List<Transform>();

    [SerializeField] private List<LabelController> m_LabelControllers = new List<LabelController>();
    [SerializeField] private List<SubSectionMatarialController> m_SubSectionMatarialControllers = new List<SubSectionMatarialController>();
    [SerializeField] private float m_ActivationTime = 1f;
    [SerializeField] private float m_DeactivationTime = 1f;

    public IEnumerable<LabelController> LabelControllers => m_LabelControllers;
    public IEnumerable<SubSectionMatarialController> SubSectionMatarialControllers => m_SubSectionMatarialControllers;
    public float ActivationTime => m_ActivationTime;
    public float DeactivationTime => m_DeactivationTime;

    /// <summary>
    /// Fades the labels and dissolves the renderers at once, so the sub-section starts hidden and fades
    /// in when it is chosen. Its objects are switched off by the caller.
    /// </summary>
    public void SubSectionInitData()
    {
        foreach (var labelController in m_LabelControllers)
        {
            labelController.FadeAllLabels();
        }

        foreach (var materialController in m_SubSectionMatarialControllers)
        {
            materialController.DissolveSubSectionRenderers(0f);
            materialController.DissolveSubSectionLineRenderers();
        }
    }
}
