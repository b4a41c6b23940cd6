/*
 * Fades a subsection's mesh materials and toggles its line renderers, using renderer lists that
 * the context menu fills from the children. Fading in first switches each material to transparent
 * blending, tweens its alpha to 1 with DOTween, and switches it back to opaque when the tween
 * ends. Fading out switches to transparent and tweens alpha to 0, leaving the material
 * transparent. Materials without a _Color property are skipped, and line renderers are only
 * enabled or disabled, never faded.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SubSectionMatarialController : MonoBehaviour
{
    [SerializeField] private List<LineRenderer> m_LineRenderers = new List<LineRenderer>();
    [SerializeField] private List<Renderer> m_MeshRenders = new List<Renderer>();

    [ContextMenu("Get Mesh Renderers")]
    public void GetAllSubSectionsMatarial()
    {
        // Entries are appended without clearing, so running the menu item twice lists each
        // renderer twice; GetComponentsInChildren also includes this object's own renderers.
        var renderers = GetComponentsInChildren<Renderer>();

        foreach (var renderer in renderers)
        {
            var lineRenderer = renderer as LineRenderer;
            if (lineRenderer != null)
            {
                m_LineRenderers.Add(lineRenderer);
                continue;
            }

            // Every renderer that is not a LineRenderer lands here and gets its materials faded.
            m_MeshRenders.Add(renderer);
        }
    }

    public void DissolveSubSectionRenderers(float duration)
    {
        foreach (var meshRenderer in m_MeshRenders)
        {
            // Renderer.materials hands back this renderer's own material copies, which are what
            // the tweens change.
            var materials = meshRenderer.materials;
            foreach (var material in materials)
                FadeOut(material, duration);
        }
    }

    public void DissolveSubSectionLineRenderers()
    {
        foreach (var lineRenderer in m_LineRenderers)
        {
            lineRenderer.enabled = false;
        }
    }


    public void ActiveSubSectionRenderers(float duration)
    {
        foreach (var meshRenderer in m_MeshRenders)
        {
            var materials = meshRenderer.materials;
            foreach (var material in materials)
                FadeIn(material, duration);
        }

        foreach (var lineRenderer in m_LineRenderers)
        {
            lineRenderer.enabled = true;
        }
    }

    private void FadeIn(Material material, float duration)
    {
        if (material.HasProperty("_Color"))
        {
            SetTransperentMode(material);
            // The getter reads the current alpha, so a fade starting at 0.4 with duration 1 climbs
            // the remaining 0.6 in one second before opaque mode returns.
            DOTween.To(
                () => material.color.a,
                alphaValue =>
                {
                    var c = material.color;
                    c.a = alphaValue;
                    material.color = c;
                },
                1f,
                duration).OnComplete(() => { SetOpaqueMode(material); });
        }
    }

    private void FadeOut(Material material, float duration)
    {
        if (material.HasProperty("_Color"))
        {
            SetTransperentMode(material);
            DOTween.To(
                () => material.color.a,
                alphaValue =>
                {
                    var c = material.color;
                    c.a = alphaValue;
                    material.color = c;
                },
                0f,
                duration);
        }
    }

    void SetTransperentMode(Material material)
    {
        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        material.SetInt("_ZWrite", 0);
        material.SetInt("_Surface", 1);
        // Queue 3000 draws the material after opaque geometry, and with depth writes off, objects
        // behind it stay visible through it.
        material.renderQueue = 3000;
        material.SetShaderPassEnabled("DepthOnly", false);
        material.SetShaderPassEnabled("SHADOWCASTER", true);

        material.SetOverrideTag("RenderType", "Transparent");
        material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
        material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
    }

    void SetOpaqueMode(Material material)
    {
        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
        material.SetInt("_ZWrite", 1);
        material.SetInt("_Surface", 0);
        // Queue 2000 returns it to the opaque geometry pass, with depth writes and the depth-only
        // pass back on.
        material.renderQueue = 2000;
        material.SetShaderPassEnabled("DepthOnly", true);
        material.SetShaderPassEnabled("SHADOWCASTER", true);

        material.SetOverrideTag("RenderType", "Opaque");
        material.DisableKeyword("_SURFACE_TYPE_TRANSPARENT");
        material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
    }

}
