/*
 * Fades a material's alpha with a DOTween tween and switches a GameObject on or off to match. Fade
 * first gives the material a transparent blend setup and raises OnTweenStarted. It then tweens the
 * colour alpha, deactivating the object whenever alpha is below 0.2. On completion it raises
 * OnTweenCompleted and, for fade-ins, returns the material to opaque settings. Other scripts reach
 * the component through the static instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

namespace BIO_CHA_2
{
    public class MaterialFade : MonoBehaviour
    {
        /// <summary>
        /// Holds the last MaterialFade whose Awake ran; any later instance overwrites it.
        /// </summary>
        public static MaterialFade instance;

        /// <summary>
        /// True from when DOTween starts the tween until after OnTweenCompleted has been raised.
        /// </summary>
        [HideInInspector]
        public bool doTweenIsActive = false;

        public event Action OnTweenStarted; // Event triggered at the start of the Tween
        public event Action OnTweenCompleted; // Event triggered at the end of the Tween

        private void Awake()
        {
            instance = this;
        }

        // Example method to apply Tween on the _Color of the Material
        public void FadeIn(GameObject parentObject, Material material, float duration)
        {
            Fade(parentObject, material, 1f, duration, true);
        }

        // Example method to apply Tween on the _Color of the Material
        public void FadeOut(GameObject parentObject, Material material, float duration)
        {
            Fade(parentObject, material, 0f, duration, false);
        }


        // Example method to apply Tween on the _Color of the Material
        public void Fade(GameObject parentObject, Material material, float targetAlpha, float duration, bool setOpaqueOnComplete = false)
        {
            // Materials without a _Color property are left untouched, and neither event is raised.
            if (material.HasProperty("_Color"))
            {
                // Set rendering to transparent
                SetTransparentMode(material);

                OnTweenStarted?.Invoke();

                // The getter reads the current alpha, so a fade starts from wherever the material
                // is now, not from 0 or 1.
                DOTween.To(() => material.color.a, alpha =>
                {
                    Color newColor = material.color;
                    newColor.a = alpha;
                    material.color = newColor;

                    // Check when alpha drops below 0.2 to deactivate the GameObject
                    if (alpha < .2f)
                    {
                        // A fade-out hides the object as soon as alpha drops below 0.2, while a
                        // fade-in from 0 keeps it hidden until alpha reaches 0.2.
                        parentObject.SetActive(false);
                    }
                    else
                    {
                        parentObject.SetActive(true);
                    }
                    
                }, targetAlpha, duration)
                .OnStart(() =>
                {
                    Debug.Log("Tween started!");
                    doTweenIsActive = true;
                })   // When the Tween starts
                .OnComplete(() =>
                {
                    Debug.Log("Tween completed!");
                    // Listeners run while doTweenIsActive is still true.
                    OnTweenCompleted?.Invoke();
                    doTweenIsActive = false;
                    if (setOpaqueOnComplete)
                    {
                        // Only FadeIn passes true, so a faded-out material keeps its transparent
                        // settings.
                        SetOpaqueMode(material);
                    }
                });  // When the Tween completes
            }
        }

        /// <summary>
        /// Turns on alpha blending, turns off depth writes, moves the material to render queue 3000
        /// and switches the surface keywords so the alpha change shows on screen.
        /// </summary>
        void SetTransparentMode(Material material)
        {
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetInt("_ZWrite", 0);
            material.SetInt("_Surface", 1); // 1 = Transparent
            material.renderQueue = 3000;
            material.SetShaderPassEnabled("DepthOnly", false);
            material.SetShaderPassEnabled("SHADOWCASTER", true);
            material.SetOverrideTag("RenderType", "Transparent");
            material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
        }

        /// <summary>
        /// Reverses SetTransparentMode: no blending, depth writes back on, and render queue 2000.
        /// </summary>
        void SetOpaqueMode(Material material)
        {
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            material.SetInt("_ZWrite", 1);
            material.SetInt("_Surface", 0); // 0 = Opaque
            material.renderQueue = 2000;
            material.SetShaderPassEnabled("DepthOnly", true);
            material.SetShaderPassEnabled("SHADOWCASTER", true);
            material.SetOverrideTag("RenderType", "Opaque");
            material.DisableKeyword("_SURFACE_TYPE_TRANSPARENT");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        }
    }
}
