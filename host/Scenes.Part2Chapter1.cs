using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Host
{
    /// <summary>Physics part 2, chapter 1 (thermodynamics): the UI Toolkit chapter screen and its sections' simulations, in
    /// the chapter frame.</summary>
    public static partial class Scenes
    {
        /// <summary>The nav bar's sections in the order the chapter's code expects, named as the code names their layouts,
        /// then the notes.</summary>
        static readonly string[] part2Chapter1Sections =
        {
            "Principle", "FirstLawOfThermodynamics", "System", "InternalEnergy", "RelationAmongHeatInternalEnergyAndWork",
            "RelativeTemperature", "ThermodynamicVariables", "AdiabaticVsIsothermalCurve", "SecondLawOfThermodynamics",
            "ReversibleAndIrreversibleProcess", "CarnotCycle", "HeatEngineEfficiency", "Refrigerator", "Entropy", "নোট",
        };

        /// <summary>Each content section's components, by its index (6, the thermodynamic variables, only shows its layout;
        /// the last is the notes panel).</summary>
        static readonly Type[][] part2Chapter1Simulations =
        {
            new[] { typeof(PrincipleOfMeasurementOfTemperature) }, new[] { typeof(FirstLawOfThermodynamics) },
            new[] { typeof(SystemController) }, new[] { typeof(InternalEnergyController) },
            new[] { typeof(RelationAmongHeatInternalEnergyAndWork) },
            new[] { typeof(RelativeTemperature), typeof(RelationAmongHeatInternalEnergyAndWork) }, new Type[0],
            new[] { typeof(AdiabaticVsIsothermalCurve) }, new[] { typeof(SecondLawOfThermodynamics) },
            new[] { typeof(ReversibleAndIrreversibleProcessController) }, new[] { typeof(CarnotCycleController) },
            new[] { typeof(HeatEngineEfficiency) }, new[] { typeof(RefrigeratorController) }, new[] { typeof(EntropyController) },
            new Type[0],
        };

        /// <summary>The sixteen topics of the principle of measuring temperature, whose views the section switches.</summary>
        static readonly string[] temperatureTopics =
        {
            "internationalScale", "absoluteScale", "kelvin", "waterTripplePoint", "tripplePoint", "clinicalThermometer",
            "resistanceThermometer", "mercuryThermometer", "upperFixedPoint", "lowerFixedPoint", "temperatureScale",
            "thermoplasticMaterial", "thermalEquilibrium", "thermometer", "zeroLaw", "heatMeter",
        };

        static partial void AddPart2Chapter1()
        {
            Add("PhysHscPart2Ch1", () =>
            {
                var frame = Frame(201, 14);
                var sections = part2Chapter1Simulations.Select((types, i) =>
                    new GameObject(i < 14 ? "ContentSection" + i : "ContentSectionNotes", types)).ToList();
                HiddenViews(sections[0], temperatureTopics.Select(t => t + "View").ToArray());
                HiddenViews(sections[9], "reversibleProcessView", "SlidingFrictionController");
                var billiards = new GameObject("billiardController").AddComponent<BilliardController>();
                billiards.transform.SetParent(sections[8].transform, false);
                Wiring.Set(billiards, "balls", Enumerable.Range(1, 15).Select(i =>
                {
                    var ball = new GameObject("Ball" + i).transform;
                    ball.SetParent(billiards.transform, false);
                    return ball;
                }).ToArray());

                var screen = new GameObject("PhysHscPart2Ch1UIDocManager");
                screen.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("Physics/Part2/Ch1/PhysHscPart2Ch1");
                ChapterScreen<PhysHscPart2Ch1UIDocManager>(screen, frame, part2Chapter1Sections, sections).ChapterName = "PhysHscPart2Ch1";
                Placeholders(sections);
            });
        }
    }
}
