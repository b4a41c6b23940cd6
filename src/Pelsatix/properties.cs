using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// The data an element tile shows in the DataPreviewer. The tile's Name and Sprite are set in the
    /// scene; the rest is filled from the ElementDataLoader's row of the same Name once it has loaded.
    /// </summary>
#pragma warning disable CS8981 // The callers name the type in lower case.
    public class properties : MonoBehaviour
    {
        public string Name;
        public float MassNumber;
        public int ElectronNumber;
        public int ProtonNumber;
        public int NeutronNumber;
        public string Group;
        public string StandardState;
        public string Block;
        public float MeltingPointCelsius;
        public float boilingPointCelsius;
        public float EnergyLevel;
        public float ElectroNegativity_KJperMol;
        public float ElectronAffinity_KJperMol;
        public float IonizationEnergy_KJperMol;
        public float AtomicRadius;
        public string SpecificGroup;
        public Sprite Sprite;

        // Subscribed before any loader's Start, so the first download is heard.
        void OnEnable()
        {
            ElementDataLoader.OnDataLoaded += Fill;
        }

        void OnDisable()
        {
            ElementDataLoader.OnDataLoaded -= Fill;
        }

        void Fill()
        {
            ElementDataLoader loader = FindFirstObjectByType<ElementDataLoader>();
            PropertiesData data = loader == null ? null : loader.elements.Find(e => e.Name == Name);
            if (data == null)
                return;

            MassNumber = data.MassNumber;
            ElectronNumber = data.ElectronNumber;
            ProtonNumber = data.ProtonNumber;
            NeutronNumber = data.NeutronNumber;
            Group = data.Group;
            StandardState = data.StandardState;
            Block = data.Block;
            MeltingPointCelsius = data.MeltingPointCelsius;
            boilingPointCelsius = data.boilingPointCelsius;
            EnergyLevel = data.EnergyLevel;
            ElectroNegativity_KJperMol = data.ElectroNegativity_KJperMol;
            ElectronAffinity_KJperMol = data.ElectronAffinity_KJperMol;
            IonizationEnergy_KJperMol = data.IonizationEnergy_KJperMol;
            AtomicRadius = data.AtomicRadius;
            SpecificGroup = data.SpecificGroup;
        }
    }
#pragma warning restore CS8981
}
