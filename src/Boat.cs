using System;
using UnityEngine;

/// <summary>
/// The river-crossing boat. Its Rigidbody carries it at the velocity the lesson gives it; once started it counts the
/// time spent, raises OnTimeSpent every frame, and stops when it reaches the far bank (the river runs along +x and is
/// crossed along +y). A heading that takes it no further from the near bank leaves it stuck there, which it reports once
/// through OnBoatStuckAtBottom.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Boat : MonoBehaviour
{
    public event Action<bool> OnBoatStuckAtBottom;
    public event Action<float> OnTimeSpent;

    public float speed;
    public bool started;
    public bool reachedEnd;
    public float time;

    /// <summary>
    /// The velocity over the ground that the lesson worked out, its direction, and whether it runs along the river only.
    /// </summary>
    public Vector2 groundVelocity;
    public Vector3 direction = Vector3.right;
    public bool horizontalOnly;

    [SerializeField] private Transform farBank;

    private float headingAngle;
    private bool stuck;
    private Rigidbody body;

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The heading in degrees from the current's direction (+x), as the lesson sets it.
    /// </summary>
    public void SetHeadingAngle(float angle)
    {
        headingAngle = angle;
    }

    private void Update()
    {
        if (!started)
        {
            stuck = false;
            return;
        }
        if (reachedEnd) return;

        time += Time.deltaTime;

        if (!horizontalOnly && transform.position.y >= farBank.position.y)
        {
            reachedEnd = true;
            body.linearVelocity = Vector3.zero;
            body.isKinematic = true;
        }
        else if (!horizontalOnly && !stuck && groundVelocity.y <= 0f)
        {
            stuck = true;
            OnBoatStuckAtBottom?.Invoke(true);
        }

        OnTimeSpent?.Invoke(time);
    }
}
