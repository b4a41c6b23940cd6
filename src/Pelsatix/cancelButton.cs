using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Hides the assigned sub window when it is called from a button.
    /// </summary>
    public class cancelButton : MonoBehaviour
    {
        public GameObject subWindow;
        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }
        public void cancel()
        {
            subWindow.SetActive(false);
        }

    }
}
