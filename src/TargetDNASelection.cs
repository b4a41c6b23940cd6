/*
 * Responds to a mouse click on this object's collider by pulsing its scale, flashing its material
 * green and spawning a particle effect parented to it for one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class TargetDNASelection : MonoBehaviour
{
    [Header("Particle Effect")]
    public GameObject highlightParticlesPrefab;

    private Vector3 originalScale;
    private Tween scaleTween;
    private Tween colorTween;

    private void Start()
    {
        // Captured once, so repeated clicks pulse from the same base instead of compounding.
        originalScale = transform.localScale;
    }

    private void OnMouseDown()
    {
        HighlightDna();
        SpawnParticles();
    }

    private void HighlightDna()
    {
        Renderer rend = GetComponent<Renderer>();

        // Running pulses are stopped before new ones start, so overlapping clicks do not stack
        // tweens.
        scaleTween?.Kill();
        colorTween?.Kill();

        // Two yoyo loops of 0.25 s grow the object to 1.2× and shrink it back in 0.5 s, then the
        // scale is set exactly.
        scaleTween = transform.DOScale(originalScale * 1.2f, 0.25f)
            .SetLoops(2, LoopType.Yoyo)
            .SetAutoKill(true)
            .OnComplete(() => transform.localScale = originalScale);
            
        if (rend != null)
        {
            colorTween = rend.material.DOColor(Color.green, 0.25f)
                .SetLoops(2, LoopType.Yoyo)
                .SetAutoKill(true)
                .OnComplete(() => rend.material.color = Color.white);
        }
    }

    private void SpawnParticles()
    {
        if (highlightParticlesPrefab != null)
        {
            GameObject particles = Instantiate(highlightParticlesPrefab, transform.position, Quaternion.identity);
            particles.transform.SetParent(this.transform);
            Destroy(particles, 1f);
        }
    }
}
