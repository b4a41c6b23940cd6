/*
 * Enable activates every non-null object in allEnable, and Disable deactivates every non-null
 * object in allDisable. The two arrays are independent, so one object may appear in both.
 */
using UnityEngine;

namespace Pelsatix
{
    public class EnableDisable : MonoBehaviour
    {
        public GameObject[] allEnable;
        public GameObject[] allDisable;
        public void Enable()
        {
            foreach(GameObject g in allEnable)
            {
                if(g!=null)
                    g.SetActive(true);
            }
        }

        public void Disable()
        {
            foreach (GameObject g in allDisable)
            {
                if (g != null)
                    g.SetActive(false);
            }
        }
    }
}
