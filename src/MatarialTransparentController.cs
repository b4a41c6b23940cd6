/*
 * Fades every material of each listed renderer in or out over one second by handing it to the
 * assigned MaterialController.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class MatarialTransparentController : MonoBehaviour
{
    [SerializeField]
    private MaterialController materialController;

    [SerializeField]
    private List<Renderer> m_MeshRenders;

    public void ActivatedMeshRenderer()
    {
        // Renderer.materials yields per-renderer copies, so the fades leave shared materials
        // alone.
        foreach (var m_Material in m_MeshRenders.SelectMany(meshRenderer => meshRenderer.materials))
            materialController.FadeIn(m_Material, 1);
    }

    public void DeactivatedMeshRenderer()
    {
        foreach (var m_Material in m_MeshRenders.SelectMany(meshRenderer => meshRenderer.materials))
            materialController.FadeOut(m_Material, 1);
    }
}
