using UnityEngine;

/// <summary>
/// A block pushed along a rough floor: it starts at its place with the push's speed and slows by μg until it stops, after
/// v²/(2μg); the friction turns its kinetic energy, ½mv², into heat (μmg times the distance slid), which never moves it
/// back. ResetStaticFrictionObjPosition puts it back at its place and pushes it again.
/// </summary>
public class SlidingFrictionController : MonoBehaviour
{
    [SerializeField] private Transform staticFrictionObj;
    [SerializeField] private float pushSpeed = 4f;
    [SerializeField] private float frictionCoefficient = 0.4f;
    [SerializeField] private float mass = 1f;
    [SerializeField] private float gravity = 9.8f;

    private Vector3 startPlace;
    private float speed, heat;

    public void ResetStaticFrictionObjPosition()
    {
        staticFrictionObj.localPosition = startPlace;
        speed = pushSpeed;
        heat = 0f;
    }

    private void Awake()
    {
        startPlace = staticFrictionObj.localPosition;
        speed = pushSpeed;
    }

    private void Update()
    {
        // Uniform slowing within the frame, so the block stops exactly v²/(2μg) from where it was pushed.
        float slowing = frictionCoefficient * gravity, dt = Time.deltaTime;
        float step = speed > slowing * dt ? speed * dt - slowing * dt * dt / 2f : speed * speed / (2f * slowing);
        speed = Mathf.Max(0f, speed - slowing * dt);
        staticFrictionObj.localPosition += new Vector3(step, 0f, 0f);
        heat += frictionCoefficient * mass * gravity * step;
    }
}
