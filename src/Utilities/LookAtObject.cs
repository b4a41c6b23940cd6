/*
 * Turns this object every frame so its forward axis points at the assigned transform.
 */
using UnityEngine;

namespace Utilities
{
    public class LookAtObject : MonoBehaviour
    {
        [SerializeField] Transform lookTransform;

        void Update() 
        {
            transform?.LookAt(lookTransform);
        }
    }
}
