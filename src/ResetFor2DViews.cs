/*
 * Moves this object back to an Inspector-set world position on request.
 */
using UnityEngine;

public class ResetFor2DViews : MonoBehaviour
{
    [SerializeField] Vector3 startPos;

    public void ResetToStartPos()
    {
        transform.position = startPos;
    }
}
