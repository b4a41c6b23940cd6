/*
 * Eases the top colour of the LiquidFillController_3 on this object toward endColor while its fill
 * level is above 0.5. At or below that level, it resets the colour to the value read in Start.
 */
using UnityEngine;

namespace Pelsatix
{
    public class ColorLerp : MonoBehaviour
    {
        LiquidFillController_3 LiquidFillController_3;

        public Color endColor;

        private Color startColor;
        // Start is called before the first frame update
        void Start()
        {
            LiquidFillController_3 = GetComponent<LiquidFillController_3>();
            startColor = LiquidFillController_3.topColor;
        }

        // Update is called once per frame
        void Update()
        {
            if (LiquidFillController_3.fillLevel>0.5)
            {
                LiquidFillController_3.topColor = Color.Lerp(LiquidFillController_3.topColor, endColor, Time.unscaledDeltaTime * 0.2f);
            }
            else
            {
                // This runs every frame while the level is at or below half, so draining discards
                // any partial blend at once.
                LiquidFillController_3.topColor = startColor;
            }
        }


    }
}
