/*
 * Strikes the TuningFork on the same object when it is clicked, then raises the static OnForkHit
 * event.
 */
using System;
using UnityEngine;

public class ClickToStrike : MonoBehaviour
{
    public static EventHandler OnForkHit;
    private TuningFork fork;

    void Start()
    {
        fork = GetComponent<TuningFork>();
    }

    void OnMouseDown()
    {
        fork.Strike();
        OnForkHit?.Invoke(this, EventArgs.Empty);
    }
}
