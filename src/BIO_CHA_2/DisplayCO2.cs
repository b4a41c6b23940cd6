/*
 * Writes the chemical formula CO₂ into the assigned TextMeshPro label at startup.
 */
using UnityEngine;
using TMPro;

namespace BIO_CHA_2
{
    public class DisplayCO2 : MonoBehaviour
    {
        public TextMeshProUGUI textMeshProUI;

        void Start()
        {
            textMeshProUI.text = "CO₂";
        }
    }
}
