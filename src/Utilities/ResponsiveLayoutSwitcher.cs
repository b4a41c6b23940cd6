/*
 * Shows one of two UI layouts by screen aspect ratio, checking every frame but switching only when
 * the result changes, then fades the newly shown layout's CanvasGroup in.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace Utilities
{
    public class ResponsiveLayoutSwitcher : MonoBehaviour
    {
        [Header("Assign the two root UI layouts")]
        public GameObject portraitLayout;
        public GameObject landscapeLayout;

        [Header("Aspect Settings")]
        [Tooltip("Aspect ratio (width/height) at which we consider it landscape/TV. 1.2 ≈ 5:4, 1.33 ≈ 4:3, 1.77 ≈ 16:9")]
        public float landscapeThreshold = 1.2f;

        private bool currentLandscapeState = false;
        private bool layoutApplied = false;

        void Start()
        {
            UpdateLayout();
        }

        void Update()
        {
            UpdateLayout();
        }

        void UpdateLayout()
        {
            float aspect = (float)Screen.width / Screen.height;
            // Width over height: 1920x1080 gives about 1.78 and counts as landscape at the default
            // 1.2, while 1080x1920 gives 0.56 and counts as portrait.
            bool isLandscape = aspect >= landscapeThreshold;

            // layoutApplied forces the first call to apply a layout even though
            // currentLandscapeState starts false.
            if (layoutApplied && isLandscape == currentLandscapeState)
                return;
            layoutApplied = true;

            currentLandscapeState = isLandscape;
            ApplyLayout(isLandscape);
        }

        void ApplyLayout(bool landscape)
        {
            if (portraitLayout != null) portraitLayout.SetActive(!landscape);
            if (landscapeLayout != null) landscapeLayout.SetActive(landscape);

            CanvasGroup layout = landscape ? landscapeLayout?.GetComponent<CanvasGroup>() : portraitLayout?.GetComponent<CanvasGroup>();
            if (layout)
            {
                // Alpha is reset to 0 first so DOTween fades from fully clear to opaque over 0.25
                // seconds.
                layout.alpha = 0;
                layout.DOFade(1, 0.25f);
            }
        }
    }
}
