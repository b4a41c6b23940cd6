using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Host
{
    /// <summary>Physics part 1, chapter 10 (gases): the UI Toolkit chapter screen and its sections' simulations, in the chapter
    /// frame.</summary>
    public static partial class Scenes
    {
        /// <summary>The nav bar's sections in the order the chapter's code expects, named as the code names their layouts, and
        /// the notes.</summary>
        static readonly string[] chapter10Sections =
        {
            "GasLaws", "Stp", "IdealGasEquation", "GasConstant", "DensityGraph", "BasicPostulatesOfMolecules",
            "KineticTheoryOfGases", "MeanVelocity", "ExpressionForPerfectGas", "KineticTheoryOfGasIdealGas", "MeanFreePath",
            "DegreesOfFreedom", "VapourAndAirPressureRelation", "Humidity", "Hygrometry", "নোট",
        };

        /// <summary>Each content section's simulation, by its index (the last is the notes panel).</summary>
        static readonly Type[] chapter10Simulations =
        {
            typeof(GasLawsController), typeof(StpController), typeof(IdealGasEquationController), typeof(MagnitudeOfGasConstant),
            typeof(VariationOfDensityWithTemperatureAndPressure), typeof(BasicPostulatesOfMolecules), typeof(KineticTheoryOfGases),
            typeof(MeanVelocity), typeof(ExpressionForPerfectGasController), typeof(KineticTheoryOfGasIdealGasController),
            typeof(MeanFreePath), typeof(DegreesOfFreedom), typeof(RelationBetweenVapourPressureAndAirPressure), typeof(Humidity),
            typeof(FewPhenomenaRelatedToHygrometry), null,
        };

        static partial void AddChapter10()
        {
            Add("PhysHscPart1Ch10", () =>
            {
                var frame = Frame(110, 15);
                var sections = chapter10Simulations.Select((t, i) => new GameObject(i < 15 ? "ContentSection" + i : "ContentSectionNotes")).ToList();
                var sims = sections.Select((s, i) => chapter10Simulations[i] == null ? null : s.AddComponent(chapter10Simulations[i])).ToList();

                // The prefabs, kept out of the scene under an inactive holder: a molecule, a vapour particle, and the
                // postulates' gas.
                var prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                GameObject Prefab(string name)
                {
                    var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
                    go.transform.SetParent(prefabs.transform, false);
                    return go;
                }
                var molecule = Prefab("Molecule");
                var gas = new GameObject("GasProperties");
                gas.transform.SetParent(prefabs.transform, false);
                Wiring.Set(gas.AddComponent<GasProperties>(), "moleculePrefab", molecule);
                foreach (int i in new[] { 0, 1, 6, 7, 9 }) Wiring.Set(sims[i], "moleculePrefab", molecule);
                ((BasicPostulatesOfMolecules)sims[5]).gasPropertiesPrefab = gas;
                Wiring.Set(sims[13], "vapourPrefab", Prefab("Vapour"));
                HiddenViews(sections[11], "degreeOfFreedom", "equipartition", "steamnGas");

                var screen = new GameObject("PhysHscPart1Ch10UIDocManager");
                screen.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("Physics/Part1/Ch10/PhysHscPart1Ch10");
                ChapterScreen<PhysHscPart1Ch10UIDocManager>(screen, frame, chapter10Sections, sections).ChapterName = "PhysHscPart1Ch10";
                Placeholders(sections);
            });
        }
    }
}
