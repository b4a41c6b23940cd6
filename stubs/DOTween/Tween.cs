// Stand-in of DOTween's Tween, Tweener, their settings and the eases, for running this project without it.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween adds itself to DOTween's list when constructed, and Advance steps it once a
    /// frame: it first uses up the delay, then on its first step reads the start value and fires
    /// OnStart, then maps elapsed time through the ease, mirrored on odd Yoyo loops, into the
    /// setter. Once loops times duration has elapsed, or at once for a zero duration, Finish sets
    /// the end value and fires the callbacks; -1 loops never ends on its own. Tweener.Of builds the
    /// capture and apply pair from a getter, setter and lerp.
    /// </summary>
    public abstract class Tween
    {
        const double Eps = 1e-6;
        internal readonly object target;
        internal object id;
        internal readonly float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, unscaled, active = true, started, finished;
        internal readonly int createdFrame = Time.frameCount;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Action done;
        readonly Action capture;
        readonly Action<float> apply;
        double waited, elapsed;

        /// <summary>capture reads the start value; apply sets the value for an eased position (0 = start, 1 = end).</summary>
        internal Tween(object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.capture = capture; this.apply = apply;
            DOTween.Add(this);
        }

        /// <summary>Stops the tween; with complete, it first jumps to its end value and fires OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !finished) Finish(false);
            DOTween.Remove(this);
        }

        void Begin()
        {
            started = true;
            capture?.Invoke();
            onStart?.Invoke();
        }

        void Finish(bool natural)
        {
            if (!started) Begin();
            finished = true;
            // Yoyo with an even number of loops ends where it started.
            apply?.Invoke(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
            if (natural) onUpdate?.Invoke();
            done?.Invoke();
            onComplete?.Invoke();
            if (autoKill || !natural) DOTween.Remove(this);
        }

        internal void Advance()
        {
            if (finished) return;
            if (target is Object o && o == null) { DOTween.Remove(this); return; }
            double dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay - Eps) return;
                dt = Math.Max(0, waited - delay);
            }
            if (!started) { Begin(); if (!active) return; }
            elapsed += dt;
            if (duration <= 0 || (loops > 0 && elapsed >= loops * (double)duration - Eps)) { Finish(true); return; }
            int loop = (int)(elapsed / duration);
            double p = elapsed / duration - loop;
            apply?.Invoke(Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p));
            onUpdate?.Invoke();
        }

        /// <summary>Robert Penner's easing equations.</summary>
        internal static float Evaluate(Ease ease, double t)
        {
            const double s = 1.70158;
            switch (ease)
            {
                case Ease.InQuad: return (float)(t * t);
                case Ease.OutQuad: return (float)(-t * (t - 2));
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t);
                case Ease.OutCubic: t -= 1; return (float)(t * t * t + 1);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InBack: return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: t -= 1; return (float)(t * t * ((s + 1) * t + s) + 1);
                default: return (float)t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action capture, Action<float> apply) : base(target, duration, capture, apply) { }

        /// <summary>A tween of a value read by get and written by set; the end position gives exactly end, the start position exactly the start value.</summary>
        internal static Tweener Of<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            return new Tweener(target, duration, () => from = get(), t => set(t == 1f ? end : t == 0f ? from : lerp(from, end, t)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>loops in total; -1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
