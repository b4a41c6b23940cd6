/*
 * Fades a collected set of mesh renderers in or out with DOTween and turns line renderers off or
 * on. GetAllMaterials, run from the context menu, fills both lists from child renderers, and the
 * dissolve and activate methods then act on those lists. Each fade first switches the material to
 * transparent blending so the alpha change shows. A finished fade-in switches it back to opaque,
 * but a fade-out leaves it transparent.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class MaterialController : MonoBehaviour
{
    [SerializeField] private List<LineRenderer> m_LineRenders = new();
    [SerializeField] private List<Renderer> m_MeshRenders = new();

    /// <summary>
    /// This appends without clearing, so running it twice lists each child renderer twice.
    /// </summary>
    [ContextMenu("Get")]
    public void GetAllMaterials()
    {
        GetComponentsInChildren<TextMeshPro>();

        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            // Line renderers get their own list because they are toggled rather than faded; any
            // other renderer kind is treated as a mesh.
            if (renderer is LineRenderer lineRenderer)
            {
                m_LineRenders.Add(lineRenderer);
            }
            else
            {
                m_MeshRenders.Add(renderer);
            }
        }
    }

    public void DissolveMeshRenderers(float duration)
    {
        // Renderer.materials returns per-renderer material instances, so the fade does not change
        // shared material assets.
        var materials = m_MeshRenders.SelectMany(meshRenderer => meshRenderer.materials);
        foreach (var material in materials)
        {
            FadeOut(material, duration);
        }
    }

    public void DissolveLineRenderers()
    {
        foreach (var lineRenderer in m_LineRenders)
        {
            lineRenderer.enabled = false;
        }
    }

    public void ActivateAllRenderers(float duration)
    {
        var materials = m_MeshRenders.SelectMany(meshRenderer => meshRenderer.materials);
        foreach (var material in materials)
        {
            FadeIn(material, duration);
        }

        foreach (var lineRenderer in m_LineRenders)
        {
            lineRenderer.enabled = true;
        }
    }

    public void FadeIn(Material material, float duration)
    {
        // Materials without a _Color property are skipped, because the tween reads and writes
        // material.color.
        if (!material.HasProperty("_Color")) return;

        SetTransparentMode(material);

        // Tweens alpha from its current value to 1 over duration seconds and leaves RGB unchanged.
        DOTween.To(() => material.color.a, alphaValue =>
            {
                var color = material.color;
                color.a = alphaValue;
                material.color = color;
            }, 1, duration)
            .OnComplete(() => SetOpaqueMode(material));
    }

    public void FadeOut(Material material, float duration)
    {
        if (!material.HasProperty("_Color")) return;

        SetTransparentMode(material);

        DOTween.To(() => material.color.a, alphaValue =>
            {
                var color = material.color;
                color.a = alphaValue;
                material.color = color;
            }, 0, duration);
    }

    private void SetTransparentMode(Material material)
    {
        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        material.SetInt("_ZWrite", 0); // Off
        material.SetInt("_Surface", 1); // Transparent
        // 3000 is Unity's Transparent queue, drawn after opaque geometry; the 2000 below is the
        // Geometry queue.
        material.renderQueue = 3000;
        material.SetShaderPassEnabled("DepthOnly", false);
        material.SetShaderPassEnabled("SHADOWCASTER", true);
        material.SetOverrideTag("RenderType", "Transparent");
        material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
        material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
    }

    private void SetOpaqueMode(Material material)
    {
        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
        material.SetInt("_ZWrite", 1); // On
        material.SetInt("_Surface", 0); // Opaque
        material.renderQueue = 2000;
        material.SetShaderPassEnabled("DepthOnly", true);
        material.SetShaderPassEnabled("SHADOWCASTER", true);
        material.SetOverrideTag("RenderType", "Opaque");
        material.DisableKeyword("_SURFACE_TYPE_TRANSPARENT");
        material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
    }
}
