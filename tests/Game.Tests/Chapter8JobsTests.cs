/*
 * Opens physics part 1, chapter 8 at its first section, picks sections in the nav bar, and checks
 * the oscillation simulations against their physics: pendulum and spring periods, SHM phase
 * relations, pendulum clocks at altitude and depth, and a falling ball. Part and Float read a
 * simulation's private fields by name, and Defines takes the expected visibility of the shared
 * definition label explicitly, since each click toggles it whichever button was pressed. The last
 * tests check nav bar styling and scrolling and a drawing tab that hides the bar.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UI;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static Game.Tests.ChapterScreen;
using static Game.Tests.Play;
using Button = UnityEngine.UIElements.Button;

namespace Game.Tests
{
    /// <summary>Physics part 1, chapter 8 (oscillation) on the UI Toolkit chapter screen: opened from the start as the user
    /// opens it, its sections picked in the nav bar, their definitions, sliders and buttons driving the simulations.</summary>
    public class Chapter8JobsTests
    {
        /// <summary>
        /// G in m/s² and R the Earth's radius in metres; with 8848 m and 3000 m they give the clock
        /// and pendulum ratios below.
        /// </summary>
        const float G = 9.8f, R = 6371000f;
        static PhysHscPart1Ch8UIDocManager Chapter => Find<PhysHscPart1Ch8UIDocManager>();
        static Vector3 Part(Component c, string field) => ((Transform)Get(c, field)).localPosition;
        static float Float(object c, string field) => (float)Get(c, field);

        /// <summary>Opens the chapter from the start and picks a section in the nav bar.</summary>
        static void OpenAt(string section)
        {
            OpenChapter();
            // OpenChapter with no name opens this chapter at its first section; the click then
            // switches as a user would.
            User.Click(section);
        }

        /// <summary>Clicks the button and checks the shared label now shows its text, shown or hidden as the toggle left it.</summary>
        static void Defines(string button, string text, bool shown)
        {
            User.Click(button);
            Assert.Equal(text, Definition.text);
            // shown must follow the toggle history: after a visible label, the next click of any
            // button hides it.
            Assert.Equal(shown, Shown(Definition));
        }

        [Fact] // J-B1-1, J-B2b-1
        public void OpeningTheChapterBuildsTheNavBarAndShowsTheFirstSection()
        {
            OpenChapter();
            Assert.Equal("PhysHscPart1Ch8", Active);
            Assert.Equal("PhysHscPart1Ch8", El<Label>("chapterName").text);
            Assert.Equal(Chapter.sectionNames, Nav.Select(b => b.text));
            Assert.Equal((StyleColor)Color.green, Nav[0].style.backgroundColor);
            Assert.Equal("PhysPart1Ch8Periodicity", View);
            Assert.NotNull(El<Button>("spatialPeriodicityButton"));
            Assert.Equal(new[] { 0 }, ActiveSections);
            Assert.False(Camera.main.orthographic);
        }

        [Fact] // J-B1-2, J-B1-5, J-B2b-2
        public void EachNavButtonLoadsItsSectionsViewAndLightsItself()
        {
            OpenChapter();
            // Index 8 shows section 10's simulation; the default case (14) keeps the section shown before it.
            int[] section = { 0, 1, 2, 3, 4, 5, 6, 7, 10, 9, 10, 11, 12, 13, 13 };
            // Only the sections at indices 1, 2, 3, 6 and 7 switch the camera to orthographic.
            bool[] orthographic = { false, true, true, true, false, false, true, true, false, false, false, false, false, false, false };
            // Fifteen buttons are walked; the sixteenth, the notes tab, is checked on its own
            // below.
            for (int i = 0; i < section.Length; i++)
            {
                string name = Chapter.sectionNames[i];
                User.Click(name);
                Assert.Equal("PhysPart1Ch8" + name, View);
                Assert.Single(Root.Q("ContentsArea").Children());
                Assert.Equal(new[] { section[i] }, ActiveSections);
                Assert.Equal(orthographic[i], Camera.main.orthographic);
                Assert.All(Nav, b => Assert.Equal((StyleColor)(b == Nav[i] ? Color.green : Color.gray), b.style.backgroundColor));
                Assert.Contains("UpdatePageInfo sectionIndex: " + i, Player.Log);
                if (name == "Motion") Assert.Null(Root.Q("ContentsArea").Q<Button>());
            }
        }

        [Fact] // J-B1-3
        public void SetSectionSwitchesAndSwallowsAnUnknownNamesColourError()
        {
            OpenChapter();
            Chapter.SetSection("TimePeriod");
            Assert.Equal("PhysPart1Ch8TimePeriod", View);
            Assert.Equal((StyleColor)Color.green, Nav[2].style.backgroundColor);
            // An unknown name is expected not to throw: the view shows
            // PhysPart1Ch8NonSimpleHarmonicMotion and every nav button turns grey.
            Chapter.SetSection("no such section");
            Assert.Equal("PhysPart1Ch8NonSimpleHarmonicMotion", View);
            Assert.All(Nav, b => Assert.Equal((StyleColor)Color.gray, b.style.backgroundColor));
        }

        [Fact] // J-B1-4, J-B2b-5
        public void PeriodicityShowsItsDefinitionsAndSwitchesItsViews()
        {
            OpenChapter();
            var p = Sim<PeriodicityController>(0);
            var spatial = (GameObject)Get(p, "spatialContents");
            var temporal = (GameObject)Get(p, "temporalContents");
            Defines("definitionButton", "definition", true);
            Defines("definitionButton", "definition", false);
            // The spatial button shows the label again because the last click hid it, and swaps in
            // the spatial contents.
            Defines("spatialPeriodicityButton", "spatialPeriodicityDefinition", true);
            Assert.True(spatial.activeSelf && !temporal.activeSelf);
            // The temporal button hides the label yet still swaps the contents.
            Defines("temporalPeriodicityButton", "temporalPeriodicityDefinition", false);
            Assert.True(temporal.activeSelf && !spatial.activeSelf);
        }

        [Fact] // J-B1-6
        public void TimePeriodTakesUpItsStartAndResetFlagsAndTimesTheSwing()
        {
            OpenAt("TimePeriod");
            var t = Sim<TimePeriod>(2);
            Defines("definitionButton", "definition", true);
            var rest = Part(t, "bob");
            Player.Run(0.5f);
            Assert.Equal(rest, Part(t, "bob"));
            User.Click("startButton");
            // The click sets the public start flag and the simulation clears it within one frame.
            Assert.True(t.start);
            Player.Step();
            Assert.False(t.start);
            Player.Run(5f);
            // 2π√(1/9.8) ≈ 2.007 s for small swings; the range up to 2.02 allows the 10°
            // amplitude.
            Assert.InRange(Float(t, "period"), 2f, 2.02f); // 2π√(L/g) for L = 1 m, a little longer at 10°
            User.Click("resetButton");
            Player.Run(0.5f);
            // Reset also clears its flag within half a second and returns the bob to rest.
            Assert.False(t.reset);
            Assert.Equal(rest, Part(t, "bob"));
        }

        [Fact] // J-B1-7
        public void OscillationsPlotsPositionAndVelocityForTheSlidersAmplitudeAndOmega()
        {
            OpenAt("Oscillations");
            var o = Sim<OscillationsController>(3);
            Defines("definitionButton", "definition", true);
            var graph = (GameObject)Get(o, "graph");
            var (x, v) = ((LineRenderer)Get(o, "positionGraph"), (LineRenderer)Get(o, "velocityGraph"));
            Assert.False(graph.activeSelf);
            // These give Aω = 8 and ω² = 16, the numbers the ellipse check below uses.
            User.Slide("tSlider", 2f);
            User.Slide("vSlider", 4f);
            // graphToggle shows the graph and positionToggle leaves only the position trace
            // enabled.
            User.Toggle("graphToggle");
            User.Toggle("positionToggle");
            Player.Run(1f);
            Assert.True(graph.activeSelf && x.enabled && !v.enabled);
            float xNow = x.GetPosition(x.positionCount - 1).y, vNow = v.GetPosition(v.positionCount - 1).y;
            // The position trace's latest point equals the body's x to four decimals.
            Assert.Equal(Part(o, "body").x, xNow, 4);
            // The latest points must lie on the ellipse v² + 16x² = 64.
            Assert.Equal(8f, Mathf.Sqrt(vNow * vNow + 16f * xNow * xNow), 3); // v² + ω²x² = (Aω)²
            User.Toggle("graphToggle");
            // Turning the graph off also disables the position trace.
            Assert.False(graph.activeSelf || x.enabled);
        }

        [Fact] // J-B1-8
        public void NonOscillatoryMotionShowsTheFirstViewThenThePickedOne()
        {
            OpenAt("NonOscillatoryMotion");
            var views = Chapter.contentSections[4].transform.Cast<Transform>().Select(c => c.gameObject).ToArray();
            Assert.Equal(new[] { true, false, false, false }, views.Select(g => g.activeSelf));
            Defines("circularButton", "circularMotionDefinition", true);
            // Only the first view shows at first; the circular button shows only the fourth.
            Assert.Equal(new[] { false, false, false, true }, views.Select(g => g.activeSelf));
        }

        [Fact] // J-B1-9
        public void SimpleHarmonicMotionTogglesTheLayoutsDefinition()
        {
            OpenAt("SimpleHarmonicMotion");
            Defines("definitionButton", "definitionLabel", true);
            Defines("definitionButton", "definitionLabel", false);
        }

        [Fact] // J-B1-10
        public void TheHorizontalSpringsPeriodFollowsKAndMAndResetPutsTheSlidersBack()
        {
            OpenAt("SingleHorizontalSpring");
            var s = Sim<SingleHorizontalSpring>(6);
            float Box() => Part(s, "box").x;
            Assert.Equal(8f, Box()); // rest 5 + amplitude 3
            User.Slide("ySlider", 5f); // ω = √(20/5) = 2
            User.Click("startButton");
            Player.Run(Mathf.PI / 2f); // half of T = π
            // Half a period on, the box is 3 on the other side of 5, at 2.
            Assert.Equal(2f, Box(), 0.01f);
            User.Slide("ySlider", 10f);
            User.Slide("gSlider", 40f); // ω stays 2: the next half period takes as long
            Player.Run(Mathf.PI / 2f - 1f / 30f);
            Assert.Equal(8f, Box(), 0.01f);
            User.Click("resetButton");
            // Reset puts amplitude, k and mass back to 3, 20 and 1.
            Assert.Equal(new[] { 3f, 20f, 1f }, new[] { "tSlider", "gSlider", "ySlider" }.Select(n => El<Slider>(n).value));
            User.Slide("tSlider", 2f);
            Player.Run(1f);
            // After reset the box is not oscillating: amplitude 2 leaves it still at 7.
            Assert.Equal(7f, Box());
        }

        [Fact] // J-B1-11
        public void TheVerticalSpringHangsByMgOverKAndOscillatesAtRootKOverM()
        {
            OpenAt("OscillationOfVerticalSpring");
            var s = Sim<OscillationOfVerticalSpring>(7);
            float Mass() => Part(s, "mass").y;
            // At rest the spring hangs its natural 2 plus mg/k = 5 × 9.8 / 20 = 2.45, so y =
            // −4.45.
            Assert.Equal(-(2f + 5f * G / 20f), Mass(), 4);
            User.Slide("gSlider", 49f);
            Assert.Equal(-3f, Mass(), 4); // stretched by 5·9.8/49 = 1 below its natural 2
            User.Click("startButton");
            // Starting pulls the mass 0.5 further down, to −3.5.
            Assert.Equal(-3.5f, Mass(), 4);
            Player.Run(Mathf.PI / Mathf.Sqrt(49f / 5f)); // half a period
            // Half a period π/√(k/m) = π/√9.8 ≈ 1.004 s later it is 0.5 above rest, at −2.5.
            Assert.Equal(-2.5f, Mass(), 0.01f);
            User.Click("resetButton");
            Assert.Equal((20f, 5f), (El<Slider>("gSlider").value, El<Slider>("ySlider").value));
            Player.Run(0.5f);
            // Reset restores k 20 and mass 5, and half a second later the mass hangs at −4.45
            // again.
            Assert.Equal(-(2f + 5f * G / 20f), Mass(), 4);
        }

        [Fact] // J-B1-10, J-B1-11
        public void AReopenedSpringStartsAtRestFromItsViewsSliders()
        {
            OpenAt("SingleHorizontalSpring");
            var h = Sim<SingleHorizontalSpring>(6);
            // The horizontal spring is changed and started, then left while the vertical one is
            // set up.
            User.Slide("tSlider", 2f);
            User.Slide("gSlider", 45f);
            User.Click("startButton");
            User.Click("OscillationOfVerticalSpring");
            var v = Sim<OscillationOfVerticalSpring>(7);
            User.Slide("gSlider", 49f);
            User.Click("startButton");
            Player.Run(0.5f);
            User.Click("SingleHorizontalSpring");
            // Returning brings back the view's slider values and stops the box, so the earlier
            // tSlider 2 and k 45 are gone.
            Assert.Equal(8f, Part(h, "box").x); // at rest, pulled out by the slider's 3
            User.Click("startButton");
            Player.Run(Mathf.PI / Mathf.Sqrt(20f)); // half of T = 2π√(1/20)
            // With k 20 and mass 1 half a period carries the box from 8 to 2.
            Assert.Equal(2f, Part(h, "box").x, 0.01f);
            User.Click("OscillationOfVerticalSpring");
            Player.Run(0.5f);
            // The vertical spring is back at rest with k 20 and mass 5, not the 49 set before
            // leaving.
            Assert.Equal(-(2f + 5f * G / 20f), Part(v, "mass").y, 4);
        }

        [Fact] // J-B1-12
        public void TheSimplePendulumsLayoutDrivesTheLawsPendulum()
        {
            OpenAt("SimplePendulum");
            var l = Sim<LawsOfSimplePendulumController>(10);
            Defines("firstLawButton", "firstLaw", true);
            User.Slide("tSlider", 2f);
            // Length 2 puts the bob 2 units from its local origin; the SimplePendulum section
            // drives the laws pendulum of section 10.
            Assert.Equal(2f, Part(l, "bob").magnitude, 4);
        }

        [Fact] // J-B1-13
        public void TheEquationsDefineTheirTermsAndTheParticleFollowsAmplitudeAndFrequency()
        {
            OpenChapter();
            var e = Sim<SimpleOscillatoryMotionEquations>(9);
            // Set to 3 before the section opens; opening pushes the slider's 0.5 over it.
            Set(e, "frequency", 3f);
            User.Click("SimpleOscillatoryMotionEquations");
            Assert.Equal(0.5f, Float(e, "frequency")); // the slider's value, pushed at opening
            // The five definitions alternate visible and hidden on one shared label.
            Defines("timePeriodButton", "timePeriodDefinition", true);
            Defines("completeVibrationButton", "completeVibrationDefinition", false);
            Defines("frequencyButton", "frequencyDefinition", true);
            Defines("expansionButton", "expansionDefinition", false);
            Defines("phaseButton", "phaseDefinition", true);
            User.Slide("tSlider", 2f);
            User.Slide("vSlider", 1f);
            float y = Part(e, "particle").y;
            Assert.Equal(2f, Part(e, "referencePoint").magnitude, 4);
            Player.Run(0.5f); // half a vibration at 1 Hz
            // At 1 Hz, 0.5 s is half a vibration, so the particle's y is mirrored.
            Assert.Equal(-y, Part(e, "particle").y, 0.001f);
        }

        [Fact] // J-B1-14
        public void ThePendulumsPeriodFollowsLengthAndGravityButNotMass()
        {
            OpenAt("LawsOfSimplePendulum");
            var l = Sim<LawsOfSimplePendulumController>(10);
            Defines("firstLawButton", "firstLaw", true);
            Defines("secondLawButton", "secondLaw", false);
            Defines("thirdLawButton", "thirdLaw", true);
            Defines("fourthLawButton", "fourthLaw", false);
            float X() => Part(l, "bob").x;
            // L = g/π² ≈ 0.993 m makes 2π√(L/g) exactly 2 s, so two seconds return the bob to its
            // x; mass 5 then keeps that period.
            User.Slide("tSlider", G / (Mathf.PI * Mathf.PI)); // T = 2 s
            float x = X();
            Player.Run(2f);
            Assert.Equal(x, X(), 0.01f);
            User.Slide("ySlider", 5f);
            x = X();
            Player.Run(2f);
            Assert.Equal(x, X(), 0.01f);
            // Quartering g doubles the period.
            User.Slide("gSlider", G / 4f); // T = 4 s: two seconds are half a swing
            x = X();
            Player.Run(2f);
            Assert.Equal(-x, X(), 0.02f);
        }

        [Fact] // J-B1-15
        public void UsesOfThePendulumSwingOnTheGroundAndSlowerAtAHeight()
        {
            OpenAt("UsesOfSimplePendulum");
            var u = Sim<UsesOfSimplePendulum>(11);
            var (ground, height) = ((GameObject)Get(u, "gDeterminationView"), (GameObject)Get(u, "heightDeterminationView"));
            var rest = Part(u, "bob");
            User.Click("gDeterminationButton");
            Assert.True(ground.activeSelf && !height.activeSelf);
            float onGround = Float(u, "period");
            Player.Run(onGround / 2f);
            // Half the ground period swings the bob to the mirror of its rest x.
            Assert.Equal(-rest.x, Part(u, "bob").x, 0.001f);
            User.Click("heightDeterminationButton");
            Assert.True(height.activeSelf && !ground.activeSelf);
            // At 8848 m g falls by (R/(R + h))², so the period grows by (R + h)/R ≈ 1.00139.
            Assert.Equal((R + 8848f) / R, Float(u, "period") / onGround, 1e-5f);
            Player.Run(0.3f);
            User.Click("resetButton");
            Player.Run(0.3f);
            Assert.Equal(rest, Part(u, "bob"));
        }

        [Fact] // J-B1-16
        public void TheSecondsPendulumDefinesItselfAndSwingsInTwoSeconds()
        {
            OpenAt("SecondPendulum");
            var s = Sim<SecondPendulum>(12);
            Defines("definitionButton", "definition", true);
            float x = Part(s, "bob").x;
            Player.Run(1f);
            // A seconds pendulum takes 1 s each way: x is mirrored after 1 s and back after 2.
            Assert.Equal(-x, Part(s, "bob").x, 0.001f);
            Player.Run(1f);
            Assert.Equal(x, Part(s, "bob").x, 0.001f);
        }

        [Fact] // J-B1-17
        public void APendulumClockLosesTimeAboveAMountainAndInAMine()
        {
            OpenAt("SomeFactsAboutPendulumClocks");
            var f = Sim<SomeFactsAboutPendulumClocks>(13);
            var reset = El<Button>("resetButton");
            float Rate() => Float(f, "clockTime") / Float(f, "realTime");
            // The reset button stays hidden until the mountain view is chosen.
            Assert.False(Shown(reset));
            User.Click("aboveMountainButton");
            Assert.True(Shown(reset) && ((GameObject)Get(f, "aboveMountainView")).activeSelf);
            Player.Run(10f);
            // A clock beating slower by (R + h)/R shows R/(R + 8848) ≈ 0.99861 of real time.
            Assert.Equal(R / (R + 8848f), Rate(), 1e-5f);
            User.Click("insideMineButton");
            Assert.False(Shown(reset));
            Player.Run(10f);
            // At 3000 m deep g scales by 1 − d/R and the rate by its root, √(1 − 3000/R) ≈
            // 0.99976; the mine view hides reset.
            Assert.Equal(Mathf.Sqrt(1f - 3000f / R), Rate(), 1e-5f);
            User.Click("aboveMountainButton");
            User.Click("resetButton");
            Player.Run(1f);
            // Reset brings altitude back to AltitudeEffect.One and the clock rate to 1.
            Assert.Equal((AltitudeEffect.One, 1f), ((AltitudeEffect)Get(f, "altitude"), Rate()));
        }

        [Fact] // J-B1-18
        public void TheNonSimpleHarmonicBallBouncesWhenStartedOverThePreviousSection()
        {
            OpenAt("TimePeriod");
            User.Click("NonSimpleHarmonicMotion");
            // Opening NonSimpleHarmonicMotion from TimePeriod leaves section 2 active; the ball's
            // simulation is found by type.
            Assert.Equal(new[] { 2 }, ActiveSections);
            var n = Find<NonsimpleHarmonicMotion>();
            float Ball() => Part(n, "ball").y;
            Assert.True(Shown(El<Button>("startButton")) && Shown(El<Button>("resetButton")));
            User.Click("startButton");
            Player.Step();
            Assert.False(n.start);
            Player.Run(Mathf.Sqrt(2f * 2f / G)); // the fall from 2 m
            // √(2 × 2 / 9.8) ≈ 0.639 s brings the ball from 2 m to the ground, within 0.1; reset
            // then returns it to 2.
            Assert.Equal(0f, Ball(), 0.1f);
            User.Click("resetButton");
            Player.Run(0.5f);
            Assert.Equal(2f, Ball());
        }

        [Fact] // J-B2b-3
        public void TheNotesTabShowsTheNotesViewAndOnlyTheNotesSection()
        {
            OpenAt("Oscillations");
            User.Click("নোট");
            Assert.Equal("PhysNotes", View);
            // The notes tab activates content section 14 at full scale and lights nav button 15.
            Assert.Equal(new[] { 14 }, ActiveSections);
            Assert.Equal(Vector3.one, Chapter.contentSections[14].transform.localScale);
            Assert.Equal((StyleColor)Color.green, Nav[15].style.backgroundColor);
        }

        [Fact] // J-B2b-4
        public void AViewsButtonsTakeTheSelectionColourButStartAndResetDoNot()
        {
            OpenAt("SingleHorizontalSpring");
            // Sliders must have a page size of 0, and the panes the percentage offsets 20, 5 and
            // 3.
            Assert.All(Root.Query<Slider>().ToList(), s => Assert.Equal(0f, s.pageSize));
            Assert.Equal((StyleLength)new Length(20, LengthUnit.Percent), El<VisualElement>("subSectionArea").style.left);
            Assert.Equal((StyleLength)new Length(5, LengthUnit.Percent), El<VisualElement>("RightPane").style.right);
            Assert.Equal((StyleLength)new Length(3, LengthUnit.Percent), El<VisualElement>("MainPane").style.left);
            User.Click("startButton");
            Assert.Equal((StyleColor)StyleKeyword.Null, El<Button>("startButton").style.backgroundColor);
            User.Click("Periodicity");
            var definition = El<Button>("definitionButton");
            User.Click("definitionButton");
            // A selected view button takes a white background and black text; the start button
            // takes neither.
            Assert.Equal(((StyleColor)Color.white, (StyleColor)Color.black), (definition.style.backgroundColor, definition.style.color));
            User.Click("spatialPeriodicityButton");
            // Selecting another button clears the old one's background to the style default and
            // turns its text white, while the new one turns white.
            Assert.Equal((StyleColor)StyleKeyword.Null, definition.style.backgroundColor);
            Assert.Equal((StyleColor)Color.white, definition.style.color);
            Assert.Equal((StyleColor)Color.white, El<Button>("spatialPeriodicityButton").style.backgroundColor);
        }

        [Fact] // J-B2b-6
        public void DraggingTheNavBarScrollsItOnlyPastFivePixels()
        {
            OpenChapter();
            var bar = El<ScrollView>("navScrollView");
            User.Drag("navScrollView", -4f, 0f);
            // A 4 px drag is under the 5 px threshold and leaves the bar still.
            Assert.Equal(0f, bar.scrollOffset.x);
            User.Drag("navScrollView", -300f, 0f);
            // Past the threshold the bar scrolls by the whole drag, 300 px, not 300 − 5; every nav
            // button stays pickable.
            Assert.Equal(300f, bar.scrollOffset.x, 0.01f);
            Assert.All(Nav, b => Assert.Equal(PickingMode.Position, b.pickingMode));
        }

        [Fact] // J-B2b-7
        public void TheDrawingTabHidesTheNavBarAndTheOtherTabShowsIt()
        {
            OpenChapter();
            UnityEngine.UI.Button Tab(string name)
            {
                // Builds a uGUI button with the RectTransform and Image it needs, parented to the
                // Canvas without keeping its world position.
                var go = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
                go.transform.SetParent(Go("Canvas").transform, false);
                return go.GetComponent<UnityEngine.UI.Button>();
            }
            new GameObject("DrawingTabs").AddComponent<UIManager>().uiButtons = new[] { Tab("ViewTab"), Tab("DrawTab") };
            // Step lets the new UIManager start before its tabs are clicked.
            Player.Step();
            var bar = El<ScrollView>("navScrollView");
            User.Click("DrawTab");
            // The drawing tab hides the nav bar with display None; the view tab brings it back as
            // Flex.
            Assert.Equal((StyleEnum<DisplayStyle>)DisplayStyle.None, bar.style.display);
            User.Click("ViewTab");
            Assert.Equal((StyleEnum<DisplayStyle>)DisplayStyle.Flex, bar.style.display);
        }
    }
}
