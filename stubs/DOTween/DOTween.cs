// Stand-in of DOTween's DOTween and DOVirtual classes, enums and callbacks, for running this project without it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InOutSine, InQuad, OutQuad, InOutQuad, OutCubic, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }

    /// <summary>Keeps the live tweens and advances them once per frame, after the scripts' Update.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            StandIn.Player.Updating += Update;
            StandIn.World.Resetting += () => { foreach (var t in tweens.ToArray()) Remove(t); };
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) { t.active = false; tweens.Remove(t); }

        static void Update()
        {
            // A tween made during this frame (or in the loop below) takes its first step next frame.
            int frame = Time.frameCount;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.createdFrame >= frame) continue;
                try { t.Advance(); }
                catch (Exception e)
                {
                    // As DOTween's safe mode does: the failing tween is killed and a warning is logged.
                    Debug.LogWarning("DOTween: a tween's setter or callback threw, the tween was killed: " + e);
                    Remove(t);
                }
            }
        }

        /// <summary>Kills the live tweens whose target or id (SetId) is the given object; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)) { Remove(t); n++; }
            return n;
        }

        public static int KillAll()
        {
            int n = tweens.Count;
            foreach (var t in tweens.ToArray()) Remove(t);
            return n;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Of(null, getter.Invoke, setter.Invoke, endValue, duration, (a, b, t) => a + (b - a) * t);

        /// <summary>Int values are rounded to the nearest int at each step.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Tweener.Of(null, getter.Invoke, setter.Invoke, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
    }

    public static class DOVirtual
    {
        /// <summary>Tweens from one value to another, passing each value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            Tweener.Of(null, () => from, onVirtualUpdate.Invoke, to, duration, (a, b, t) => a + (b - a) * t);

        /// <summary>Calls back once after the delay; unless told otherwise it ignores Time.timeScale, as DOTween documents.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tweener(null, delay, null, null) { done = callback.Invoke, unscaled = ignoreTimeScale };
    }
}
