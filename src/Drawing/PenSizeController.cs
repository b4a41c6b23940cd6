/*
 * Hooks each size button to DrawingCanvas.SetSize with the value at the same index in brashSizes,
 * which needs at least as many entries as the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    public class PenSizeController : MonoBehaviour
    {
        public DrawingCanvas drawingCanvas;
        public Button[] brashButtons;
        public int[] brashSizes; 

        void Start()
        {
            for (int i = 0; i < brashButtons.Length; i++)
            {
                int index = i; 
                brashButtons[i].onClick.AddListener(() =>
                {
                    drawingCanvas.SetSize(brashSizes[index]);
                });
            }
        }
    }
}
