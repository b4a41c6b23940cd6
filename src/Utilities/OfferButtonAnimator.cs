/*
 * Animates a button-like object either continuously each frame or through short timed effects, and
 * keeps a list of attached objects swinging below it. Update picks the path: with interval above
 * zero it calls PlayEffect each time the interval elapses, otherwise it calls PlayContinuous. Each
 * effect coroutine sets isRunningEffect for its duration, which pauses Update and blocks a second
 * effect, then restores the state captured in Awake before clearing it. OnDisable puts that start
 * state back if an effect was running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Utilities
{
    public class OfferButtonAnimator : MonoBehaviour
    {
        public enum AnimationMode
        {
            None,
            Bounce,
            Pulse,
            Rotate,
            Shake,
            Boom,
            SquashStretch,
            SpinPop,
            ColorFlash
        }

        [Header("Animation Setup")]
        public AnimationMode animationType = AnimationMode.Bounce;

        [Header("General Settings")]
        public float speed = 1f;
        public float intensity = 0.2f;
        [Tooltip("If > 0, animation will play periodically at this interval (seconds)")]
        public float interval = 0f; // e.g. 2 seconds between boom/shake etc.

        [Header("Color Flash Settings")]
        public SpriteRenderer targetRenderer;

        [Header("Attached Objects")]
        public List<Transform> attachedObjects = new List<Transform>();
        public bool swingAttached = true;
        public float swingSpeed = 2f;
        public float swingAngle = 15f;
        public float followDistance = 0.5f;

        public Color flashColor = Color.yellow;

        private Vector3 startScale;
        private Quaternion startRot;
        private Color originalColor;

        private bool isRunningEffect = false;
        private float lastPlayTime;
        private Vector3 shakeStartPos;

        void Awake()
        {
            startScale = transform.localScale;
            startRot = transform.rotation;
            if (targetRenderer)
                originalColor = targetRenderer.color;
        }

        void Update()
        {
            if (isRunningEffect) return;

            // Periodic mode (interval > 0)
            if (interval > 0f && Time.time - lastPlayTime >= interval)
            {
                // lastPlayTime starts at 0, so the first effect fires once Time.time reaches
                // interval; the return also skips the attached objects for that frame.
                lastPlayTime = Time.time;
                PlayEffect(animationType);
                return;
            }

            // Continuous mode (interval <= 0)
            if (interval <= 0f)
                PlayContinuous(animationType);

            AnimateAttachedObjects();
        }

        /// <summary>
        /// Only Bounce, Pulse and Rotate have a continuous form; any other mode leaves the
        /// transform as it is here.
        /// </summary>
        void PlayContinuous(AnimationMode mode)
        {
            switch (mode)
            {
                case AnimationMode.Bounce:
                    // Bounce adds the same amount to every axis: with startScale 1 and intensity
                    // 0.2 the scale swings between 0.8 and 1.2, one cycle every 2π/speed seconds.
                    float bounce = Mathf.Sin(Time.time * speed) * intensity;
                    transform.localScale = startScale + Vector3.one * bounce;
                    break;

                case AnimationMode.Pulse:
                    // pulse runs 0..1, so the scale multiplies between 1 and 1+intensity and never
                    // drops below startScale, unlike Bounce.
                    float pulse = (Mathf.Sin(Time.time * speed) + 1f) * 0.5f;
                    transform.localScale = startScale * (1f + pulse * intensity);
                    break;

                case AnimationMode.Rotate:
                    // Rotates about the local Z axis at speed*50 degrees per second, so 50 degrees
                    // per second at speed 1.
                    transform.Rotate(Vector3.forward, speed * 50f * Time.deltaTime);
                    break;
            }
        }

        void AnimateAttachedObjects()
        {
            if (!swingAttached) return;

            for (int i = 0; i < attachedObjects.Count; i++)
            {
                if (!attachedObjects[i]) continue;

                // Adding the index to the phase puts each object out of step with the others,
                // within ±swingAngle degrees; all sit at one point, followDistance below this
                // object in world space, with rotation set outright.
                float angle = Mathf.Sin(Time.time * swingSpeed + i) * swingAngle;
                attachedObjects[i].position = transform.position + Vector3.down * followDistance;
                attachedObjects[i].rotation = Quaternion.Euler(0, 0, angle);
            }
        }

        void OnDisable()
        {
            // Disabling stops a running effect, so its start state and the busy flag are put back
            // here and the animation goes on when enabled again.
            if (!isRunningEffect) return;
            isRunningEffect = false;
            transform.localScale = startScale;
            transform.rotation = startRot;
            // shakeStartPos is only written by ShakeRoutine, so the position is restored only when
            // the configured mode is Shake.
            if (animationType == AnimationMode.Shake) transform.localPosition = shakeStartPos;
            if (targetRenderer) targetRenderer.color = originalColor;
        }

        /// <summary>
        /// Only Shake, Boom, SquashStretch, SpinPop and ColorFlash start a coroutine; the other
        /// modes do nothing here, and a call while an effect runs is ignored.
        /// </summary>
        public void PlayEffect(AnimationMode mode)
        {
            if (isRunningEffect) return;

            switch (mode)
            {
                case AnimationMode.Shake:
                    StartCoroutine(ShakeRoutine());
                    break;
                case AnimationMode.Boom:
                    StartCoroutine(BoomRoutine());
                    break;
                case AnimationMode.SquashStretch:
                    StartCoroutine(SquashStretchRoutine());
                    break;
                case AnimationMode.SpinPop:
                    StartCoroutine(SpinPopRoutine());
                    break;
                case AnimationMode.ColorFlash:
                    StartCoroutine(ColorFlashRoutine());
                    break;
            }
        }

        IEnumerator ShakeRoutine()
        {
            isRunningEffect = true;
            shakeStartPos = transform.localPosition;
            float t = 0f;
            while (t < 0.3f)
            {
                // insideUnitCircle gives an X/Y offset of length at most 1 with Z 0, so the object
                // jitters in its local plane within intensity units for 0.3 seconds.
                transform.localPosition = shakeStartPos + (Vector3)Random.insideUnitCircle * intensity;
                t += Time.deltaTime;
                yield return null;
            }
            transform.localPosition = shakeStartPos;
            isRunningEffect = false;
        }

        IEnumerator BoomRoutine()
        {
            isRunningEffect = true;
            float t = 0f;
            while (t < 0.25f)
            {
                // The sine of t/0.25*π climbs from 0 to 1 and back over the effect, so the scale
                // peaks at 1+intensity times startScale at about 0.125 s.
                float scale = Mathf.Lerp(1f, 1f + intensity, Mathf.Sin(t / 0.25f * Mathf.PI));
                transform.localScale = startScale * scale;
                t += Time.deltaTime;
                yield return null;
            }
            transform.localScale = startScale;
            isRunningEffect = false;
        }

        IEnumerator SquashStretchRoutine()
        {
            isRunningEffect = true;
            float t = 0f;
            while (t < 0.3f)
            {
                // At the peak of s, X stretches by intensity and Y shrinks by a fixed half: with
                // intensity 0.2 the scale reaches 1.2 by 0.5 times startScale.
                float s = Mathf.Sin(t / 0.3f * Mathf.PI);
                transform.localScale = new Vector3(
                    startScale.x * (1 + s * intensity),
                    startScale.y * (1 - s * 0.5f),
                    startScale.z
                );
                t += Time.deltaTime;
                yield return null;
            }
            transform.localScale = startScale;
            isRunningEffect = false;
        }

        IEnumerator SpinPopRoutine()
        {
            isRunningEffect = true;
            float t = 0f;
            while (t < 0.3f)
            {
                float scale = Mathf.Lerp(1f, 1f + intensity, Mathf.Sin(t / 0.3f * Mathf.PI));
                transform.localScale = startScale * scale;
                // The angle goes from 0 to 360 degrees across 0.3 s, giving one full turn about Z
                // on top of startRot while the scale pops as in BoomRoutine.
                transform.rotation = startRot * Quaternion.Euler(0, 0, 360 * t / 0.3f);
                t += Time.deltaTime;
                yield return null;
            }
            transform.localScale = startScale;
            transform.rotation = startRot;
            isRunningEffect = false;
        }

        IEnumerator ColorFlashRoutine()
        {
            // Without a renderer the routine ends before setting isRunningEffect, so Update keeps
            // running normally.
            if (!targetRenderer) yield break;

            isRunningEffect = true;
            float t = 0f;
            while (t < 0.2f)
            {
                targetRenderer.color = Color.Lerp(originalColor, flashColor, Mathf.Sin(t / 0.2f * Mathf.PI));
                t += Time.deltaTime;
                yield return null;
            }
            targetRenderer.color = originalColor;
            isRunningEffect = false;
        }
    }
}
