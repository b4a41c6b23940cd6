/*
 * Walks a NavMeshAgent between the waypoint transforms in pos and drives an Animator "walk" flag.
 * Start sends the agent to the current waypoint and caches its speeds. Update stops or restores
 * the agent by distance, and the two Move methods change the index and reissue the destination.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Pelsatix
{
    public class MoveAgent : MonoBehaviour
    {
        public NavMeshAgent agent;
        public Transform[] pos;
        public int currentPosIndex = 0;
        public Animator anim;
        private float walkSpeed;
        private float rotationSpeed;

        void Start()
        {
            if (agent != null && pos.Length > 0)
            {
                agent.SetDestination(pos[currentPosIndex].position);
            }

            // Update zeroes speed near a waypoint and later restores these cached values, so they
            // are read here before any zeroing.
            walkSpeed = agent.speed;
            rotationSpeed = agent.angularSpeed;
        }

        void Update()
        {
            // Check if the agent has reached its destination
            if (anim != null)
            {
                // Measured from the animator's transform, not the agent's; within 1 unit the agent
                // is halted by zero speed and its path is kept.
                if (Vector3.Distance(anim.transform.position, pos[currentPosIndex].position) > 1.0f)
                {
                    anim.SetBool("walk", true);
                    agent.speed = walkSpeed;
                    agent.angularSpeed = rotationSpeed;
                }
                else
                {
                    anim.SetBool("walk", false);
                    agent.speed = 0;
                    agent.angularSpeed = 0;
                }
            }
        }


        // Method to move to the next position
        public void MoveToNextPosition()
        {
            if (pos.Length == 0) return;

            // Wraps around: with 3 waypoints, index 2 goes to 0.
            currentPosIndex = (currentPosIndex + 1) % pos.Length;
            agent.SetDestination(pos[currentPosIndex].position);
        }

        // Alternative: Move to a specific position
        public void MoveToSpecificPosition(int index)
        {
            // An out-of-range index is ignored and the current destination is kept.
            if (index >= 0 && index < pos.Length)
            {
                currentPosIndex = index;
                agent.SetDestination(pos[currentPosIndex].position);
            }
        }
    }
}
