/*
 * Decides whether a world position lies inside the opening of the goal. It converts the position
 * and three corner markers of the goal mouth into this goal's local space, then compares only the
 * x and y values. It also exposes the goal mouth and goal trigger references.
 */
using Assets.SuperGoalie.Scripts.Triggers;
using UnityEngine;

namespace Assets.SuperGoalie.Scripts.Entities
{
    public class Goal : MonoBehaviour
    {
        [SerializeField] private GoalMouth _goalMouth;
        [SerializeField] private GoalTrigger _goalTrigger;


        /// <summary>
        /// The bounds are strict and the z value is ignored. For example, with corners at local x
        /// -3 to 3 and y 0 to 2, a point at (1, 1, 5) gives true, while a point at x = 3 gives
        /// false.
        /// </summary>
        internal bool IsPositionWithinGoalMouthFrustrum(Vector3 position)
        {
            Vector3 point = transform.InverseTransformPoint(position);

            Vector3 bottomLeft = transform.InverseTransformPoint(_goalMouth._pointBottomLeft.position);
            Vector3 bottomRight = transform.InverseTransformPoint(_goalMouth._pointBottomRight.position);
            Vector3 topLeft = transform.InverseTransformPoint(_goalMouth._pointTopLeft.position);

            bool xWithinFrustrum = point.x > bottomLeft.x && point.x < bottomRight.x;
            bool yWithinFrustrum = point.y > bottomLeft.y && point.y < topLeft.y;

            return xWithinFrustrum && yWithinFrustrum;
        }

        public GoalMouth GoalMouth { get => _goalMouth; set => _goalMouth = value; }
        public GoalTrigger GoalTrigger { get => _goalTrigger; set => _goalTrigger = value; }
    }
}
