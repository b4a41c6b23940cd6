using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// The state of a three-layer liquid: how full it is (0 empty, 1 full) and the colours of its top,
    /// middle and bottom layers, which Bottom_Middle_Color and ColorLerp shift as it fills.
    /// </summary>
    public class LiquidFillController_3 : MonoBehaviour
    {
        [Range(0f, 1f)] public float fillLevel;

        public Color topColor = Color.white;
        public Color middleColor = Color.white;
        public Color bottomColor = Color.white;
    }
}
