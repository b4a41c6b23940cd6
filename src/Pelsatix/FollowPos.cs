/*
 * Keeps this object at Target's position minus offset, snapping there when noLerp is set.
 * Otherwise each frame covers a Time.deltaTime share of the remaining gap, about 1/60 at 60 fps.
 */
using UnityEngine;

namespace Pelsatix
{
    public class FollowPos : MonoBehaviour
    {

        public Transform Target; // The object to follow
        public Vector3 offset;
        public bool noLerp;

        void Start()
        {
        }

        void Update()
        {
            if (noLerp)
                transform.position = Target.position - offset;
            else
                transform.position = Vector3.Lerp(transform.position, Target.position-offset, Time.deltaTime);
        }
    }
}
