/*
 * Remembers where an object starts, glides it back there when ResetPosition is called, and toggles
 * an animator flag "IsDropped" with an identifyer object. ResetPosition also turns the flag and
 * identifyer off, while PlayAnimation turns them on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LanleVo
{
    public class DraggableObject : MonoBehaviour
    {
        public float ReturnSpeed = 5f;

        public Animator animator;
        public GameObject identifyer;

        public Vector3 OriginalPosition { get; private set; }

        private void Start()
        {
            // Captured in Start, so the object's position at that moment becomes the return
            // target.
            OriginalPosition = transform.position;
        }

        public void ResetPosition()
        {
            // Stops any earlier return so two glides never run at once.
            StopAllCoroutines();
            StartCoroutine(SmoothReturn());
            StopAnimation();
        }

        public void PlayAnimation()
        {
            if (animator != null)
            {
                // identifyer is toggled only when animator is set.
                animator.SetBool("IsDropped", true);
                identifyer.SetActive(true);
            }
        }

        public void StopAnimation()
        {
            if (animator != null)
            {
                animator.SetBool("IsDropped", false);
                identifyer.SetActive(false);
            }
        }

        private IEnumerator SmoothReturn()
        {
            while (Vector3.Distance(transform.position, OriginalPosition) > 0.01f)
            {
                // Moves a fraction of the remaining gap each frame: at 60 fps and ReturnSpeed 5,
                // about 8% per frame, slowing near the target.
                transform.position = Vector3.Lerp(transform.position, OriginalPosition, Time.deltaTime * ReturnSpeed);
                yield return null;
            }
            // Snaps exactly onto the start once within 0.01 units.
            transform.position = OriginalPosition;
        }
    }
}
