/*
 * Switches between PDF viewer screens: the first two buttons each activate the screen with the
 * same index and deactivate every other one, so only one screen shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PdfDynamics
{
    public class ScreenSizeController : MonoBehaviour
    {
        [SerializeField] private Button[] button;
        [SerializeField] private GameObject[] pdfViewerScreen;
        
        private void Start()
        {
            button[0].onClick.AddListener(() => ToggleScreen(0));
            button[1].onClick.AddListener(() => ToggleScreen(1));
        }

        private void ToggleScreen(int index)
        {
          for (int i = 0; i < pdfViewerScreen.Length; i++)
          {
              pdfViewerScreen[i].SetActive(i == index);
          }
        }
    }
}
