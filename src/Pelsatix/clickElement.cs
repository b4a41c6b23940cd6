/*
 * Handles clicks and display for one element tile. On click it hides AtomicElement, opens the
 * first sub-window, enables SpriteHobar and points the shared DataPreviewer at this tile's
 * properties. If any of the six sub-windows is already open, it only disables SpriteHobar instead.
 * Every frame it copies group, specific group and block from the Element component into three
 * labels. It also keeps the "H" child and its own sprite in step with the color of "H (1)".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Pelsatix
{
    public class clickElement : MonoBehaviour
    {
        public GameObject subWindow;
        public GameObject subWindow_2;
        public GameObject subWindow_3;
        public GameObject subWindow_4;
        public GameObject subWindow_5;
        public GameObject subWindow_6;

        public TextMeshProUGUI Group;
        public TextMeshProUGUI SpecificGroup;
        public TextMeshProUGUI Block;

        Element Element;
        SpriteHobar SpriteHobar;

        public SpriteRenderer H;
        public SpriteRenderer H1;

        Color defaultHColor;
        Color defaultH1Color;

        /// <summary>
        /// Filled in Start by GetComponentsInChildren, which includes this object's own transform
        /// at index 0 and all nested descendants.
        /// </summary>
        public Transform[] children;

        properties properties;

        public DataPreviewer DataPreviewer;

        public GameObject AtomicElement;

        private void Start()
        {
            Element = GetComponent<Element>();
            SpriteHobar = GetComponent<SpriteHobar>();
            children = GetComponentsInChildren<Transform>();

            properties = GetComponent<properties>();

            // "H" is searched among all descendants, while "H (1)" is found by transform.Find
            // among direct children only. Both must exist with a SpriteRenderer, or Start throws.
            H = FindChildByName("H").GetComponent<SpriteRenderer>();
            H1 = transform.Find("H (1)").GetComponent<SpriteRenderer>();

            // Captured once in Start; Update compares "H (1)" against these values.
            defaultHColor = H.color;
            defaultH1Color = H1.color;
        }
        private void Update()
        {
            Group.text = this.Element.group.ToString();

            this.SpecificGroup.text = this.Element.specificGroup.ToString();

            Block.text = this.Element.block.ToString();

            // Mirrors "H (1)": its default color restores the defaults, gray gives gray, and any
            // other color gives black. For example, red on "H (1)" turns "H" black.
            if (H1.color == defaultH1Color)
            {
                H.color = defaultHColor;
                // children[0] is this tile's own transform, so this object needs a SpriteRenderer.
                children[0].GetComponent<SpriteRenderer>().color = defaultHColor;
            }
            else if (H1.color == Color.gray)
            {
                H.color = Color.gray;
                children[0].GetComponent<SpriteRenderer>().color = Color.gray;
            }
            else
            {
                H.color = Color.black;
                children[0].GetComponent<SpriteRenderer>().color = Color.black;
            }

            
        }
        private void OnMouseDown()
        {

            // While any sub-window is open, a click opens nothing and does not change the
            // previewed element.
            if (subWindow.activeInHierarchy || subWindow_2.activeInHierarchy || subWindow_3.activeInHierarchy || subWindow_4.activeInHierarchy || subWindow_5.activeInHierarchy || subWindow_6.activeInHierarchy)
            {
                SpriteHobar.enabled = false;
            }
            else
            {
                AtomicElement.SetActive (false);
                subWindow.SetActive(true);
                SpriteHobar.enabled = true;

                // DataPreviewer picks up this tile's values on its next Update.
                DataPreviewer.properties = properties;
            }

        }

        /// <summary>
        /// Linear search that returns the first match in children order, or null when no name
        /// matches.
        /// </summary>
        GameObject FindChildByName(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.name == childName)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

    }
}
