/*
 * Plays this object's SplineAnimate with its duration varied by up to half a second, a random
 * start offset and a random position nudge.
 */
using UnityEngine;
using UnityEngine.Splines;

public class SplinePlay : MonoBehaviour {
    private SplineAnimate _splineAnimate;

    private void Awake () {
        _splineAnimate = GetComponent<SplineAnimate>();
        _splineAnimate.Play();
        _splineAnimate.Duration += Random.Range(-0.5f, 0.5f);
        _splineAnimate.StartOffset = Random.Range(0.1f, 1f);
        GetComponentInChildren<Transform>().position += new Vector3(Random.Range(0.3f, 0.8f), Random.Range(0.3f, 0.8f), GetComponentInChildren<Transform>().position.z);

    }

    private void Start () {
        
    }
}
