/*
 * Shows the fields of one properties component in TextMeshPro labels and an image. It copies them
 * every frame from whichever properties object is currently assigned; clickElement assigns it when
 * a tile is clicked. Four public handlers store a section name in a static string and then show
 * the atomicInfo panel. properties must be set before the first Update, since every label reads
 * from it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsatix
{
    public class DataPreviewer : MonoBehaviour
    {

        /// <summary>
        /// Replaced by clickElement on click. The new element shows on the next frame, because
        /// Update reads from whatever this points to.
        /// </summary>
        public properties properties;

        public TextMeshProUGUI Name;

        public TextMeshProUGUI MassNumber;
        public TextMeshProUGUI ElectronNumber;
        public TextMeshProUGUI ProtonNumber;
        public TextMeshProUGUI NeutronNumber;
        public TextMeshProUGUI Group;


        public TextMeshProUGUI StandardState;
        public TextMeshProUGUI Block;

        public TextMeshProUGUI MeltingPointCelsius;
        public TextMeshProUGUI boilingPointCelsius;
        public TextMeshProUGUI EnergyLevel;
        public TextMeshProUGUI ElectroNegativity_KJperMol;
        public TextMeshProUGUI ElectronAffinity_KJperMol;

        public TextMeshProUGUI IonizationEnergy_KJperMol;
        public TextMeshProUGUI AtomicRadius;

        public TextMeshProUGUI SpecificGroup;

        public Image ElementImage;

        /// <summary>
        /// Static, so one value is shared by every DataPreviewer. The handlers below set it to
        /// "size", "ionization", "ElectronAffinity" or "ElectroNegativity", with exactly that
        /// casing.
        /// </summary>
        public static string periodicNatureSection;

        public GameObject atomicInfo;

        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Labels are rewritten every frame rather than once per selection, so values changed
            // on the properties object at runtime appear without further calls. Numbers are
            // formatted by ToString in the device's current culture.
            Name.text = this.properties.Name;
            MassNumber.text = this.properties.MassNumber.ToString();
            ElectronNumber.text = this.properties.ElectronNumber.ToString();
            ProtonNumber.text = this.properties.ProtonNumber.ToString();
            NeutronNumber.text = this.properties.NeutronNumber.ToString();

            Group.text = this.properties.Group.ToString();
            StandardState.text = this.properties.StandardState.ToString();
            Block.text = this.properties.Block.ToString();
            MeltingPointCelsius.text = this.properties.MeltingPointCelsius.ToString();
            boilingPointCelsius.text = this.properties.boilingPointCelsius.ToString();
            EnergyLevel.text = this.properties.EnergyLevel.ToString();
            ElectroNegativity_KJperMol.text = this.properties.ElectroNegativity_KJperMol.ToString();
            ElectronAffinity_KJperMol.text = this.properties.ElectronAffinity_KJperMol.ToString();

            IonizationEnergy_KJperMol.text = this.properties.IonizationEnergy_KJperMol.ToString();

            AtomicRadius.text = this.properties.AtomicRadius.ToString();

            SpecificGroup.text = this.properties.SpecificGroup.ToString();

            ElementImage.sprite = this.properties.Sprite;

        }

        /// <summary>
        /// The section is set before the panel is shown, so code that runs when atomicInfo becomes
        /// active already sees the new value.
        /// </summary>
        public void Size()
        {
            periodicNatureSection = "size";
            atomicInfo.SetActive(true);
        }
        public void ionization()
        {
            periodicNatureSection = "ionization";
            atomicInfo.SetActive(true);
        }
        public void ElectronAffinity()
        {
            periodicNatureSection = "ElectronAffinity";
            atomicInfo.SetActive(true);
        }
        public void ElectroNegativity()
        {
            periodicNatureSection = "ElectroNegativity";
            atomicInfo.SetActive(true);
        }
    }
}
