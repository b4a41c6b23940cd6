/*
 * Switches a view to fullscreen on a RectTransform target or back, reporting its mode.
 */
using UnityEngine;

namespace Unity.VideoHelper
{
    public interface IDisplayController
    {
        bool IsFullscreen { get; }
        void ToFullscreen(RectTransform target);
        void ToNormal();
    }
}
