using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Holds the elements of the periodic table (the Element tiles under it when none are listed) and tints
    /// their highlights.
    /// </summary>
    public class PeriodicManager : MonoBehaviour
    {
        public List<Element> elements = new List<Element>();

        void Awake()
        {
            if (elements.Count == 0)
                elements.AddRange(GetComponentsInChildren<Element>(true));
        }

        /// <summary>
        /// Tints the tile's highlight sprite "H (1)", whose colour clickElement mirrors onto the tile, and the
        /// tile's texts. Black on both is the tile's plain look.
        /// </summary>
        public void HighlightElement(Element element, Color highlightColor, Color textColor)
        {
            Transform highlight = element.transform.Find("H (1)");
            if (highlight != null)
                highlight.GetComponent<SpriteRenderer>().color = highlightColor;

            foreach (TMP_Text text in element.GetComponentsInChildren<TMP_Text>(true))
                text.color = textColor;
        }
    }
}
