using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// The periodic table's filters. TotalResetFilter clears them: every element loses its highlight.
    /// </summary>
    public class Filter : MonoBehaviour
    {
        public PeriodicManager periodicManager;

        public void TotalResetFilter()
        {
            foreach (Element element in periodicManager.elements)
                periodicManager.HighlightElement(element, Color.black, Color.black);
        }
    }
}
