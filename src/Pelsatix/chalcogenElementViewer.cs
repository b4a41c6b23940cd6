using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelsatix
{
    public class chalcogenElementViewer : MonoBehaviour
    {
        public GameObject Chalcogen;

        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {

        }

        void Update()
        {
            // Any Fire1 press hides the panel, including the click that buttonOn is answering if
            // both run in the same frame.
            if (Input.GetButtonDown("Fire1"))
            {
                Chalcogen.SetActive(false);
            }
        }
        public void buttonOn()
        {
            Chalcogen.SetActive(true);
        }
    }
}
