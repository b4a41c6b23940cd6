/*
 * Turns a normalized time value into a formatted position string.
 */
using UnityEngine;

namespace Unity.VideoHelper
{
    public interface ITimelineProvider
    {
        string GetFormattedPosition(float normalizedTime);
    }
}
