/*
 * Drives the electrostatics and current-electricity chapter scenes through simulated taps, drags,
 * slider moves and typing, then checks what the screen and scene objects show. Most tests start a
 * scene through At or OpenChapter and step the player after each input so handlers have run. They
 * read state back through small helpers that find pooled controls by name (Text1, Slider1,
 * Button1), the active content sections and panels, and the point lists of wire renderers.
 * Expected strings are compared verbatim, so spacing, units and digit counts in the chapter code
 * are part of what is tested. Physics readings are checked against values worked from the formulas
 * the panels display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The uGUI chapter screen with the electrostatics (part 2 chapter 2) and current electricity (chapter 3) chapters:
    /// tabs, sub-section buttons labelled "tab.n", and the pooled controls (Slider1.., Button1.., Text1.., InputField1, Dropdown1).</summary>
    public class ElectricityJobsTests
    {
        /// <summary>
        /// Scene names passed to Start, OpenChapter and SceneManager.LoadScene; they are also the
        /// chapter titles and the Active value the tests expect.
        /// </summary>
        const string Ch2 = "PhysHSCPart2Ch2", Ch3 = "PhysHSCPart2Ch3";

        /// <summary>
        /// The range is inclusive on both ends. With the default tolerance, Near(0.03f, y) passes
        /// for any y from 0.029 to 0.031.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        /// <summary>Starts the chapter's scene at a tab (1 for the first).</summary>
        static void At(string tab, Action setUp = null)
        {
            // Tabs past the third are locked until bought: the test's own call unlocks them, as a purchase would.
            Start(Ch2, () => { Set(Find<BottomTabWithLock>(), "freeButtonCount", 11); setUp?.Invoke(); });
            // A tenth of a second lets the scene finish its start-up before the first click.
            Player.Run(0.1f);
            // Tab "1" is skipped because the chapter opens on its first section already.
            if (tab != "1") Tap(tab);
        }

        static void Tap(string label)
        {
            // The click alone is not enough to observe its effect. The single Player.Step lets the
            // clicked handler's changes reach the objects the assertions read.
            User.Click(label);
            Player.Step();
        }

        static void Slide(int slider, float value) => User.Slide("Slider" + slider, value);
        /// <summary>
        /// Throws when no Text object of that number is found. Callers only ask for controls the
        /// open panel is expected to show.
        /// </summary>
        static string Text(int i) => Go("Text" + i).GetComponent<TextMeshProUGUI>().text;
        static string[] Texts(params int[] i) => i.Select(Text).ToArray();
        /// <summary>
        /// Reads the first TextMeshProUGUI under the button, which is its caption, so toggle
        /// buttons can be checked by the label they switch to.
        /// </summary>
        static string Label(int i) => Go("Button" + i).GetComponentInChildren<TextMeshProUGUI>().text;
        /// <summary>
        /// False both when no object of that name is found and when it or a parent is inactive.
        /// </summary>
        static bool Shown(string name) => Go(name) != null && Go(name).activeInHierarchy;
        /// <summary>
        /// Null rather than an empty string when the panel is hidden, so tests can tell a closed
        /// panel from an empty definition.
        /// </summary>
        static string Definition => Shown("DefinitionPanel") ? Go("definitionTextField").GetComponent<TextMeshProUGUI>().text : null;
        /// <summary>
        /// Sub-section buttons are recognised by their caption object being named "Label". The
        /// result is their visible texts in on-screen order.
        /// </summary>
        static string[] SubButtons => User.VisibleTexts().Where(t => t.go.name == "Label").Select(t => t.text).ToArray();
        /// <summary>
        /// Unlike Go, this searches inactive objects as well, so hidden capacitors, arrows and
        /// demos can be inspected. First throws if no transform has the name.
        /// </summary>
        static GameObject Any(string name) =>
            Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None).First(t => t.name == name).gameObject;
        /// <summary>
        /// Names of the chapter manager's content sections whose own active flag is set. A chapter
        /// should show exactly one.
        /// </summary>
        static string[] ShownSections => Find<PhysHSCChapterManager>().contentSections.Where(s => s.activeSelf).Select(s => s.name).ToArray();
        /// <summary>
        /// The tab label doubles as the index: tab "3" reads contentSections[2]. Only direct
        /// children named Panel… count, and only by their own activeSelf.
        /// </summary>
        static string[] ActivePanels(string tab) => Find<PhysHSCChapterManager>().contentSections[int.Parse(tab) - 1].transform.Cast<Transform>()
            .Where(t => t.name.StartsWith("Panel") && t.gameObject.activeSelf).Select(t => t.name).ToArray();

        /// <summary>The dipole's field (N/C) and potential (V) at the point, from its ±1 nC charges.</summary>
        static (float field, float potential) Dipole(Vector3 at)
        {
            // Offsets from each charge to the point; their lengths are the distances used in both
            // formulas.
            Vector3 p = at - Go("PositiveCharge").transform.position, n = at - Go("NegativeCharge").transform.position;
            // Coulomb's constant, about 8.9875e9 N·m²/C², times a 1 nC charge gives 8.9875.
            const float kq = 8.9875f;
            // The field is the vector sum of kq·r̂/r² from the positive charge and its opposite
            // from the negative one, written as r/|r|³. The potential is kq(1/|p| − 1/|n|). For
            // example, 1 m from the positive and 3 m from the negative charge, the potential is
            // 8.9875 × (1 − 1/3) ≈ 5.99 V.
            return ((kq * (p / Mathf.Pow(p.magnitude, 3) - n / Mathf.Pow(n.magnitude, 3))).magnitude, kq * (1 / p.magnitude - 1 / n.magnitude));
        }
        /// <summary>
        /// Instantiated arrows carry names starting with "Arrow(", which separates them from the
        /// panel's other children such as the plates.
        /// </summary>
        static Transform[] Arrows => Any("Panel8.1").transform.Cast<Transform>().Where(t => t.name.StartsWith("Arrow(")).ToArray();
        /// <summary>
        /// The ordered points a MultiplePointsLineRenderar draws through. Tests check its last
        /// entry to see where a wire ends.
        /// </summary>
        static List<Transform> Wire(string name) => Any(name).GetComponent<MultiplePointsLineRenderar>().GetCurrentList();
        static void Capacitor(string value, params string[] buttons)
        {
            // The typed value stays in the field, so every button tapped below uses the same
            // number.
            User.Type("InputField1", value);
            foreach (var b in buttons) Tap(b);
        }

        [Fact] // J-B2a-1, J-B2b-10, J-B2b-13, J-B2b-30
        public void OpenedFromTheListTheChapterShowsTheFirstSectionAndEachTabItsOwnSubSections()
        {
            // Opened from the chapter list, not through At, so no tabs are unlocked here; tab "4"
            // is locked later in this test.
            OpenChapter(Ch2);
            Assert.Equal(Ch2, Active);
            Assert.Equal(Ch2, Go("chapterTitleTextField").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(new[] { "Sec1PointChargeController" }, ShownSections);
            Assert.Equal(Enumerable.Range(1, 7).Select(n => "1." + n), SubButtons);
            // None of the first four pooled sliders, buttons or texts may show on the first
            // section.
            Assert.DoesNotContain(Enumerable.Range(1, 4), i => Shown("Slider" + i) || Shown("Button" + i) || Shown("Text" + i));
            Tap("1.1");
            Assert.Equal("definition", Definition);

            // Forced on so the tab switch below can be seen to put the camera back to perspective.
            Camera.main.orthographic = true;
            Tap("3");
            Assert.Equal(new[] { "Sec3ElectricFieldController" }, ShownSections);
            Assert.Equal(Enumerable.Range(1, 4).Select(n => "3." + n), SubButtons);
            Assert.Null(Definition);
            Assert.False(Camera.main.orthographic);

            Tap("4");
            // A locked tab only logs the purchase prompt. The section and its sub-buttons stay as
            // they were.
            Assert.Contains("Purchase this course", Player.Log);
            Assert.Equal(new[] { "Sec3ElectricFieldController" }, ShownSections);
            Assert.Equal(Enumerable.Range(1, 4).Select(n => "3." + n), SubButtons);
        }

        [Theory] // J-B2a-2, J-B2a-4, J-B2a-5, J-B2a-9
        [InlineData("1", new[] { "definition", "pointChargeDefinition", "positiveDef", "negativeDef", "", "", "" }, new[] { 0, 0, 1, 2, 3, 4, 5 })]
        [InlineData("3", new[] { "definition", "", "positiveDef", "negativeDef" }, new[] { 0, 1, 2, 3 })]
        [InlineData("4", new[] { "definition", "", "", "", "", "" }, new[] { 0, 1, 2, 3, 4, 5 })]
        [InlineData("8", new[] { "definition", "defCapacitor", "defCapacitance" }, new[] { 0, 0, 0 })]
        public void EachSubButtonShowsItsDefinitionAndOnlyItsPanel(string tab, string[] definitions, int[] panels)
        {
            At(tab);
            // Each sub-button is tapped in turn. An empty expected definition skips that check,
            // and a panel index of 0 means that no Panel child may be active.
            for (int n = 1; n <= definitions.Length; n++)
            {
                Tap($"{tab}.{n}");
                if (definitions[n - 1] != "") Assert.Equal(definitions[n - 1], Definition);
                Assert.Equal(panels[n - 1] == 0 ? new string[0] : new[] { $"Panel{tab}.{panels[n - 1]}" }, ActivePanels(tab));
            }
        }

        [Fact] // J-B2b-12
        public void TheSameDefinitionAgainHidesThePanelAndANewTabHidesIt()
        {
            At("1");
            Tap("1.1");
            // A second tap on the same sub-button closes the definition panel instead of reopening
            // it.
            Tap("1.1");
            Assert.Null(Definition);
            Tap("1.2");
            Assert.Equal("pointChargeDefinition", Definition);
            Tap("2");
            Assert.Null(Definition);
        }

        [Fact] // J-B2a-3
        public void CoulombSubButtonsPickTheirForceDemonstrationAndTheTabShowsNoneAfterTheFluxTab()
        {
            At("10");
            Tap("10.5");
            // Tabs ignore taps during their transition, so the test waits it out before switching.
            Player.Run(2.1f); // the tabs wait out their transition
            Tap("2");
            // Coming from the flux calculator, the Coulomb tab must start with no panel and
            // without the calculator's slider left showing.
            Assert.Empty(ActivePanels("2"));
            Assert.False(Shown("Slider1"));
            Tap("2.2");
            Assert.Equal(new[] { "Panel2.1" }, ActivePanels("2"));
            Assert.True(Shown("ForceDemo1"));
            Tap("2.4");
            Assert.Equal("negativeDef", Definition);
            // After 2.4, only the third force demonstration is active.
            Assert.Equal(new[] { false, false, true }, Enumerable.Range(1, 3).Select(i => Any("ForceDemo" + i).activeSelf));
        }

        [Fact] // J-B2a-6
        public void TheEquipotentialButtonHighlightsOneSurfaceAfterAnother()
        {
            At("5");
            Tap("5.2");
            Assert.Equal("equiPotentialSurfaceDef", Definition);
            Assert.Equal(new[] { "No Work Done", "ΔV = 0" }, Texts(1, 2));
            Tap("Switch Surface");
            Tap("Switch Surface");
            // After two presses, only the second of the three surfaces is highlighted yellow.
            Assert.Equal(new[] { Color.white, Color.yellow, Color.white },
                Enumerable.Range(1, 3).Select(i => Any("Equipotential" + i).GetComponent<MeshRenderer>().material.color));
        }

        [Fact] // J-B2a-7
        public void ResetPositionPutsTheDraggedTestChargeBackAfterTheDefinitionToo()
        {
            At("6");
            var charge = Go("TestCharge").transform;
            User.Drag("TestCharge", 200f, 100f);
            Player.Step();
            // The drag has to move the charge well away from its start (1, 0, 5) for the reset
            // below to prove anything.
            Assert.True(Vector3.Distance(new Vector3(1f, 0f, 5f), charge.position) > 0.5f);
            // Opening a definition in between must not stop the reset button from working.
            Tap("6.1");
            Assert.Equal("definition", Definition);
            Tap("Reset Position");
            Assert.Equal(new Vector3(1f, 0f, 5f), charge.position);
        }

        [Fact] // J-B2a-8
        public void TheDipoleSensorReadsTheFieldAndPotentialWhereItIsDragged()
        {
            At("7");
            Tap("7.2");
            // Sub-section 7.2 uses the field sensor, so the voltage sensor stays hidden.
            Assert.False(Shown("VoltageSensor"));
            User.Drag("ElectricFieldSensor", 150f, -80f);
            Player.Step();
            var (field, potential) = Dipole(Go("ElectricFieldSensor").transform.position);
            // Points on the dipole's perpendicular bisector are equidistant from both charges, so
            // their potential is 0. A non-zero value shows the drag moved the sensor off that
            // line.
            Assert.NotEqual(0f, potential, 2);
            // The expected text is rebuilt from the same formula with two decimals, including the
            // leading space the panel writes.
            Assert.Equal($" Electric Field Intensity {field:F2} N/C", Text(1));
            Assert.Equal($" Electric Potential {potential:F2} V", Text(2));

            Tap("7.3");
            Assert.False(Shown("ElectricFieldSensor"));
            // In 7.3 the reading is taken at the fixed point (0, −1, 5), not where the sensor was
            // dragged.
            Assert.Equal($" Electric Potential {Dipole(new Vector3(0f, -1f, 5f)).potential:F2} V", Text(2));
        }

        [Fact] // J-B2a-10, J-B2b-11, J-B2b-14
        public void ThePlateSlidersGiveCapacitanceAndEnergyAndTheSwitchUnlocksDischarge()
        {
            At("8");
            Tap("8.4");
            Slide(1, 1f);
            // C = ε0·A/d. With ε0 ≈ 8.854e-12 F/m the reading is 8.85 nF.
            Assert.Equal("C = 8.85 nF", Text(2));
            Slide(3, 2f);
            // E = ½CV² = 0.5 × 8.854 nF × 2² ≈ 17.71 nJ, with the voltage slider at 2.
            Assert.Equal("Energy Stored,\nE = 1/2 CV² = 17.71 nJ", Text(3));
            Assert.Equal(new[] { 0.5f, 1f }, new[] { Go("Slider1").GetComponent<Slider>().minValue, Go("Slider2").GetComponent<Slider>().minValue });
            // Discharge stays disabled until the switch has been closed and then opened again.
            Assert.False(Go("Button2").GetComponent<Button>().interactable);
            Tap("Swtich On");
            Assert.Equal("Swtich Off", Label(1));
            Tap("Swtich Off");
            Assert.True(Go("Button2").GetComponent<Button>().interactable);

            Tap("8.7");
            Tap("Add Series");
            // Starting the combination panel must leave the plate capacitor's switch open and its
            // sliders hidden.
            Assert.False((bool)Get(Any("Panel8.1").GetComponent<ParallelPlateCapacitorController>(), "isSwitchOn"));
            Assert.False(Shown("Slider1"));
        }

        [Fact] // J-C-4
        public void ThePlatesFollowTheSlidersAndTheArrowsFillFromTheCentreAndEmptyFromTheEdge()
        {
            At("8");
            Tap("8.4");
            Slide(1, 0.75f);
            Slide(1, 0.5f);
            Slide(2, 5f);
            Slide(3, 5f);
            Slide(4, 10f);
            // With the plate slider at 0.5, the plates sit symmetrically at ±0.03 about the
            // centre.
            Near(0.03f, Go("TopPlate").transform.position.y);
            Near(-0.03f, Go("BottomPlate").transform.position.y);
            Near(0.8f, Go("TopPlate").transform.localScale.z);
            Assert.Equal(new[] { "Voltage: 5.0 V", "Resistor: 10.0 Ω" }, new[] { "voltageText", "resistorText" }.Select(n => Go(n).GetComponent<TextMeshPro>().text));

            Tap("Swtich On");
            // Closing the switch moves the cable onto the connector.
            Assert.Equal(Go("SwitchConnector").transform.position, Go("SwitchCable").transform.position);
            Player.Run(2f);
            // Part way through charging, a loose window of active arrows is accepted so frame
            // timing does not matter.
            Assert.InRange(Arrows.Count(a => a.gameObject.activeSelf), 30, 70);
            Player.Run(3f); // 5τ = 5 · 10 Ω · 88.5 nF, shown a million times slower: 4.4 s
            // After 5 s in all, past the 4.4 s of 5τ, every one of the 100 arrows is active.
            Assert.Equal(100, Arrows.Count(a => a.gameObject.activeSelf));

            Tap("Swtich Off");
            Tap("Discharge");
            Player.Run(2f);
            var centre = (Go("TopPlate").transform.position + Go("BottomPlate").transform.position) / 2;
            var lit = Arrows.Where(a => a.gameObject.activeSelf).Select(a => Vector3.Distance(a.position, centre)).ToList();
            var dark = Arrows.Where(a => !a.gameObject.activeSelf).Select(a => Vector3.Distance(a.position, centre)).ToList();
            Assert.InRange(lit.Count, 30, 70);
            // The arrows still lit are all nearer the centre than any dark one. Discharge empties
            // the grid from the edge inward.
            Assert.True(lit.Max() <= dark.Min());
            Player.Run(3f);
            Assert.DoesNotContain(Arrows, a => a.gameObject.activeSelf);
        }

        [Fact] // J-B2a-11, J-B2b-15
        public void SeriesCapacitorsOfTwoAndTwoGiveOne()
        {
            At("8");
            Tap("8.5");
            Capacitor("2", "Add", "Add");
            Assert.Equal("1/C = 1/C1 + 1/C2", Text(1));
            // 1/C = 1/2 + 1/2 = 1, so Ceq = 1.0000 uF.
            Assert.Equal("\n\n1/C = 1/2 + 1/2\n\nCeq = 1.0000 uF", Text(2));
            Tap("Remove");
            Tap("Remove");
            // Removing both capacitors replaces the formula with the empty-circuit message.
            Assert.Equal("No capacitors connected.", Text(1));
        }

        [Fact] // J-C-5, J-E-22
        public void TheSeriesCircuitShowsEachAddedCapacitorAndWiresIt()
        {
            At("8");
            Tap("8.5");
            // No value is typed, so these adds use whatever the input field already holds.
            Tap("Add");
            Tap("Add");
            Tap("Add");
            Player.Step();
            // Three adds show three capacitors, and the fourth slot stays hidden.
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(i => Any("SeriesCapacitor" + i).activeSelf));
            Assert.Equal(new[] { "SeriesPoint4", "SeriesPoint3", "SeriesPoint5", "SeriesPoint6" }, Enumerable.Range(1, 4).Select(i => Wire("SeriesLine" + i).Last().name));
            var line = Go("SeriesLine3").GetComponent<LineRenderer>();
            // The line renderer is expected to run from the wire's own position to SeriesPoint5,
            // its last point.
            Assert.Equal(new[] { Go("SeriesLine3").transform.position, Go("SeriesPoint5").transform.position }, new[] { line.GetPosition(0), line.GetPosition(1) });
        }

        [Fact] // J-B2a-12
        public void ParallelCapacitorsOfTwoAndTwoGiveFourAfterTheSeriesPanel()
        {
            At("8");
            Tap("8.5");
            Capacitor("2", "Add", "Add");
            Tap("8.6");
            Capacitor("2", "Add", "Add");
            Assert.Equal("C = C1 + C2", Text(1));
            // In parallel the capacitances add: 2 + 2 = 4.0000 uF. The series panel used before
            // must not carry over.
            Assert.Equal("\n\nC = 2 + 2\n\nCeq = 4.0000 uF", Text(2));
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(i => Any("ParallelCapacitor" + i).activeSelf));
            Assert.Equal(new[] { "ParallelPoint3", "ParallelPoint4" }, new[] { Wire("ParallelRail1").Last().name, Wire("ParallelRail2").Last().name });
        }

        [Fact] // J-B2a-13, J-C-6
        public void TheCombinationPutsTheParallelSumInSeriesAndReroutesItsWires()
        {
            At("8");
            Tap("8.7");
            Capacitor("2", "Add Series", "Add Parallel", "Add Parallel");
            // The parallel branch gives 2 + 2 = 4 µF, in series with 2 µF: 1/(1/2 + 1/4) = 1/0.75
            // = 1.3333 µF.
            Assert.Equal("2 + 2 = 4.0000 µF\n\n\nFinal Ceq = 1.3333 µF", Text(2));
            Assert.EndsWith("Ceq_total = 1 / (0.750000) = 1.3333 µF", Text(1));
            var series = Any("ComboSeriesCapacitor1").GetComponent<CapacitorsController>();
            var second = Any("ComboParallelCapacitor2").GetComponent<CapacitorsController>();
            Assert.Equal(series.capacitorLeftLeg.transform, Wire("ComboLine1").Last());
            // After the first four points, the wire runs to ComboPoint2 and then to the second
            // parallel capacitor's right leg.
            Assert.Equal(new[] { Any("ComboPoint2").transform, second.capacitorRightLeg.transform }, Wire("ComboLine2").Skip(4));
            Assert.Equal(second.capacitorLeftLeg.transform, Wire("ComboLine4").Last());

            Tap("Remove Series");
            Tap("Remove Parallel");
            // With one series and one parallel capacitor removed, only a single 2 µF parallel
            // capacitor is left, so Final Ceq = 2.
            Assert.Equal("Final Ceq = 2.0000 µF", Text(2).Split('\n').Last());
            Assert.Equal(new[] { "ComboLine3", "ComboPoint1" }, new[] { Wire("ComboLine1").Last().name, Wire("ComboLine3").Last().name });
            // Without the second parallel capacitor, ComboLine2 falls back to its four base
            // points.
            Assert.Equal(4, Wire("ComboLine2").Count);
        }

        [Fact] // J-B2a-11
        public void TheCapacitorFieldTakesOnlyADecimalNumber()
        {
            At("8");
            Tap("8.5");
            Capacitor("x2.5y", "Add");
            // Characters other than digits and the decimal point are stripped as they are typed,
            // so "x2.5y" becomes 2.5.
            Assert.Equal("2.5", Go("InputField1").GetComponent<TMP_InputField>().text);
            Assert.Equal("\n\n1/C = 1/2.5\n\nCeq = 2.5000 uF", Text(2));
        }

        [Fact] // J-B2a-13
        public void TheCombinationCountsOnlyTheCapacitorsItDraws()
        {
            At("8");
            Tap("8.7");
            Capacitor("2", Enumerable.Repeat("Add Series", 4).Concat(Enumerable.Repeat("Add Parallel", 4)).ToArray());
            // Four adds of each kind still draw three. The three series 2 µF capacitors give 1/C =
            // 3/2, the parallel branch gives 6 µF, and 1/(1.5 + 1/6) = 0.6 µF.
            Assert.Equal("2 + 2 + 2 = 6.0000 µF\n\n\nFinal Ceq = 0.6000 µF", Text(2)); // three of each: 1/(3/2 + 1/6)
        }

        [Fact] // J-B2a-13
        public void TheCombinationReopenedKeepsTheCapacitorsItStillDraws()
        {
            At("8");
            Tap("8.7");
            // The two values are typed separately; two series capacitors of 4 µF and one parallel
            // capacitor of 6 µF are added.
            Capacitor("4", "Add Series", "Add Series");
            Capacitor("6", "Add Parallel");
            // Reopening the combination keeps the capacitors it still draws, so removing one
            // series capacitor leaves 4 µF in series with 6 µF: 1/(1/4 + 1/6) = 2.4 µF.
            Tap("8.7");
            Tap("Remove Series");
            Assert.Equal("6 = 6.0000 µF\n\n\nFinal Ceq = 2.4000 µF", Text(2)); // 4 in series with 6
        }

        [Fact] // J-C-4
        public void AGridSmallerThanTheArrowCountStillChargesFullyAndDischarges()
        {
            // Set runs in the scene's set-up callback, so the smaller arrow limit applies before
            // the panel builds its grid.
            At("8", () => Set(Any("Panel8.1").GetComponent<ParallelPlateCapacitorController>(), "maxArrows", 50));
            Tap("8.4");
            Slide(2, 5f);
            Slide(3, 5f);
            Tap("Swtich On");
            Player.Run(2f);
            // 49 arrows form the 7 × 7 grid under the 50 limit, and all of them must light even
            // though 50 is never reached.
            Assert.Equal(49, Arrows.Count(a => a.gameObject.activeSelf)); // a 7 x 7 grid
            Tap("Swtich Off");
            Tap("Discharge");
            Player.Run(2f);
            Assert.DoesNotContain(Arrows, a => a.gameObject.activeSelf);
        }

        [Fact] // J-C-6
        public void RemovingASeriesCapacitorOfTheCombinationShortensTheWireToIt()
        {
            At("8");
            Tap("8.7");
            Capacitor("2", "Add Series", "Add Series", "Add Series", "Remove Series");
            CapacitorsController Combo(int i) => Any("ComboSeriesCapacitor" + i).GetComponent<CapacitorsController>();
            // After the third series capacitor is removed, the second capacitor's right-leg wire
            // must no longer reach it.
            Assert.DoesNotContain(Combo(3).capacitorLeftLeg.transform, Combo(2).capacitorRightLeg.GetCurrentList());
            Tap("Remove Series");
            Assert.DoesNotContain(Combo(2).capacitorLeftLeg.transform, Combo(1).capacitorRightLeg.GetCurrentList());
        }

        [Fact] // J-B2a-2
        public void TheChapterDisabledAndEnabledAgainStillWiresEachTabsSubSections()
        {
            At("1");
            var manager = Find<PhysHSCPart2Ch2UIDocManager>().gameObject;
            // Disabling and enabling again makes the chapter re-run its enable-time wiring; tab 2
            // must still open its own panel afterwards.
            manager.SetActive(false);
            manager.SetActive(true);
            Tap("2");
            Tap("2.2");
            Assert.Equal(new[] { "Panel2.1" }, ActivePanels("2"));
        }

        [Fact] // J-B2a-19
        public void TheGaussUsesOpenedTwiceShowEachScenarioOnce()
        {
            At("11");
            Tap("11.2");
            // Opening the Gauss uses twice must not set up the scenarios twice.
            Tap("11.2");
            User.Pick("Dropdown1", 1);
            Assert.Equal("gaussLawUsage PointCharge", Definition);
        }

        [Fact] // J-B2a-10
        public void ThePlatePanelWorksOutItsReadingsBeforeASliderMoves()
        {
            At("8");
            Tap("8.4");
            // The readings are worked out when the panel opens, before any slider moves.
            Assert.Equal(new[] { "C = 17.71 nF", "Energy Stored,\nE = 1/2 CV² = 0.09 nJ" }, Texts(2, 3));
        }

        [Fact] // J-B2a-11, J-B2a-13
        public void TextThatIsNoNumberAddsNoCapacitor()
        {
            At("8");
            Tap("8.5");
            // A lone "-" passes the input filter but is no number, so it adds nothing. The next
            // add of 2 is the only capacitor in both the series and combination panels.
            Capacitor("-", "Add");
            Capacitor("2", "Add");
            Assert.Equal("\n\n1/C = 1/2\n\nCeq = 2.0000 uF", Text(2));
            Tap("8.7");
            Capacitor("-", "Add Series");
            Capacitor("2", "Add Series");
            // Only one capacitor was added in each panel, so neither second slot is shown.
            Assert.Equal(new[] { false, false }, new[] { "SeriesCapacitor2", "ComboSeriesCapacitor2" }.Select(n => Any(n).activeSelf));
        }

        [Fact] // J-B2a-8, J-B2a-18
        public void TheDragReadingsLeaveTheDragEventWhenTheirPanelReopensAndWithTheChapter()
        {
            At("11");
            // Counts the handlers on the static drag event. Null means none are subscribed, which
            // counts as 0.
            int Handlers() => ObjectDragController.OnDragging?.GetInvocationList().Length ?? 0;
            int before = Handlers();
            foreach (var b in new[] { "11.1", "Sphere", "11.1", "Cube" }) Tap(b);
            // 11.1 is opened twice with a different shape each time, yet only one handler is added
            // on top of the starting count.
            Assert.Equal(before + 1, Handlers());
            Player.Run(2.1f);
            Tap("7");
            Tap("7.2");
            // Loading the other chapter tears this scene down. Its Gauss and dipole readings must
            // then unsubscribe, bringing the count back to where it started.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Ch3);
            Player.Step();
            Assert.Equal(before, Handlers());
        }

        [Fact] // J-B2a-14
        public void TheConductorViewIsOrthographicAndItsButtonReadsTheCharge()
        {
            At("9");
            Tap("9.1");
            Assert.True(Camera.main.orthographic);
            Assert.Equal("conductorNInsulatorDefinition", Definition);
            // The button toggles the conductor's charge and its caption switches to the other
            // sign.
            Tap("(-) Charged");
            Assert.Equal("(+) Charged", Label(1));
        }

        [Fact] // J-B2a-15
        public void TheDielectricChargesWithTheSwitchAndDischargesOnlyOnceItIsOpen()
        {
            At("9");
            Tap("9.2");
            Assert.False(Camera.main.orthographic);
            Assert.Equal("dielctricDefinition", Definition);
            Tap("Swtich On");
            Assert.True(Shown("PlateCharges"));
            // With the switch closed, the dielectric's dipoles turn to face down.
            Assert.Equal(Quaternion.LookRotation(Vector3.down), Go("Dipole1").transform.rotation);
            // Discharge is not offered while the switch is closed.
            Assert.False(Go("Button2").GetComponent<Button>().interactable);
            Tap("Swtich Off");
            Tap("Discharge");
            Assert.False(Shown("PlateCharges"));
            // After discharge, the dipoles return to their rest rotation.
            Assert.Equal(Quaternion.identity, Go("Dipole1").transform.rotation);
        }

        [Fact] // J-B2a-16
        public void TheFluxOrientationsFaceTurnAndEdgeTheSurface()
        {
            At("10");
            var surface = Go("FluxSurface").transform;
            Tap("10.2");
            Assert.Equal("the electric flux is at its maximum value.", Text(1));
            Near(0f, surface.localEulerAngles.y);
            Tap("10.3");
            // 10.3 turns the surface over time, so the test waits a second and allows 1° of slack
            // around 30°.
            Player.Run(1f);
            Assert.Equal("the electric flux is changable", Text(1));
            Near(30f, surface.localEulerAngles.y, 1f);
            Tap("10.4");
            Assert.Equal("the electric flux is zero", Text(1));
            Near(90f, surface.localEulerAngles.y);
        }

        [Fact] // J-B2a-17
        public void TheFluxCalculatorGivesEACosTheta()
        {
            At("10");
            Tap("10.5");
            Slide(1, 10f);
            Slide(2, 5f);
            Slide(3, 60f);
            // Φ = EAcosθ = 5 × 10 × cos 60° = 25.
            Assert.Equal(new[] { "Φ = EAcosθ", "  = 5.0 x 10.0 x cos 60", "  = 25.0 Vm" }, Texts(1, 2, 3));
            // An area of 10 is drawn as a square of side √10 ≈ 3.162.
            Near(Mathf.Sqrt(10f), Go("FluxSurface").transform.localScale.x);
            Near(60f, Go("FluxSurface").transform.localEulerAngles.y);
            Assert.True(Enumerable.Range(1, 5).All(i => Shown("FieldLine" + i)));
        }

        [Fact] // J-B2a-18
        public void TheGaussFluxIsQOverEpsilonWhileTheChargeIsInsideAfterTheDipoleToo()
        {
            At("7");
            Tap("7.2");
            // Opening the dipole panel twice and leaving it must not break the Gauss panel's
            // readings later.
            Tap("7.2");
            Player.Run(2.1f);
            Tap("11");
            Tap("11.1");
            Tap("Sphere");
            Slide(1, 0.75f);
            // Gauss's law gives Φ = q/ε0 for a charge inside the surface, so the value does not
            // depend on where inside the charge sits.
            Assert.Equal("Φ = 5.647e+011 N·m²/C", Text(2));
            Player.Step();
            User.Drag("GaussCharge", 600f, 0f);
            Player.Step();
            // The charge has to end up clearly outside the sphere.
            Assert.True(Vector3.Distance(Go("GaussCharge").transform.position, Go("SphereGauss").transform.position) > 1f);
            // Once the charge is outside, the enclosed charge is zero and so is the flux.
            Assert.Equal(new[] { "Φ = EAcosθ", "Φ = 0.000e+000 N·m²/C" }, Texts(1, 2));
        }

        [Fact] // J-B2a-19
        public void TheUsesOfGaussLawGiveEachScenariosIntensityAndFlux()
        {
            At("11");
            Tap("11.2");
            // The dropdown lists the scenario enum names in declaration order, so index 1 is the
            // second scenario.
            Assert.Equal(Enum.GetNames(typeof(GaussSimulator.Scenario)), Go("Dropdown1").GetComponent<TMP_Dropdown>().options.Select(o => o.text));
            User.Pick("Dropdown1", 1);
            Assert.Equal("E = q/(4πεr²)", Text(1));
            Assert.Equal("gaussLawUsage PointCharge", Definition);
            Slide(1, 0.6f);
            Assert.Equal(new[] { "Intensity > E = 3.6e^11 N/C", "Flux > E = 1.13e^12 N·m²/C" }, Texts(2, 3));
            User.Pick("Dropdown1", 4);
            Slide(3, 1f);
            Assert.Equal("E = σ/(2ε)", Text(1));
            Assert.Equal(new[] { "Intensity > E = 5.65e^11 N/C", "Flux > E = 8.87e^11 N·m²/C" }, Texts(2, 3));
        }

        [Fact] // J-B2a-20, J-B2b-16
        public void TheResistanceChapterReadsRhoLOverAFromItsSliders()
        {
            OpenChapter(Ch3);
            Assert.Equal(Ch3, Active);
            Assert.Equal(new[] { "1.1", "1.2", "1.3" }, SubButtons);
            // The texture tiles at (ρ, 2ρ), so a resistivity of 2 gives (2, 4).
            Assert.Equal(new Vector2(2f, 4f), Go("CableSurface").GetComponent<MeshRenderer>().material.mainTextureScale); // ρ from 2
            Slide(1, 4f);
            Slide(2, 0.5f);
            // R = ρL/A = 4 × 0.50/0.20 = 10 Ω.
            Assert.Equal(new[] { "R = 4.00 (0.50/0.20)", "R= 10.00 Ω(ohms)" }, Texts(2, 3));
            Slide(3, 0.4f);
            // Raising the area to 0.4 halves the resistance: 4 × 0.50/0.40 = 5 Ω.
            Assert.Equal("R= 5.00 Ω(ohms)", Text(3));
            // The cable's length drives its x scale, and the area drives y and z.
            Assert.Equal(new Vector3(0.5f, 0.4f, 0.4f), Go("ResistiveCable").transform.localScale);
            Assert.Equal(new Vector2(4f, 8f), Go("CableSurface").GetComponent<MeshRenderer>().material.mainTextureScale);

            Assert.False(Shown("HeatSource"));
            // The heat slider is inactive until sub-section 1.3 is opened.
            Assert.False(Go("Slider4").GetComponent<Slider>().interactable);
            Tap("1.3");
            Assert.True(Shown("HeatSource"));
            Assert.True(Go("Slider4").GetComponent<Slider>().interactable);
            Tap("1.1");
            Assert.Equal("resistanceDef", Definition);

            Tap("2");
            Assert.Equal(new[] { "Sec2JoulesHeatingEffectController" }, ShownSections);
            // The Joule heating section has no sub-buttons and must hide the resistance sliders.
            Assert.Empty(SubButtons);
            Assert.False(Shown("Slider1"));
        }

        [Fact] // J-B2b-31
        public void SyncingTheSubSectionsOrdersThemLikeTheTabsAndDropsOthers()
        {
            At("1");
            var handler = Find<UIManagerSubSectionHandler>();
            var infos = (List<SubSectionInfo>)Get(handler, "subSectionInfos");
            // The list is scrambled to test syncing. It puts tab 3 first, adds an unknown section
            // named "gone", puts tab 1 next, and ends with a second entry also named "1".
            Set(handler, "subSectionInfos", new List<SubSectionInfo> { infos[2], new SubSectionInfo { sectionName = "gone" }, infos[0], new SubSectionInfo { sectionName = "1" } });
            handler.RefreshManually();
            var synced = (List<SubSectionInfo>)Get(handler, "subSectionInfos");
            // Syncing yields exactly tabs 1 to 11 in tab order. The unknown entry and the
            // duplicate are dropped.
            Assert.Equal(Enumerable.Range(1, 11).Select(i => i.ToString()), synced.Select(i => i.sectionName));
            // The existing entries are kept as the same objects. The first entry named "1" wins
            // over the later duplicate.
            Assert.Same(infos[0], synced[0]);
            Assert.Same(infos[2], synced[2]);
            // Tab 2 was missing from the list, so its entry is created with no sub-section names.
            Assert.Empty(synced[1].subSectionNames);
        }

        [Fact] // J-B2b-29
        public void TheTextAnimatorWavesEachCharacterBehindThePreviousOne()
        {
            Start("TMPTextAnimator", () =>
            {
                var animator = Find<TMPTextAnimator>();
                animator.animationType = TMPTextAnimator.AnimationType.Wave;
                animator.tmpText.text = "AB";
            });
            Player.Run(0.5f);
            // Each character is a quad of four vertices, so vertex 1 belongs to "A" and vertex 5
            // to "B".
            var vertices = Find<TMPTextAnimator>().tmpText.textInfo.meshInfo[0].mesh.vertices;
            // The first character rides y = 5·sin(2t).
            Near(5f * Mathf.Sin(Time.time * 2f), vertices[1].y);
            // The second character follows the same wave 0.1 s later.
            Near(5f * Mathf.Sin((Time.time - 0.1f) * 2f), vertices[5].y);
        }
    }
}
