using UnityEngine;
/// <summary>
/// This script mirrors a target transform's world position along selected axes (X, Y, Z).
/// </summary>
public class TransformMirror : MonoBehaviour
{
    [Header("Target to Mirror")]
    public Transform target;

    [Header("Mirror Axes Toggles")]
    public bool mirrorX = true;
    public bool mirrorY = true;
    public bool mirrorZ = true;

    [Header("Offset from Mirrored Position")]
    public Vector3 offset;
    void Update()
    {
        if (target == null) return;

        // Starts from its own position, so unmirrored axes keep this object's current value.
        Vector3 mirroredPosition = transform.position;

        if (mirrorX)
            mirroredPosition.x = -target.position.x + offset.x;

        if (mirrorY)
            mirroredPosition.y = -target.position.y + offset.y;

        if (mirrorZ)
            mirroredPosition.z = -target.position.z + offset.z;

        transform.position = mirroredPosition;
    }
}
