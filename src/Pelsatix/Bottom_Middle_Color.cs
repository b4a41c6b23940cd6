using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Shifts the middle and bottom layer colours of a sibling LiquidFillController_3 once
    /// fillLevel passes threshold; needs that component on the same object.
    /// </summary>
    public class Bottom_Middle_Color : MonoBehaviour
    {
        LiquidFillController_3 LiquidFillController_3;

        public Color MIddle_endColor;

        public Color Bottom_endColor;

        private Color Top_startColor;
        private Color Middle_startColor;
        private Color Bottom_startColor;
        public float threshold = 0.5f;

        // Start is called before the first frame update
        void Start()
        {
            LiquidFillController_3 = GetComponent<LiquidFillController_3>();
            // Starting colours are cached here so Reset can restore them after the lerp has
            // overwritten them.
            Top_startColor = LiquidFillController_3.topColor;
            Middle_startColor = LiquidFillController_3.middleColor;
            Bottom_startColor = LiquidFillController_3.bottomColor;
        }

        // Update is called once per frame
        void Update()
        {
            if (LiquidFillController_3.fillLevel > threshold)
            {
                // Lerp factor is about 0.2 per second (0.002 at 10 ms frames), so colours approach
                // the end colour asymptotically; unscaled time keeps it running when timeScale is
                // 0.
                LiquidFillController_3.middleColor = Color.Lerp(LiquidFillController_3.middleColor, MIddle_endColor, Time.unscaledDeltaTime * 0.2f);
                LiquidFillController_3.bottomColor = Color.Lerp(LiquidFillController_3.bottomColor, Bottom_endColor, Time.unscaledDeltaTime * 0.2f);

            }
            else
            {
                // At or below threshold both layers are held at the colours cached in Start.
                LiquidFillController_3.middleColor = Middle_startColor;
                LiquidFillController_3.bottomColor = Bottom_startColor;
            }
        }


        public void Reset()
        {
            LiquidFillController_3.topColor = Top_startColor;
            LiquidFillController_3.middleColor = Middle_startColor;
            LiquidFillController_3.bottomColor = Bottom_startColor;
        }

    }
}
