/*
 * When both forks share a frequency, the source is vibrating and they lie within resonanceRange,
 * this strikes the listening fork after delayBeforeResonance seconds and raises
 * OnListeningResonance.
 */
using System;
using UnityEngine;

public class ResonanceDetector : MonoBehaviour {

    public static EventHandler OnListeningResonance;

    public TuningFork listeningFork;

    public TuningFork sourceFork;
    public float resonanceRange = 3f;

    private bool resonating = false;

    public float delayBeforeResonance = 2f;

    private void Update () {
        if (sourceFork.GetFrequency() == listeningFork.GetFrequency() && !resonating && sourceFork.IsVibrating() &&
            Vector3.Distance(sourceFork.transform.position, listeningFork.transform.position) <= resonanceRange) {
            Invoke("StartResonance", delayBeforeResonance);
            // The flag stops Update from scheduling another strike every frame. Only
            // StopResonanceDetectorResonating clears it.
            resonating = true;
        }
    }

    private void StartResonance () {
        OnListeningResonance?.Invoke(this, EventArgs.Empty);
        listeningFork.Strike();
    }

    public void StopResonanceDetectorResonating () {
        resonating = false;
    }
}
