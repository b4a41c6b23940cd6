/*
 * Drives the thermodynamics chapter the way a user would: each test logs a new user in, opens the
 * chapter from the physics list and picks a section, then clicks that section's buttons and
 * advances simulated time with Player.Run. After that it reads private fields of the section's
 * simulation component by reflection and compares them with textbook values. The helpers at the
 * top turn those reflective reads into typed values, and Defines checks the one definition label
 * that a section's buttons share. Expected numbers use one mole of gas and the temperatures the
 * simulations start from. OpenChapter starts every test from a fresh world, so test order does not
 * matter.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static Game.Tests.ChapterScreen;
using static Game.Tests.Play;
using Button = UnityEngine.UIElements.Button;

namespace Game.Tests
{
    /// <summary>Physics part 2, chapter 1 (thermodynamics) on the UI Toolkit chapter screen: opened from the start as the
    /// user opens it, its sections picked in the nav bar, their definitions and buttons driving the simulations.</summary>
    public class Part2Chapter1JobsTests
    {
        /// <summary>
        /// Gas constant in J/(mol·K), used with n = 1. For example, the isothermal step at 300 K
        /// out to 1.5 times the volume gives 8.314 × 300 × ln 1.5 ≈ 1011 J.
        /// </summary>
        const float R = 8.314f;
        /// <summary>
        /// Looked up again on each use, so it always gives the manager of the scene loaded now.
        /// </summary>
        static PhysHscPart2Ch1UIDocManager Chapter => Find<PhysHscPart2Ch1UIDocManager>();
        /// <summary>
        /// The pause and start buttons show their state only in this caption, so the tests read it
        /// to know whether a simulation is held.
        /// </summary>
        static string Caption(string button) => El<Button>(button).text;
        /// <summary>
        /// Reads a private Transform field and returns its local position, so piston heights are
        /// compared in the simulation's own frame.
        /// </summary>
        static Vector3 Part(Component c, string field) => ((Transform)Get(c, field)).localPosition;
        /// <summary>
        /// Unboxes a private field; this throws InvalidCastException if the field is not a float.
        /// </summary>
        static float Float(object c, string field) => (float)Get(c, field);
        /// <summary>
        /// Copies every point of a private LineRenderer into an array. A renderer with
        /// positionCount 0 gives an empty array, which is what the reset checks expect.
        /// </summary>
        static Vector3[] Points(Component c, string line) =>
            Enumerable.Range(0, ((LineRenderer)Get(c, line)).positionCount).Select(((LineRenderer)Get(c, line)).GetPosition).ToArray();

        /// <summary>
        /// Each section test starts here: a new user, the chapter opened, then the nav button
        /// clicked by the section's name.
        /// </summary>
        static void OpenAt(string section)
        {
            OpenChapter("PhysHscPart2Ch1");
            User.Click(section);
        }

        /// <summary>Clicks the button and checks the shared label now shows its text, shown or hidden as the toggle left it.</summary>
        static void Defines(string button, string text, bool shown)
        {
            User.Click(button);
            // The same label serves every button of a section, so the text must be the one for the
            // button just clicked.
            Assert.Equal(text, Definition.text);
            Assert.Equal(shown, Shown(Definition));
        }

        [Fact] // J-B1-36
        public void OpeningTheChapterBuildsTheNavBarAndShowsThePrinciple()
        {
            OpenChapter("PhysHscPart2Ch1");
            Assert.Equal("PhysHscPart2Ch1", Active);
            Assert.Equal("PhysHscPart2Ch1", El<Label>("chapterName").text);
            // The nav bar has one button per entry of sectionNames, in the same order.
            Assert.Equal(Chapter.sectionNames, Nav.Select(b => b.text));
            // On opening, the first section's button is the one lit green.
            Assert.Equal((StyleColor)Color.green, Nav[0].style.backgroundColor);
            Assert.Equal("PhysPart2Ch1Principle", View);
            // Only section 0 is active, and its view uses an orthographic camera.
            Assert.Equal(new[] { 0 }, ActiveSections);
            Assert.True(Camera.main.orthographic);
            // Buttons at indexes 1, 4, 6, 7 and 9 must have font size 24 and every other button
            // must not; the check runs both ways.
            int[] small = { 1, 4, 6, 7, 9 };
            Assert.All(Nav.Select((b, i) => (b, i)), x => Assert.Equal(small.Contains(x.i), x.b.style.fontSize == 24f));
        }

        [Fact] // J-B1-36
        public void WithFewerThanTenSectionsTheStartStopsAtTheFontSizes()
        {
            // setUp runs before anything wakes, so the manager starts with nine names. The
            // ArgumentOutOfRangeException in the log, together with the principle view and the
            // size at index 7 already in place, shows the start got as far as the font sizes.
            Start("PhysHscPart2Ch1", () => Chapter.sectionNames = Chapter.sectionNames.Take(9).ToList());
            Assert.Equal("PhysPart2Ch1Principle", View);
            Assert.True(Nav[7].style.fontSize == 24f);
            Assert.Contains(Player.Log, l => l.StartsWith("ArgumentOutOfRangeException"));
        }

        [Fact] // J-B1-37, J-B1-44
        public void EachNavButtonLoadsItsSectionsViewAndLightsItself()
        {
            OpenChapter("PhysHscPart2Ch1");
            // Expected projection for each section index from 0 to 13, in nav order.
            bool[] orthographic = { true, true, false, false, true, true, true, true, false, false, true, false, true, false };
            // The first 14 names are the chapter's own sections; index 14 is the notes button,
            // checked after the loop.
            for (int i = 0; i < 14; i++)
            {
                string name = Chapter.sectionNames[i];
                User.Click(name);
                Assert.Equal("PhysPart2Ch1" + name, View);
                // Exactly one child is in the content area, so the previous section's view was
                // replaced rather than stacked.
                Assert.Single(Root.Q("ContentsArea").Children());
                Assert.Equal(new[] { i }, ActiveSections);
                Assert.Equal(orthographic[i], Camera.main.orthographic);
                // Only the clicked button is green and all the others are gray.
                Assert.All(Nav, b => Assert.Equal((StyleColor)(b == Nav[i] ? Color.green : Color.gray), b.style.backgroundColor));
                Assert.Contains("UpdatePageInfo sectionIndex: " + i, Player.Log);
                // This section's content has no buttons at all.
                if (name == "ThermodynamicVariables") Assert.Null(Root.Q("ContentsArea").Q<Button>());
            }
            User.Click("নোট"); // no section of the chapter's own: only the notes load
            Assert.Equal("PhysNotes", View);
            Assert.Equal(new[] { 14 }, ActiveSections);
            Assert.Contains("UpdatePageInfo sectionIndex: 14", Player.Log);
        }

        [Fact] // J-B1-38
        public void EachTemperatureTopicShowsItsDefinitionAndItsViewAlone()
        {
            OpenChapter("PhysHscPart2Ch1");
            // The temperature topics are the children of section 0's content object, in hierarchy
            // order. A view named mercuryThermometerView gives the mercuryThermometerButton button
            // and the mercuryThermometerDefinition text.
            var views = Chapter.contentSections[0].transform.Cast<Transform>().Select(t => t.gameObject).ToList();
            // These topics use an orthographic camera; any other topic uses a perspective one.
            string[] orthographic = { "mercuryThermometer", "temperatureScale", "thermalEquilibrium", "zeroLaw" };
            var topics = views.Select(v => v.name.Replace("View", "")).ToList();
            for (int i = 0; i < topics.Count; i++)
            {
                // The label toggles on each click, so it is shown for even indexes and hidden for
                // odd ones.
                Defines(topics[i] + "Button", topics[i] + "Definition", i % 2 == 0);
                Assert.Equal(orthographic.Contains(topics[i]), Camera.main.orthographic);
                // Only the clicked topic's view stays active; every other view is switched off.
                Assert.Equal(new[] { views[i] }, views.Where(v => v.activeSelf));
            }
        }

        [Fact] // J-B1-39
        public void TheFirstLawHoldsThroughEachProcessOfTheCycle()
        {
            OpenAt("FirstLawOfThermodynamics");
            var f = Sim<FirstLawOfThermodynamics>(1);
            // The expected visibility alternates true, false, true, false because the shared label
            // toggles on each button click.
            Defines("isothermalButton", "isothermalProcessDefinition", true);
            Defines("adiabaticButton", "adiabaticProcessDefinition", false);
            Defines("isochoricButton", "isochoricProcessDefinition", true);
            Defines("isobaricButton", "isobaricProcessDefinition", false);
            // Reset starts the cycle with the piston at height 1, as the last assertion confirms.
            User.Click("resetButton");
            Player.Run(1.5f); // half the isothermal expansion: ΔU = 0, Q = W = nRT ln 1.5
            // The piston height stands for the volume, so a height of 1.5 means the gas has
            // expanded to 1.5 times its volume.
            Assert.Equal(1.5f, Part(f, "piston").y, 0.01f);
            Assert.Equal(0f, Float(f, "internalEnergyChange"), 0.01f);
            // The 5 J tolerance is about 0.5% of the roughly 1011 J expected.
            Assert.Equal(R * 300f * Mathf.Log(1.5f), Float(f, "heat"), 5f);
            User.Click("pauseButton");
            Assert.Equal("Resume", Caption("pauseButton"));
            // While paused, the piston must not move at all, so it is compared exactly.
            float y = Part(f, "piston").y;
            Player.Run(1f);
            Assert.Equal(y, Part(f, "piston").y);
            User.Click("pauseButton");
            Player.Run(3f); // into the adiabatic expansion: Q = 0, W = −ΔU
            Assert.Equal(0f, Float(f, "heat"));
            Assert.True(Float(f, "work") > 0f);
            // With Q = 0, the first law leaves W = −ΔU; positive work means the gas cooled.
            Assert.Equal(-Float(f, "internalEnergyChange"), Float(f, "work"), 0.5f);
            Player.Run(3f); // heating at constant volume: W = 0, Q = ΔU
            Assert.Equal(0f, Float(f, "work"));
            // With W = 0, all the heat goes into internal energy.
            Assert.Equal(Float(f, "internalEnergyChange"), Float(f, "heat"), 0.5f);
            Player.Run(3f); // compression at constant pressure: Q = ΔU + W, all given out
            Assert.True(Float(f, "heat") < 0f);
            Assert.Equal(Float(f, "internalEnergyChange") + Float(f, "work"), Float(f, "heat"), 0.5f);
            User.Click("pauseButton");
            // Reset does not clear the pause, so the piston stays at 1 and the caption still reads
            // Resume.
            User.Click("resetButton"); // back at the start, still held, its caption kept
            Player.Run(1f);
            Assert.Equal((1f, "Resume"), (Part(f, "piston").y, Caption("pauseButton")));
        }

        [Theory] // J-B1-40, J-B1-41, J-B1-49, J-B1-51
        [InlineData("System", "definitionButton openSystemButton closedSystemButton isolatedSytemButton")]
        [InlineData("InternalEnergy", "definitionButton")]
        [InlineData("HeatEngineEfficiency", "definitionButton")]
        [InlineData("Entropy", "definitionButton")]
        public void ADefinitionSectionShowsItsTextsInPerspective(string section, string buttonNames)
        {
            // InlineData takes only constants, so each case gives its button names as one
            // space-separated string.
            var buttons = buttonNames.Split(' ');
            OpenAt(section);
            Assert.False(Camera.main.orthographic);
            // The System section maps its four buttons to four definition fields, in order. Every
            // other section has one button and one field named definition.
            var fields = section == "System"
                ? new[] { "systemDefinition", "openSystemDefinition", "closedSystemDefinition", "isolatedSystemDefinition" }
                : new[] { "definition" };
            // Visibility alternates here as well, starting shown.
            for (int i = 0; i < buttons.Length; i++) Defines(buttons[i], fields[i], i % 2 == 0);
        }

        [Fact] // J-B1-42
        public void HeatAtConstantPressureSplitsIntoInternalEnergyAndWork()
        {
            OpenAt("RelationAmongHeatInternalEnergyAndWork");
            var h = Sim<RelationAmongHeatInternalEnergyAndWork>(4);
            User.Click("resetButton");
            // Over 2 s at 100 W, Q = 200 J. With γ = 1.4, ΔU ≈ 142.9 J and W ≈ 57.1 J.
            Player.Run(2f); // 100 W: ΔU = Q/γ, W = Q(γ−1)/γ
            Assert.Equal(200f, Float(h, "heat"), 1f);
            Assert.Equal(Float(h, "heat") / 1.4f, Float(h, "internalEnergyChange"), 0.5f);
            Assert.Equal(Float(h, "heat") * 0.4f / 1.4f, Float(h, "work"), 0.5f);
            // The piston height follows T/300 (V ∝ T at constant pressure), so it is 1 at 300 K
            // and would be 2 at 600 K.
            Assert.Equal(Float(h, "temperature") / 300f, Part(h, "piston").y, 4);
            User.Click("pauseButton");
            float heat = Float(h, "heat");
            Player.Run(1f);
            Assert.Equal((heat, "Resume"), (Float(h, "heat"), Caption("pauseButton")));
            User.Click("resetButton"); // the heating starts again, so the caption offers to pause it
            Assert.Equal("Pause", Caption("pauseButton"));
            Player.Run(1f);
            // One second after the reset gives 100 J, so the heat restarted from zero.
            Assert.Equal(100f, Float(h, "heat"), 1f);
            Player.Run(100f); // the burner stops at the top temperature
            // Even after 100 s the temperature is held at 600 K.
            Assert.Equal(600f, Float(h, "temperature"), 0.01f);
        }

        [Fact] // J-B1-43
        public void TheSpecificHeatsDifferByRWhileTheSecondComponentHeats()
        {
            OpenAt("RelativeTemperature");
            // This section uses the same component type, found at index 5.
            var h = Sim<RelationAmongHeatInternalEnergyAndWork>(5);
            Defines("definitionButton", "definition", true);
            Defines("constantPressureButton", "definition2", false);
            Defines("constantVolumeButton", "definition3", true);
            Defines("cpcvButton", "definitionCpCv", false);
            User.Click("resetButton");
            Player.Run(3f);
            // The rise is measured from the 300 K start.
            float rise = Float(h, "temperature") - 300f;
            // At constant pressure (Q − ΔU)/ΔT = W/ΔT = nR, which is R for one mole.
            Assert.Equal(R, (Float(h, "heat") - Float(h, "internalEnergyChange")) / rise, 0.01f); // nCp − nCv = nR, n = 1
            User.Click("pauseButton");
            float heat = Float(h, "heat");
            Player.Run(1f);
            Assert.Equal((heat, "Resume"), (Float(h, "heat"), Caption("pauseButton")));
            User.Click("resetButton");
            // Reset zeros the heat and restarts the heating, so the caption goes back to Pause.
            Assert.Equal((0f, "Pause"), (Float(h, "heat"), Caption("pauseButton")));
        }

        [Fact] // J-B1-45
        public void TheCurvesKeepPVAndPVToTheGammaAndResetClearsThem()
        {
            OpenAt("AdiabaticVsIsothermalCurve");
            var c = Sim<AdiabaticVsIsothermalCurve>(7);
            User.Click("isothermalButton");
            Player.Run(2.1f);
            User.Click("adiabaticButton");
            Player.Run(2.1f);
            // These first curves are kept so they can be compared with the curve redrawn after
            // reset.
            var (iso, adi) = (Points(c, "isothermalLine"), Points(c, "adiabaticLine"));
            // Both curves start at V = 1, p = 3 and run out to V = 3.
            Assert.Equal((1f, 1f, 3f), (iso[0].x, adi[0].x, iso[0].y)); // from V1 = 1, p1 = 3 out to V2 = 3
            Assert.Equal((3f, 3f), (iso[^1].x, adi[^1].x));
            // Every isothermal point keeps pV = 3.
            Assert.All(iso, p => Assert.Equal(3f, p.x * p.y, 4));
            // Every adiabatic point keeps pV^1.4 = 3.
            Assert.All(adi, p => Assert.Equal(3f, p.y * Mathf.Pow(p.x, 1.4f), 4));
            // At V = 3 the adiabatic pressure is 3 × (1/3)^1.4 ≈ 0.644, below the isothermal's 1.
            Assert.Equal(3f * Mathf.Pow(1f / 3f, 1.4f), adi[^1].y, 4); // steeper: below the isothermal's end
            Player.Run(0.5f);
            User.Click("isothermalButton"); // drawn afresh
            // A new click restarts the isothermal line with a single point.
            Assert.Single(Points(c, "isothermalLine"));
            // gamma is read when the curve is drawn. At 5/3 the end pressure is 3 × (1/3)^(5/3) ≈
            // 0.481.
            Set(c, "gamma", 5f / 3f);
            User.Click("adiabaticButton");
            Player.Run(2.1f);
            Assert.Equal(3f * Mathf.Pow(1f / 3f, 5f / 3f), Points(c, "adiabaticLine")[^1].y, 4);
            User.Click("resetButton");
            Player.Run(1f);
            // Reset empties both line renderers.
            Assert.Empty(Points(c, "isothermalLine").Concat(Points(c, "adiabaticLine")));
            User.Click("adiabaticButton");
            Player.Run(2.1f);
            // The redrawn curve ends where the γ = 1.4 curve did, so reset also put gamma back to
            // 1.4.
            Assert.Equal(adi[^1].y, Points(c, "adiabaticLine")[^1].y, 4);
        }

        [Fact] // J-B1-46
        public void TheBilliardRackScattersAndResetRacksItAgain()
        {
            OpenAt("SecondLawOfThermodynamics");
            var s = Sim<SecondLawOfThermodynamics>(8);
            Defines("carnotsStatementButton", "carnotsStatement", true);
            Defines("plancksStatementButton", "plancksStatement", false);
            Defines("clausiusStatementButton", "clausiusStatement", true);
            Defines("kelvinsStatementButton", "kelvinsStatement", false);
            var board = s.billiardController;
            // The cue ball comes first, so index 0 is the cue ball and indexes 1 to 15 are the
            // racked balls.
            var balls = ((Transform[])Get(board, "balls")).Prepend((Transform)Get(board, "cueBall")).ToArray();
            User.Click("resetButton");
            var rack = balls.Select(b => b.localPosition).ToArray();
            // The cue ball sits at x = −5 and the rack's apex ball at x = 5.
            Assert.Equal((new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f)), (rack[0], rack[1]));
            // The last ball sits four rows behind the apex at row spacing √3/2, x ≈ 8.46, and two
            // diameters to the side, z = 2.
            Assert.Equal(new Vector3(5f + 4f * Mathf.Sqrt(3f) * 0.5f, 0f, 2f), rack[15]);
            // No two racked balls are closer than one diameter; 0.999 allows for float rounding.
            Assert.All(rack.Skip(1).SelectMany(a => rack.Skip(1).Where(b => b != a), (a, b) => (a - b).magnitude), d => Assert.True(d >= 0.999f));
            Player.Run(3f);
            // After the break every ball stays inside |x| ≤ 9.5 and |z| ≤ 4.5.
            Assert.All(balls, b => Assert.True(Mathf.Abs(b.localPosition.x) <= 9.5f && Mathf.Abs(b.localPosition.z) <= 4.5f));
            Assert.True(balls.Zip(rack).Skip(1).Count(x => (x.First.localPosition - x.Second).magnitude > 0.5f) >= 5); // the rack broken
            User.Click("resetButton");
            // Reset puts every ball back exactly on its racked position.
            Assert.Equal(rack, balls.Select(b => b.localPosition));
        }

        [Fact] // J-B1-47
        public void TheReversibleGasGivesBackItsWorkAndTheSlidingBlockDoesNot()
        {
            OpenAt("ReversibleAndIrreversibleProcess");
            var r = Sim<ReversibleAndIrreversibleProcessController>(9);
            // Only one of the gas view and the sliding block is shown at a time.
            var (view, slide) = ((GameObject)Get(r, "reversibleProcessView"), r.SlidingFrictionController);
            Defines("reversibleButton", "reversibleProcessDefinition", true);
            Assert.True(view.activeSelf && !slide.gameObject.activeSelf);
            Player.Run(4f); // out to twice the volume: W = nRT ln 2
            Assert.Equal(2f, Part(r, "piston").y, 0.001f);
            // W = 8.314 × 300 × ln 2 ≈ 1729 J.
            Assert.Equal(R * 300f * Mathf.Log(2f), Float(r, "work"), 1f);
            Player.Run(4f); // and back: all of it given back
            Assert.Equal(1f, Part(r, "piston").y, 0.001f);
            // Back at volume 1, the net work returns to zero.
            Assert.Equal(0f, Float(r, "work"), 0.5f);
            Defines("irreversibleButton", "irreversibleProcessDefinition", false);
            Assert.True(slide.gameObject.activeSelf && !view.activeSelf);
            Player.Run(3f); // 4 m/s slowed by μg = 3.92 m/s²: stops after v²/2μg, its ½mv² all heat
            // The stopping distance is 16 / 7.84 ≈ 2.04 m, with μ = 0.4 and g = 9.8.
            Assert.Equal(16f / (2f * 0.4f * 9.8f), Part(slide, "staticFrictionObj").x, 3);
            // 8 J of heat equals ½ × m × 4², which means the block's mass is 1 kg.
            Assert.Equal(8f, Float(slide, "heat"), 3);
            User.Click("resetButton");
            // Reset puts the block back at 0 and launches it again.
            Assert.Equal(0f, Part(slide, "staticFrictionObj").x);
            Player.Run(0.5f);
            // After 0.5 s it has covered 4 × 0.5 − ½ × 3.92 × 0.25 ≈ 1.51 m.
            Assert.True(Part(slide, "staticFrictionObj").x > 1f);
        }

        [Fact] // J-B1-48
        public void TheCarnotCycleRunsItsFourPhasesAndTheLabelFollowsThem()
        {
            OpenAt("CarnotCycle");
            var c = Sim<CarnotCycleController>(10);
            Defines("heatEngineDefinition", "heatEngineDefinition", true);
            Defines("carnotEngineDefinition", "carnotEngineDefinition", false);
            Defines("carnotCycleDefinition", "carnotCycleDefinition", true);
            Player.Run(1f);
            // Running time before Start changes nothing; the label still shows the last
            // definition.
            Assert.Equal("carnotCycleDefinition", Definition.text); // nothing runs before Start
            // Clicking the shown definition again hides the label, so the next assertion proves
            // that Start shows it itself.
            User.Click("carnotCycleDefinition");
            User.Click("startButton");
            Assert.True(Shown(Definition));
            Assert.Equal("step1IsothermalExpansion", Definition.text);
            Player.Run(1.5f);
            Assert.Equal(1.5f, Part(c, "piston").y, 0.01f);
            foreach (var step in new[] { "step2AdiabaticExpansion", "step3IsothermalCompression", "step4AdiabaticCompression", "step1IsothermalExpansion" })
            {
                // The run starts 1.5 s into step 1 and each loop pass adds 3 s, so each pass lands
                // mid-phase; the four passes come back to step 1 of the next cycle.
                Player.Run(3f);
                Assert.Equal(step, Definition.text);
            }
            Assert.Equal(1.5f, Part(c, "piston").y, 0.01f); // the next cycle, where the first was
            float heatIn = Float(c, "heatIn"), work = Float(c, "work");
            // Heat taken in at 500 K while the volume doubles: 8.314 × 500 × ln 2 ≈ 2881 J.
            Assert.Equal(R * 500f * Mathf.Log(2f), heatIn, 1f);
            Assert.Equal(heatIn - Float(c, "heatOut"), work, 1f);
            // The efficiency equals the Carnot value 1 − 300/500 = 0.4.
            Assert.Equal(1f - 300f / 500f, work / heatIn, 3);
            User.Click("resetButton");
            Assert.False(Shown(Definition));
            Player.Run(4f);
            // After reset nothing runs until Start is clicked, so step 1's text and the piston at
            // 1 remain.
            Assert.Equal(("step1IsothermalExpansion", 1f), (Definition.text, Part(c, "piston").y));
        }

        [Fact] // J-B1-50
        public void TheRefrigeratorButtonStartsPausesAndResumesItsCooling()
        {
            OpenAt("Refrigerator");
            var f = Sim<RefrigeratorController>(12);
            Assert.Equal("Start", Caption("startButton"));
            Player.Run(1f);
            // Before Start, time passes with the coolant resting at (2, 0, 0).
            Assert.Equal(new Vector3(2f, 0f, 0f), Part(f, "coolant"));
            User.Click("startButton");
            Assert.Equal("Pause", Caption("startButton"));
            Player.Run(2f); // half a loop
            // Half a loop carries the coolant from x = 2 to x = −2.
            Assert.Equal(-2f, Part(f, "coolant").x, 0.01f);
            Assert.True(Float(f, "insideTemperature") < 299f);
            // After 2 s the work put in is 200 J, so the heat given out equals the heat taken in
            // plus 200.
            Assert.Equal(Float(f, "heatTaken") + 200f, Float(f, "heatGiven"), 1f); // Q1 = Q2 + W
            User.Click("startButton");
            Assert.Equal("Resume", Caption("startButton"));
            var held = (Part(f, "coolant"), Float(f, "insideTemperature"));
            Player.Run(1f);
            // While paused, both the coolant's position and the inside temperature stay exactly
            // the same.
            Assert.Equal(held, (Part(f, "coolant"), Float(f, "insideTemperature")));
            User.Click("startButton");
            Assert.Equal("Pause", Caption("startButton"));
            Player.Run(1f);
            // After resuming, the cooling goes on below the value where it was held.
            Assert.True(Float(f, "insideTemperature") < held.Item2);
            User.Click("resetButton");
            Player.Run(1f);
            // Reset brings back the Start caption, the resting coolant and the 300 K inside
            // temperature.
            Assert.Equal(("Start", new Vector3(2f, 0f, 0f), 300f), (Caption("startButton"), Part(f, "coolant"), Float(f, "insideTemperature")));
        }
    }
}
