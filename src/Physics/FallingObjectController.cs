/*
 * Runs a drop experiment for one rigidbody and reports its progress. The body stays kinematic
 * until StartSimulation, called by the Space key or ApplyVelocity, releases it. While variable
 * gravity is on, Update derives gravity from height and writes it into the global physics gravity
 * each frame. While counting, Update raises OnFallingObjectUpdate with elapsed time, gravity y,
 * absolute vertical speed and height, until FallenOnGround stops it.
 */
using System;
using UnityEngine;

namespace Physics
{
    public class FallingObjectController : MonoBehaviour
    {
        public Vector3 newGravity = new Vector3(0, -9.81f, 0);
        public Transform mfallingObject;
        public float mMaxHeight;
        public bool mCanIncreaseGravity;
        public bool mCanDecreaseGravity;
        public bool mIsVariableGravity;
        public Vector2 mMinMaxGravity;
        public bool mCanCountTime;

        private Rigidbody _rigidbody;
        private float _time;

        public event Action<float, float, float, float> OnFallingObjectUpdate;

        private void Start()
        {
            _rigidbody = mfallingObject.GetComponent<Rigidbody>();
            _rigidbody.isKinematic = true;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                StartSimulation();
            }

            if (mIsVariableGravity)
            {
                UpdateGravity();
                UnityEngine.Physics.gravity = newGravity;
            }

            if (mCanCountTime)
            {
                _time += Time.deltaTime;
                OnFallingObjectUpdate?.Invoke(
                    _time,
                    newGravity.y, // Current gravity
                    Mathf.Abs(_rigidbody.linearVelocity.y), // Current velocity
                    mfallingObject.position.y // Height
                );
            }
        }

        /// <summary>
        /// Mathf.Lerp clamps its fraction to 0–1. With a min-max of (-2, -20) and a max height of
        /// 10, increasing mode gives -11 at height 5, while decreasing mode already reaches -2 at
        /// height 5. If both flags are set, the decrease branch runs second and wins.
        /// </summary>
        private void UpdateGravity()
        {
            if (mCanIncreaseGravity)
            {
                newGravity.y =
                    Mathf.Lerp(mMinMaxGravity.x, mMinMaxGravity.y, mfallingObject.position.y / mMaxHeight);
            }

            if (mCanDecreaseGravity)
            {
                newGravity.y =
                    Mathf.Lerp(mMinMaxGravity.y, mMinMaxGravity.x, mfallingObject.position.y / (mMaxHeight * 0.5f));
            }
        }

        public void StartSimulation()
        {
            _rigidbody.isKinematic = false;
            mCanCountTime = true;
            _time = 0;
        }

        public void FallenOnGround()
        {
            mCanCountTime = false; // Stop logging after the object lands
        }

        /// <summary>
        /// Turning variable gravity off first keeps Update from overwriting the global gravity
        /// during the throw; VelocityChange adds the speed directly, ignoring mass.
        /// </summary>
        public void ApplyVelocity(float velocity)
        {
            mIsVariableGravity = false;
            StartSimulation();
            _rigidbody.AddForce(Vector3.up * velocity, ForceMode.VelocityChange);
        }

        public void ResetSimulation()
        {
            mIsVariableGravity = true;
            mCanCountTime = false;
            _time = 0;
            UnityEngine.Physics.gravity = 9.81f * Vector3.down;
        }
    }
}
