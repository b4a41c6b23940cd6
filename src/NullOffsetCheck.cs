/*
 * Each frame compares the world positions of transformA and transformB and fires onNullEvent when
 * Unity's approximate Vector3 equality holds, otherwise onValueEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class NullOffsetCheck : MonoBehaviour
{
    [SerializeField] Transform transformA;
    [SerializeField] Transform transformB;
    Vector3 _offset;
    public UnityEvent onNullEvent, onValueEvent;

    private void Update()
    {
        _offset = transformA.position - transformB.position;

        if(_offset == new Vector3(0f, 0f, 0f))
        {
            onNullEvent.Invoke();
        }
        else
        {
            onValueEvent.Invoke();
        }
    }
}
