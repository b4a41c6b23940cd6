/*
 ===========================================================================================
  Performance Optimizer for Unity
 ===========================================================================================
  Description:
    This script applies a set of runtime settings to improve FPS and reduce lag.

  What it does:
    - Sets resolution and screen mode
    - Disables vertical sync
    - Sets target frame rate
    - Disables shadows, anti-aliasing, anisotropic filtering
    - Sets the global texture mipmap limit
    - Applies fixed delta time for better physics performance

  How to use:
    1. Attach this script to any GameObject in your scene.
    2. Play the scene — optimization happens on Start().
    3. To restore settings, call myReset() when needed.

  Safe to use:
    - Does NOT destroy any objects

 ===========================================================================================
 */

using UnityEngine;

namespace Pelsatix
{
    public class PerformanceOptimizer : MonoBehaviour
    {
        [Header("Screen Settings")]
        public bool applyResolution = true;
        public int resolutionWidth = 1920;
        public int resolutionHeight = 1080;
        public FullScreenMode screenMode = FullScreenMode.FullScreenWindow;

        [Header("Frame Settings")]

        public bool applyTargetFrameRate = true;
        public int targetFrameRate = 60;
        public bool disableVSync = true;

        [Header("Quality Settings")]
        public bool disableShadows = true;
        public bool disableAntiAliasing = true;
        public bool disableAnisotropicFiltering = true;
        [Range(0, 2)] public int textureMipmapLimit = 0;

        [Header("Physics Settings")]
        public bool applyFixedDeltaTime = true;
        /// <summary>
        /// 0.033 s gives about 30 physics steps per second, against Unity's default 0.02 s (50
        /// steps).
        /// </summary>
        public float fixedDeltaTime = 0.033f;

        // Store original values
        private ShadowQuality originalShadows;
        private int originalAntiAliasing;
        private AnisotropicFiltering originalAniso;
        private int originalMipmapLimit;
        private int originalVSync;
        private float originalFixedDeltaTime;
        private int originalTargetFrameRate;

        void Start()
        {
            optimize();
        }

        /// <summary>
        /// Originals are captured before anything is changed, so myReset returns to the pre-Start
        /// state.
        /// </summary>
        void optimize()
        {
            // Store original values
            originalShadows = QualitySettings.shadows;
            originalAntiAliasing = QualitySettings.antiAliasing;
            originalAniso = QualitySettings.anisotropicFiltering;
            originalMipmapLimit = QualitySettings.globalTextureMipmapLimit;
            originalVSync = QualitySettings.vSyncCount;
            originalFixedDeltaTime = Time.fixedDeltaTime;
            originalTargetFrameRate = Application.targetFrameRate;

            // --- Screen Settings ---
            if (applyResolution && !Application.isMobilePlatform)
            {
                Screen.SetResolution(resolutionWidth, resolutionHeight, screenMode);
            }

            // --- Frame Settings ---
            if (applyTargetFrameRate)
                Application.targetFrameRate = targetFrameRate;

            // While vSyncCount is above zero, Unity ignores targetFrameRate, so the frame cap only
            // holds with vsync off.
            if (disableVSync)
                QualitySettings.vSyncCount = 0;

            // --- Quality Settings ---
            if (disableShadows)
                QualitySettings.shadows = ShadowQuality.Disable;

            // 0 turns multisampling off. Unity accepts 0, 2, 4 or 8.
            if (disableAntiAliasing)
                QualitySettings.antiAliasing = 0;

            if (disableAnisotropicFiltering)
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;

            // Applied with no toggle. 0 keeps full-size textures and each step halves them, so 2
            // gives quarter size.
            QualitySettings.globalTextureMipmapLimit = textureMipmapLimit;

            // --- Physics Settings ---
            if (applyFixedDeltaTime)
                Time.fixedDeltaTime = fixedDeltaTime;

            Debug.Log("[PerformanceOptimizer] Optimizations applied (temporary).");
        }

        /// <summary>
        /// Start does not run again when the component is re-enabled, so after the first disable
        /// the settings stay restored.
        /// </summary>
        void OnDisable()
        {
            myReset();
        }

        /// <summary>
        /// Restores every value, including those whose toggle was off. Those are written back
        /// unchanged.
        /// </summary>
        public void myReset()
        {
            // Restore original values
            QualitySettings.shadows = originalShadows;
            QualitySettings.antiAliasing = originalAntiAliasing;
            QualitySettings.anisotropicFiltering = originalAniso;
            QualitySettings.globalTextureMipmapLimit = originalMipmapLimit;
            QualitySettings.vSyncCount = originalVSync;
            Time.fixedDeltaTime = originalFixedDeltaTime;
            Application.targetFrameRate = originalTargetFrameRate;

            Debug.Log("[PerformanceOptimizer] Original settings restored.");
        }
    }
}
