/*
 * Opens physics part 1, chapter 10 at its first section, picks sections by clicking their nav
 * buttons, and checks each gas simulation against the physics it shows: PV = nRT, standard
 * conditions, mean and root mean square speeds, kinetic pressure, mean free path, density and
 * humidity. Private fields are read by name through Get and cast to the type each check expects.
 * Defines and PausesAndResumes hold the checks many sections share: one definition label toggled
 * by every click, and a pause button that freezes and releases the molecules.
 */
using System;
using System.Linq;
using Script.Helper;
using StandIn;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static Game.Tests.ChapterScreen;
using static Game.Tests.Play;
using Button = UnityEngine.UIElements.Button;

namespace Game.Tests
{
    /// <summary>Physics part 1, chapter 10 (gases) on the UI Toolkit chapter screen: opened from the start as the user opens it,
    /// its sections picked in the nav bar, their definitions, fields, toggles and pause and reset buttons driving the
    /// simulations.</summary>
    public class Chapter10JobsTests
    {
        const string Scene = "PhysHscPart1Ch10";
        static PhysHscPart1Ch10UIDocManager Chapter => Find<PhysHscPart1Ch10UIDocManager>();
        /// <summary>
        /// The direct float cast unboxes, so it only suits fields that hold a float.
        /// </summary>
        static float F(object c, string field) => (float)Get(c, field);
        static MoleculeBox Box(Component c) => (MoleculeBox)Get(c, "gas");
        /// <summary>
        /// The tests pass 0.005 and compare the result with √(3RT/M) in m/s, so the box's speeds
        /// are taken as 0.005 of the physical ones.
        /// </summary>
        static float Rms(Component c, float scale = 1f) => Mathf.Sqrt(Box(c).MeanSquareSpeed) / scale;
        /// <summary>
        /// Local positions of each child transform whose name starts with Molecule, in hierarchy
        /// order, so two snapshots compare element by element.
        /// </summary>
        static Vector3[] Molecules(Component c) =>
            c.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Molecule")).Select(t => t.localPosition).ToArray();
        static Vector3[] Starts(Component c) => (Vector3[])Get(Box(c), "startPositions");

        static void OpenAt(string section)
        {
            // OpenChapter(Scene) starts at the chapter's first section; the click then switches to
            // the named one as a user would.
            OpenChapter(Scene);
            User.Click(section);
        }

        /// <summary>Clicks each button in turn and checks the shared label shows its text, shown and hidden by turns.</summary>
        static void Defines(params (string button, string text)[] definitions)
        {
            // shown starts true and flips on every click whatever the button, since all the
            // buttons share one label: five buttons expect visible, hidden, visible, hidden,
            // visible.
            bool shown = true;
            foreach (var (button, text) in definitions)
            {
                User.Click(button);
                Assert.Equal(text, Definition.text);
                Assert.Equal(shown, Definition.style.visibility == Visibility.Visible);
                shown = !shown;
            }
        }

        /// <summary>Pauses with the button (the caption turns to Resume and the state stays put), then resumes (it moves on).</summary>
        static void PausesAndResumes(string button, Func<Vector3[]> state)
        {
            User.Click(button);
            // The caption reads Resume while paused and Pause again after, and the simulation is
            // left running when this returns.
            Assert.Equal("Resume", El<Button>(button).text);
            var paused = state();
            Player.Run(1f);
            Assert.Equal(paused, state());
            User.Click(button);
            Assert.Equal("Pause", El<Button>(button).text);
            Player.Run(0.5f);
            // Half a second of running must move at least one molecule, proving the resume took
            // effect.
            Assert.NotEqual(paused, state());
        }

        [Fact] // J-B1-19
        public void OpeningTheChapterShowsTheGasLawsAndLightsTheirButton()
        {
            OpenChapter(Scene);
            Assert.Equal(Scene, Active);
            Assert.Equal(Scene, El<Label>("chapterName").text);
            // The nav bar holds one button per entry of sectionNames, in the same order and with
            // the same texts.
            Assert.Equal(Chapter.sectionNames, Nav.Select(b => b.text));
            Assert.Equal((StyleColor)Color.green, Nav[0].style.backgroundColor);
            Assert.Equal("PhysPart1Ch10GasLaws", View);
            Assert.Equal(new[] { 0 }, ActiveSections);
            Assert.True(Camera.main.orthographic);
            Assert.Contains("UpdatePageInfo sectionIndex: 0", Player.Log);
        }

        [Fact] // J-B1-20
        public void EachNavButtonLoadsItsSectionAndTheNotesLoadNoSectionOfTheChapter()
        {
            OpenChapter(Scene);
            // The first fifteen buttons load PhysPart1Ch10 plus their name and the sixteenth loads
            // PhysNotes; each click leaves one view in ContentsArea, one active section and only
            // its own button green.
            for (int i = 0; i < 16; i++)
            {
                string name = Chapter.sectionNames[i];
                User.Click(name);
                Assert.Equal(i < 15 ? "PhysPart1Ch10" + name : "PhysNotes", View);
                Assert.Single(Root.Q("ContentsArea").Children());
                Assert.Equal(new[] { i }, ActiveSections);
                Assert.All(Nav, b => Assert.Equal((StyleColor)(b == Nav[i] ? Color.green : Color.gray), b.style.backgroundColor));
                Assert.Contains("UpdatePageInfo sectionIndex: " + i, Player.Log);
            }
        }

        [Fact] // J-B1-21
        public void TheGasLawsPistonKeepsPVAtNRTAndPausesAndResets()
        {
            OpenChapter(Scene);
            var g = Sim<GasLawsController>(0);
            Defines(("boylesLawButton", "boylesLaw"), ("charlesLawButton", "charlesLaw"), ("pressureLawButton", "lawOfPressure"), ("idealGasEquationButton", "idealGasEquation"), ("avogadrosLawButton", "avogadrosLaw"));
            Player.Run(2f);
            float v = F(g, "volume"), piston = ((Transform)Get(g, "piston")).localPosition.x;
            // Two seconds from 0.025 m³ the piston has compressed the gas to between 0.0125 and
            // 0.0249 m³.
            Assert.InRange(v, 0.0125f, 0.0249f);
            // P × V must stay R × 300 ≈ 2494 to one decimal whatever the volume.
            Assert.Equal(Gas.R * 300f, F(g, "pressure") * v, 1); // one mole at 300 K
            // The piston's x is 4 units for the full 0.025 m³ and scales with volume: 0.02 m³ puts
            // it at 3.2.
            Assert.Equal(4f * v / 0.025f, piston, 4);
            Assert.All(Molecules(g), m => Assert.InRange(m.x, 0f, piston));
            PausesAndResumes("pauseButton", () => Molecules(g));
            // Pausing again before the reset shows the reset keeps the paused state: the caption
            // still reads Resume, the volume is back at 0.025 and after 0.5 s the molecules still
            // sit at their starts.
            User.Click("pauseButton");
            User.Click("resetButton");
            Player.Run(0.5f);
            Assert.Equal((0.025f, "Resume"), (F(g, "volume"), El<Button>("pauseButton").text));
            Assert.Equal(Starts(g), Molecules(g));
        }

        [Fact] // J-B1-22
        public void StpSetsStandardTemperatureAndPressureAndTheMolarVolume()
        {
            OpenAt("Stp");
            var s = Sim<StpController>(1);
            Defines(("definitionButton", "stpDefinition"));
            // Before the STP button the section shows 373.15 K and 202650 Pa, twice 101325.
            Assert.Equal((373.15f, 202650f), (F(s, "temperature"), F(s, "pressure")));
            User.Click("stpButton");
            Assert.Equal((273.15f, 101325f), (F(s, "temperature"), F(s, "pressure")));
            // At 273.15 K and 101325 Pa one mole fills 0.0224 m³ to four decimals.
            Assert.Equal(0.0224f, F(s, "volume"), 4);
            // 3 × R × 273.15 / 0.029 ≈ 234,900, whose root is about 485.
            Assert.Equal(Mathf.Sqrt(3f * Gas.R * 273.15f / 0.029f), Rms(s, 0.005f), 1); // 485 m/s
            PausesAndResumes("pauseButton", () => Molecules(s));
            // No Run is needed: temperature, pressure and molecule positions are back at once.
            User.Click("resetButton");
            Assert.Equal((373.15f, 202650f), (F(s, "temperature"), F(s, "pressure")));
            Assert.Equal(Starts(s), Molecules(s));
        }

        [Fact] // J-B1-23
        public void TheIdealGasTogglesShowTheirCurveFamiliesAndIsothermsKeepPVAtNRT()
        {
            OpenAt("IdealGasEquation");
            var e = Sim<IdealGasEquationController>(2);
            Defines(("idealGasButton", "idealGasDefinition"));
            var families = new[] { "isobars", "isotherms", "isochors" }.Select(f => (GameObject)Get(e, f)).ToArray();
            Assert.All(families, f => Assert.False(f.activeSelf));
            User.Toggle("isothermsToggle");
            Assert.Equal(new[] { false, true, false }, families.Select(f => f.activeSelf));
            var isotherm = families[1].GetComponentsInChildren<LineRenderer>()[1]; // 300 K on 8 × 5 units for 0.05 m³ × 200 kPa
            // Scales each point back to m³ and Pa (8 units per 0.05 m³, 5 units per 200 kPa);
            // every point of the 300 K isotherm must give P × V ≈ 2494 to one decimal.
            for (int i = 0; i < isotherm.positionCount; i++)
                Assert.Equal(Gas.R * 300f, isotherm.GetPosition(i).x / 8f * 0.05f * isotherm.GetPosition(i).y / 5f * 200000f, 1);
            User.Toggle("isobarsToggle");
            // Toggling isotherms a second time hides it while isobars and isochors show, so each
            // toggle drives only its own family.
            User.Toggle("isothermsToggle");
            User.Toggle("isochorsToggle");
            Assert.Equal(new[] { true, false, true }, families.Select(f => f.activeSelf));
        }

        [Fact] // J-B1-24
        public void TheGasConstantIsPVOverNTToFourDecimalsAfterEachField()
        {
            OpenAt("GasConstant");
            var result = El<Label>("resultLabel");
            // R = PV/(nT), shown to four decimals after an equals sign.
            Assert.Equal(" = 8.3145", result.text);
            (string field, string value, string r)[] edits = { ("nFloatField", "2", "4.1572"), ("tFloatField", "546.3", "2.0786"), ("vFloatField", "0.044828", "4.1572"), ("pFloatField", "202650", "8.3145") };
            // Each edit changes one factor by two: n = 2 halves R to 4.1572, T = 546.3 halves it
            // again to 2.0786, then V = 0.044828 and P = 202650 each double it back up to 8.3145.
            foreach (var (field, value, r) in edits)
            {
                User.Type(field, value);
                Assert.Equal(" = " + r, result.text);
            }
        }

        [Fact] // J-B1-25
        public void TheDensityGraphFallsAsOneOverTAndRisesWithP()
        {
            OpenAt("DensityGraph");
            // The density graph is the fifth section and its view holds no button.
            Assert.Equal(new[] { 4 }, ActiveSections);
            Assert.Null(Root.Q("ContentsArea").Q<Button>());
            var d = Sim<VariationOfDensityWithTemperatureAndPressure>(4);
            var (byT, byP) = ((LineRenderer)Get(d, "densityWithTemperature"), (LineRenderer)Get(d, "densityWithPressure"));
            // Multiplying each density by its temperature must give pM/R = 101325 × 0.029 / R ≈
            // 353.4 to two decimals at all 30 points.
            for (int i = 0; i < 30; i++) // ρ = pM/(RT), drawn at 2 units a kg/m³: 200..400 K and 0..200 kPa across 8 units
                Assert.Equal(101325f * 0.029f / Gas.R, byT.GetPosition(i).y / 2f * (200f + byT.GetPosition(i).x / 8f * 200f), 2);
            // At 200 kPa and 273.15 K, ρ = 200000 × 0.029 / (R × 273.15) ≈ 2.554 kg/m³, drawn at 2
            // units each: about 5.108.
            Assert.Equal(2f * 200000f * 0.029f / (Gas.R * 273.15f), byP.GetPosition(29).y, 4);
            // The midpoint's slope times 4 equals the last point's height over 2, which holds for
            // a line through the origin ending at x = 8.
            Assert.Equal(byP.GetPosition(29).y / 2f, byP.GetPosition(14).y / byP.GetPosition(14).x * 4f, 4);
        }

        [Fact] // J-B1-26
        public void ThePostulatesShowTheirTextsAndPauseStopsTheGasWithTheTimeScale()
        {
            OpenAt("BasicPostulatesOfMolecules");
            Defines(Enumerable.Range(1, 7).Select(i => ("postulate" + i + "Button", "postulate" + i)).ToArray());
            var gas = Find<GasProperties>();
            Assert.Equal(40, Molecules(gas).Length);
            User.Click("pauseButton");
            // This section's pause sets Time.timeScale to 0; the second click restores it before
            // the shared check.
            Assert.Equal(0f, Time.timeScale);
            User.Click("pauseButton");
            PausesAndResumes("pauseButton", () => Molecules(gas));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact] // J-D-13
        public void ThePostulatesGasIsMadeOnOpeningAndGoesWithTheSectionUnpaused()
        {
            OpenChapter(Scene);
            Assert.Null(Find<GasProperties>());
            User.Click("BasicPostulatesOfMolecules");
            var gas = Find<GasProperties>();
            Assert.NotNull(gas);
            User.Click("pauseButton");
            // Leaving the section while paused destroys the gas and puts the time scale back to 1,
            // so the pause does not carry into other sections.
            User.Click("MeanFreePath");
            Player.Step();
            Assert.Equal(1f, Time.timeScale);
            // gas == null uses Unity's overloaded equality, which is true for a destroyed object.
            Assert.True(gas == null && Find<GasProperties>() == null);
        }

        [Fact] // J-B1-27
        public void TheMoleculesHitsOnTheWallsGiveTheKineticTheorysPressure()
        {
            OpenAt("KineticTheoryOfGases");
            var k = Sim<KineticTheoryOfGases>(6);
            Defines(("definitionButton", "theory"));
            Player.Run(30f);
            float kinetic = F(k, "kineticPressure");
            // With c_rms 2 and side 4: 40 × 4 / (3 × 64) ≈ 0.833.
            Assert.Equal(40f * 4f / (3f * 64f), kinetic, 4); // Nmc̄²/(3V): 40 molecules of unit mass at c_rms 2 in a cube of 4
            // The pressure counted from 30 s of wall hits must lie within 5% of the formula; this
            // section's pause button is named resumeButton.
            Assert.InRange(F(k, "measuredPressure") / kinetic, 0.95f, 1.05f);
            PausesAndResumes("resumeButton", () => Molecules(k));
        }

        [Fact] // J-B1-28
        public void TheMeanVelocitiesComeFromTheMoleculesSpeeds()
        {
            OpenAt("MeanVelocity");
            var m = Sim<MeanVelocity>(7);
            Defines(("meanVelocityButton", "meanVelocityDifinition"), ("meanSquareVelocityButton", "meanSquareVelocityDefinition"),
                ("rootMeanSquareVelocityButton", "rootMeanSquareVelocityDefinition"), ("mostProbableVelocityButton", "mostProbableVelocity"));
            float rt = Gas.R * 300f / 0.028f; // nitrogen at 300 K
            // R × 300 / 0.028 ≈ 89,080, giving about 517 m/s for √(3RT/M) and 422 m/s for the most
            // probable √(2RT/M).
            Assert.Equal(Mathf.Sqrt(3f * rt), F(m, "rootMeanSquareSpeed"), 1);
            // The mean square speed, about 267,000, only has to match within 1.
            Assert.Equal(3f * rt, F(m, "meanSquareSpeed"), 1f);
            Assert.Equal(Mathf.Sqrt(2f * rt), F(m, "mostProbableSpeed"), 1);
            // The mean speed is the average of the box's velocity magnitudes, scaled by 0.005 like
            // Rms.
            Assert.Equal(Box(m).Velocities.Average(v => v.magnitude) / 0.005f, F(m, "meanSpeed"), 1);
            Assert.InRange(F(m, "meanSpeed") / F(m, "rootMeanSquareSpeed"), 0.9f, 0.94f); // √(8/3π) = 0.921 for Maxwell's spread
            PausesAndResumes("pauseButton", () => Molecules(m));
        }

        [Fact] // J-B1-29
        public void ThePerfectGasPauseStopsItsOwnMoleculeAndItsWallTakesTwoMcAHit()
        {
            OpenAt("MeanVelocity");
            // This section is reached from MeanVelocity, so both simulations exist when its pause
            // is checked.
            User.Click("ExpressionForPerfectGas");
            var e = Sim<ExpressionForPerfectGasController>(8);
            // Its definition buttons reuse MeanVelocity's button names but show the area and
            // temperature texts.
            Defines(("meanVelocityButton", "areaDefinition"), ("meanSquareVelocityButton", "tempDefinition"));
            PausesAndResumes("pauseButton", () => new[] { ((Transform)Get(e, "molecule")).localPosition });
            // Pausing this section's molecule leaves MeanVelocity unpaused.
            Assert.False((bool)Get(Sim<MeanVelocity>(7), "paused"));
            Player.Run(40f);
            // With m = 1 and c = 2 each hit gives 2mc = 4 units, so the momentum is exactly 4 ×
            // hits.
            Assert.Equal(2f * 1f * 2f * (int)Get(e, "hits"), F(e, "momentum")); // 2mc a hit
            // Over 40 s the momentum per second must be within 5% of mc²/l = 1, so l is 4.
            Assert.InRange(F(e, "momentum") / F(e, "time"), 0.95f, 1.05f); // the force mc²/l = 1
        }

        [Fact] // J-B1-30
        public void HeatingTheIdealGasSpeedsItsMoleculesAndRaisesItsPressureWithT()
        {
            OpenAt("KineticTheoryOfGasIdealGas");
            var k = Sim<KineticTheoryOfGasIdealGasController>(9);
            Defines(("boylesLawButton", "boylesLaw"), ("charlesLawButton", "charlesLaw"), ("pressureLawButton", "lawOfPressure"), ("idealGasEquationButton", "idealGasEquation"), ("avogadrosLawButton", "avogadrosLaw"));
            float t = F(k, "temperature");
            Player.Run(2f);
            // The temperature rises 20 K in 2 s, 10 K a second, to two decimals.
            Assert.Equal(t + 20f, F(k, "temperature"), 2);
            Assert.Equal(Mathf.Sqrt(3f * Gas.R * (t + 20f) / 0.029f), Rms(k, 0.005f), 1);
            // P / T must be R / 0.0224 ≈ 371.2: one mole held at 0.0224 m³.
            Assert.Equal(Gas.R / 0.0224f, F(k, "pressure") / F(k, "temperature"), 2);
            PausesAndResumes("pauseButton", () => Molecules(k));
            User.Click("resetButton");
            Assert.Equal(273.15f, F(k, "temperature"));
            Assert.Equal(Starts(k), Molecules(k));
        }

        [Fact] // J-B1-31
        public void TheTracedMoleculesFreePathsAverageTheMeanFreePath()
        {
            OpenAt("MeanFreePath");
            var f = Sim<MeanFreePath>(10);
            Defines(("definitionButton", "definition"));
            float lambda = F(f, "meanFreePath"); // kT/(√2πd²p), nitrogen at STP
            // For nitrogen at STP λ ≈ 6.12 × 10⁻⁸ m.
            Assert.InRange(lambda, 6.11e-8f, 6.13e-8f);
            Player.Run(120f);
            // Two minutes of tracing must average within 10% of λ.
            Assert.InRange(F(f, "measuredPath") / lambda, 0.9f, 1.1f);
            // 240 / 0.61 ≈ 393 collisions, near the middle of 300..500.
            Assert.InRange((int)Get(f, "collisions"), 300, 500); // 240 units flown at 0.61 a path
        }

        [Fact] // J-B1-32, J-D-14
        public void TheDegreesOfFreedomButtonsShowOnlyTheirDemoObjects()
        {
            OpenAt("DegreesOfFreedom");
            var d = Sim<DegreesOfFreedom>(11);
            // Rereads the three demo objects' activeSelf on each call.
            bool[] Shown() => new[] { d.DegreeOfFreedom, d.Equipartition, d.SteamnGas }.Select(g => g.activeSelf).ToArray();
            Assert.Equal(new[] { false, false, false }, Shown());
            (string button, string text, bool[] shown)[] steps =
            {
                ("degreesOfFreedomButton", "degreesOfFreedomDefinition", new[] { true, false, false }),
                ("equalDivisionOfPowerButton", "equalDivisionOfPowerDifinition", new[] { true, true, false }),
                ("steamAndGasButton", "steamAndGasDefinition", new[] { false, false, true }),
                ("vapourPressureButton", "saturatedAndUnsaturatedVapourPressureDefinition", new[] { false, false, false }),
            };
            // Each button sets its own set: equalDivisionOfPowerButton shows the first two, and
            // vapourPressureButton hides all three; visibility of the label is not checked here.
            foreach (var (button, text, shown) in steps)
            {
                User.Click(button);
                Assert.Equal(text, Definition.text);
                Assert.Equal(shown, Shown());
            }
        }

        [Fact] // J-B1-33
        public void TheVapourPressureIsEightThirdsOfPLessTheDryAirsShareAfterEachField()
        {
            OpenAt("VapourAndAirPressureRelation");
            var result = El<Label>("resultLabel");
            Assert.Equal(" = 7.97", result.text); // 8/3·(760 − (1.2/1.293)·(293/273)·760)
            (string field, string value, string f)[] edits =
            {
                ("pFloatField", "765", "21.31"), ("daFloatField", "1.21", "4.49"), ("tFloatField", "285", "60.06"),
                ("doFloatField", "1.29", "55.46"), ("toFloatField", "273.15", "56.55"), ("poFloatField", "761", "53.94"),
            };
            // Each edit changes one of six inputs and the label is recomputed to two decimals.
            foreach (var (field, value, f) in edits)
            {
                User.Type(field, value);
                Assert.Equal(" = " + f, result.text);
            }
        }

        [Fact] // J-B1-34
        public void TheHumiditySliderSetsTheVapourParticlesAndTheRelativeHumidity()
        {
            OpenAt("Humidity");
            var h = Sim<Humidity>(13);
            Defines(("humidityButton", "humidityDefinition"), ("absoluteHumidityButton", "absoluteHumidityDefinition"),
                ("relativeHumidityButton", "relativeHumidityDefinition"), ("dewpointButton", "dewpointDefinition"));
            int Particles() => h.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Vapour"));
            foreach (var (value, count) in new[] { (20f, 20), (5f, 5), (50f, 50) })
            {
                User.Slide("tSlider", value);
                // The slider value is both the vapour particle count and half the relative
                // humidity, so 50 particles is 100%.
                Assert.Equal((count, 2f * count), (Particles(), F(h, "relativeHumidity"))); // saturated at 50
            }
        }

        [Fact] // J-B1-35
        public void TheHygrometryButtonsShowTheirPhenomena()
        {
            OpenAt("Hygrometry");
            // The six phenomena buttons reuse the postulate button names.
            Defines(Enumerable.Range(1, 6).Select(i => ("postulate" + i + "Button", "phenomena" + i)).ToArray());
        }

        [Fact] // J-B1-22
        public void APausedSimulationRunsAgainWhenItsSectionIsReopened()
        {
            OpenAt("Stp");
            var s = Sim<StpController>(1);
            // Pausing, leaving and returning must show Pause again and let the molecules move.
            User.Click("pauseButton");
            User.Click("GasLaws");
            User.Click("Stp");
            Assert.Equal("Pause", El<Button>("pauseButton").text);
            var before = Molecules(s);
            Player.Run(0.5f);
            Assert.NotEqual(before, Molecules(s));
        }
    }
}
