/*
 * Makes a set of UI images act as a single-selection highlight. Each click of this object's Button
 * resets every image in allImage to regularColor and marks its own Image with selectedColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsatix
{
    public class buttonColorUpdate : MonoBehaviour
    {
        public Color regularColor;
        public Color selectedColor;
        public Image[] allImage;
        Image myImage;
        Button button;
        // Start is called before the first frame update
        void Start()
        {
            myImage = GetComponent<Image>();
            button = GetComponent<Button>();
            button.onClick.AddListener(myClick);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void myClick()
        {
            foreach(Image i in allImage)
            {
                i.color = regularColor;
            }
            // This runs after the loop, so the selection colour wins when this Image is also
            // listed in allImage.
            myImage.color = selectedColor;
        }
    }
}
