// Stand-in of DOTween's shortcut extension methods, for running this project without it.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Of(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Of(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        /// <summary>Tweens the material's colour ("_Color"), all four channels.</summary>
        public static Tweener DOColor(this Material target, Color endValue, float duration) =>
            Tweener.Of(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Tweens anchoredPosition.x; y keeps whatever it is at each step.</summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Tweener.Of(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y),
                endValue, duration, (a, b, t) => a + (b - a) * t);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Of(target, () => target.alpha, a => target.alpha = a, endValue, duration, (a, b, t) => a + (b - a) * t);
    }
}
