// Stand-in of Unity's navigation agent (UnityEngine.AI), for running this project without Unity.
// There is no baked navmesh: an agent walks in a straight line to its destination.
using System.Linq;
using StandIn;

namespace UnityEngine.AI
{
    /// <summary>
    /// Each frame, after the scripts' Update, an enabled agent on an active object moves straight toward its
    /// destination at `speed` units a second and turns its heading (about the up axis) toward the way it
    /// walks at `angularSpeed` degrees a second. It stops on the destination.
    /// </summary>
    public sealed class NavMeshAgent : Behaviour
    {
        static NavMeshAgent() => Player.Updating += MoveAll;

        Vector3 target;
        bool hasTarget;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;

        /// <summary>Sets the point to walk to; always reachable here.</summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            return true;
        }

        static void MoveAll()
        {
            foreach (var agent in World.Find<NavMeshAgent>(false).ToList())
                if (agent.enabled && agent.hasTarget) agent.Move(Time.deltaTime);
        }

        void Move(float dt)
        {
            var t = transform;
            var from = t.position;
            var to = Vector3.MoveTowards(from, target, speed * dt);
            t.position = to;
            var heading = new Vector3(target.x - from.x, 0f, target.z - from.z);
            if (heading.sqrMagnitude > 1e-8f && to != from)
                t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(heading), angularSpeed * dt);
        }
    }
}
