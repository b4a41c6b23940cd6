/*
 * Sets the parent ContentManager's CurrentPosIndex from this button's sibling order plus one, so
 * the first child button selects 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsatix
{
    public class myButtons : MonoBehaviour
    {
        public ContentManager ContentManager;

        public int myIndex;

        void Start()
        {
            ContentManager = GetComponentInParent<ContentManager>();

            myIndex = this.transform.GetSiblingIndex();
        }

        public void ButtonPress()
        {
            ContentManager.CurrentPosIndex = myIndex + 1;
        }
    }
}
