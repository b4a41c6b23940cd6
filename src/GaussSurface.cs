using UnityEngine;

/// <summary>
/// A closed Gaussian surface, shaped by its sphere or box collider, around a point charge that can be dragged in or
/// out: by Gauss's law the flux through it is q/ε₀ while the charge is inside and 0 once it is out.
/// </summary>
public class GaussSurface : MonoBehaviour
{
    private const float Epsilon0 = 8.854e-12f; // F/m

    [SerializeField] private Transform charge;

    private float chargeValue;

    /// <summary>
    /// Sets the point charge in coulombs.
    /// </summary>
    public void UpdateCharegeValue(float value)
    {
        chargeValue = value;
    }

    public float Flux => Encloses(charge.position) ? chargeValue / Epsilon0 : 0f;

    private bool Encloses(Vector3 point)
    {
        Vector3 local = transform.InverseTransformPoint(point);
        if (TryGetComponent(out SphereCollider sphere))
        {
            return (local - sphere.center).magnitude <= sphere.radius;
        }
        if (TryGetComponent(out BoxCollider box))
        {
            Vector3 d = local - box.center;
            return Mathf.Abs(d.x) <= box.size.x / 2 && Mathf.Abs(d.y) <= box.size.y / 2 && Mathf.Abs(d.z) <= box.size.z / 2;
        }
        return false;
    }
}
