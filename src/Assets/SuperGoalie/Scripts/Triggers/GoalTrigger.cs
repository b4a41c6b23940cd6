using UnityEngine;

namespace Assets.SuperGoalie.Scripts.Triggers
{
    /// <summary>
    /// The goal's trigger volume. Goal only holds a reference to it.
    /// </summary>
    public class GoalTrigger : MonoBehaviour
    {
    }
}
