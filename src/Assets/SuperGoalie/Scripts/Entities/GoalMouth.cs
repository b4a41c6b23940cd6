/*
 * Serializable group of four Transform references that mark the bottom and top, left and right
 * corner points.
 */
using UnityEngine;

namespace Assets.SuperGoalie.Scripts.Entities
{
    [System.Serializable]
    public struct GoalMouth
    {
        public Transform _pointBottomLeft;
        public Transform _pointBottomRight;
        public Transform _pointTopLeft;
        public Transform _pointTopRight;
    }
}
