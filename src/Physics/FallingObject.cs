/*
 * Forwards any collision of this object to its FallingObjectController, which stops the fall
 * timer; clicks do nothing.
 */
using UnityEngine;

namespace Physics
{
    public class FallingObject : MonoBehaviour
    {
        public FallingObjectController controller;
        public Rigidbody mRigidbody;

        private void OnMouseDown()
        {
        }

        private void OnCollisionEnter(Collision other)
        {
            controller.FallenOnGround();
        }
    }
}
