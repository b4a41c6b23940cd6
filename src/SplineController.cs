/*
 * Starts a SplineAnimate from offset zero with a six-second duration, and rewinds its elapsed time
 * to zero on restart.
 */
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Splines;

public class SplineController : MonoBehaviour
{
    public SplineAnimate splineAnimate;
    
    public void PlayMovement()
    {
        splineAnimate.Play();
        splineAnimate.StartOffset = 0;
        splineAnimate.Duration = 6f;
    }

    public void RestartMovement()
    {
        splineAnimate.ElapsedTime = 0;
        splineAnimate.StopAllCoroutines();
    }
}
