/*
 * Maps a visible wavelength in nanometres to an approximate display color by clamping it to
 * 380–780 and blending linearly between hue stops.
 */
using UnityEngine;

namespace Utilities
{
    public class VisibleWaveLengthColorConverter : MonoBehaviour
    {
        public Color WavelengthToRGB(float wl)
        {
            wl = Mathf.Clamp(wl, 380f, 780f);
            Color rgb = Color.black;

            if (wl >= 380 && wl < 440)
            {
                rgb = Color.Lerp(new Color(1, 0, 1), new Color(0, 0, 1), (wl - 380) / 60f);
            }
            else if (wl < 490)
            {
                // For 465 nm the fraction is (465 − 440) / 50 = 0.5, giving (0, 0.5, 1), halfway
                // from blue to cyan.
                rgb = Color.Lerp(new Color(0, 0, 1), new Color(0, 1, 1), (wl - 440) / 50f);
            }
            else if (wl < 510)
            {
                rgb = Color.Lerp(new Color(0, 1, 1), new Color(0, 1, 0), (wl - 490) / 20f);
            }
            else if (wl < 580)
            {
                rgb = Color.Lerp(new Color(0, 1, 0), new Color(1, 1, 0), (wl - 510) / 70f);
            }
            else if (wl < 645)
            {
                rgb = Color.Lerp(new Color(1, 1, 0), new Color(1, 0, 0), (wl - 580) / 65f);
            }
            else if (wl <= 780)
            {
                // Everything from 645 to 780 is pure red, with no fade at the long end.
                rgb = new Color(1, 0, 0);
            }

            return rgb;
        }
    }
}
