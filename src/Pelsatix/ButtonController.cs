/*
 * Switches the view among three modes from UI button handlers. Each handler shows only its own
 * entry in the buttons array and sets a fixed pattern of the four model objects active or
 * inactive. The property and electron modes also pass black for both colors to the periodic table
 * manager for every element. The compound mode leaves those highlights untouched. modelObject must
 * hold at least four entries, or the handlers throw on indexing.
 */
using UnityEngine;
using test;

namespace Pelsatix
{
    public class ButtonController : MonoBehaviour
    {
        [SerializeField] private GameObject[] buttons;
        /// <summary>
        /// Only indices 0 to 3 are used. PropertyButton shows 0 and 1, ElectronButton shows only 1,
        /// and CompoundButton shows 2 and 3.
        /// </summary>
        [SerializeField] private GameObject[] modelObject;

        public PeriodicManager periodicTableManager;

        public Test test;
        public void PropertyButton()
        {
            SetActiveButton(0);
            modelObject[0].SetActive(true);
            modelObject[1].SetActive(true);
            modelObject[2].SetActive(false);
            modelObject[3].SetActive(false);

            foreach (var element in periodicTableManager.elements)
            {
                periodicTableManager.HighlightElement(element, Color.black, Color.black);
            }
        }
        public void ElectronButton()
        {
            SetActiveButton(1);
            modelObject[0].SetActive(false);
            modelObject[1].SetActive(true);
            modelObject[2].SetActive(false);
            modelObject[3].SetActive(false);

            foreach (var element in periodicTableManager.elements)
            {
                periodicTableManager.HighlightElement(element, Color.black, Color.black);
            }
        }
        public void CompoundButton()
        {
            SetActiveButton(2);
            modelObject[0].SetActive(false);
            modelObject[1].SetActive(false);
            modelObject[2].SetActive(true);
            modelObject[3].SetActive(true);
        }
        /// <summary>
        /// Exactly one button stays active when index is in range. An index past the end leaves
        /// every button inactive; for example, index 2 with two buttons shows neither.
        /// </summary>
        void SetActiveButton(int index)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(i == index);
            }
        }
    }
}
