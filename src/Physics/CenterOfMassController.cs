/*
 * Lets a left click push a rigidbody and flash an indicator cube. On each click
 * ApplyForceAtTouchPosition raycasts from the main camera through the cursor. A hit on the
 * assigned rigidbody gets an impulse at the hit point, so off-centre clicks also spin it, and
 * ResetPosition restores the starting pose.
 */
using UnityEngine;
using System.Collections;

namespace Physics
{
    public class CenterOfMassController : MonoBehaviour
    {
        public Rigidbody mRigidBody;
        public float forceMagnitude = 10f;
        private Vector3 _initialPosition;
        public GameObject colorCube; // Assign a 3D cube in the inspector to use as the visual indicator

        private void Start()
        {
            _initialPosition = mRigidBody.transform.position;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ApplyForceAtTouchPosition();
            }
        }

        private void ApplyForceAtTouchPosition()
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (UnityEngine.Physics.Raycast(ray, out hit))
            {
                if (hit.rigidbody == mRigidBody)
                {
                    Vector3 forceDirection = (hit.point - Camera.main.transform.position);
                    // Overwriting y with 0.25 before normalizing keeps the push close to the
                    // camera's line of sight with a slight lift; an offset of (0, -2, 4) becomes
                    // about (0, 0.06, 1.0).
                    forceDirection.y = 0.25f;
                    forceDirection.Normalize();
                    mRigidBody.AddForceAtPosition(forceDirection * forceMagnitude, hit.point, ForceMode.Impulse);
                }

                // This is checked separately from the rigidbody test, so a tagged collider on
                // another object also starts a blink.
                if (hit.collider.CompareTag("Vorkendro")) // Compare with the target cube's tag
                {
                    StartCoroutine(ChangeColor());
                }
            }
        }

        public void ResetPosition()
        {
            mRigidBody.transform.position = _initialPosition;
            mRigidBody.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Shows the cube for 0.2 s, hides it for 0.2 s, shows it again for 0.2 s, then hides it.
        /// </summary>
        private IEnumerator ChangeColor()
        {
            colorCube.SetActive(true);
            yield return new WaitForSeconds(0.2f); // Change color for 0.2 seconds
            colorCube.SetActive(false);
            yield return new WaitForSeconds(0.2f); // Small delay
            colorCube.SetActive(true); // Change color again
            yield return new WaitForSeconds(0.2f); // Change color for 0.2 seconds again
            colorCube.SetActive(false);
        }
    }
}
