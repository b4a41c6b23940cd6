/*
 * Exercises the vectors chapter and the stand-alone vector scripts. Some tests open the chapter
 * through Play.OpenChapter, choose a section in the nav bar and drive its sliders and buttons;
 * others start a single script by name. Drags are given in world units and turned into pixels with
 * Unit, so expected positions can be written in world units. Near compares floats and vectors
 * within a tolerance; most expected values are traced from the inputs, such as river-crossing
 * times and dot and cross products. Section(i) reads the chapter's content list, so index 5 is the
 * river crossing and index 6 the rain wherever they are used.
 */
using System.Linq;
using Host;
using StandIn;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Xunit;
using static Game.Tests.ChapterScreen;
using static Game.Tests.Play;
using Button = UnityEngine.UIElements.Button;

namespace Game.Tests
{
    /// <summary>The vectors chapter (physics part 1, chapter 2) opened from the start, its sections driving the path on graph
    /// paper, the vector graphs, the river crossing and the rain; and the vector calculators and visualisers started as the
    /// host starts them, under an orthographic camera of 108 pixels a unit.</summary>
    public class VectorJobsTests
    {
        /// <summary>
        /// Multiplies world-unit drags into pixels; a drag of Unit pixels moves a point by one unit
        /// at zoom 1.
        /// </summary>
        const float Unit = 108f;
        static ChapterUIDocManager Chapter => Find<ChapterUIDocManager>();
        static GameObject Section(int i) => Chapter.contentSections[i];
        static LineRendererControllerr Vec(string path) => Go(path).GetComponent<LineRendererControllerr>();
        static string Text(string path) => Go(path).GetComponent<TMP_Text>().text;
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        /// <summary>
        /// Compares the length of the difference, so one tolerance covers all three axes together.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

        /// <summary>Logs a new user in and opens the chapter from the physics chapter list; then picks a section in the nav bar.</summary>
        static void OpenChapter(string section = null)
        {
            Play.OpenChapter(Scenes.VectorsChapter);
            // With no section named, the chapter stays on the section it opens with.
            if (section == null) return;
            User.Click(section);
            // A frame is stepped so the section switch takes effect before the test reads it.
            Player.Step();
        }

        /// <summary>Drags a vector's head by whole units of the orthographic view, then lets a frame see the release.</summary>
        static void DragHead(string vector, float dx, float dy)
        {
            // "sphere2" is the handle at the vector's head; dragging it moves only the head,
            // leaving the tail in place.
            User.Drag(vector + "/sphere2", dx * Unit, dy * Unit);
            Player.Step();
        }

        [Fact] // J-B2b-8, J-E-16, J-B2b-1
        public void APathDrawnOnTheGraphPaperShowsItsDistanceAndDisplacement()
        {
            OpenChapter();
            Assert.Equal(Scenes.VectorsChapter, Active);
            Assert.Equal(Scenes.VectorsChapter, El<Label>("chapterName").text);
            Assert.Equal(Chapter.sectionNames, El<ScrollView>("navScrollView").Children().Select(b => ((Button)b).text));
            Assert.Equal("PhysPart1Ch2DistanceAndDisplacement", View);
            Assert.True(Camera.main.orthographic);
            User.Click("distanceButton");
            Assert.Equal("distanceDefinition", El<Label>("definitionLabel").text);

            // The 240-pixel drag is 2 × 108 + 24. Its ten points lie from 24 px (2/9 of a unit) to
            // 240 px (20/9), so distance and displacement are both 18/9 = 2.00.
            User.Drag("GraphPaper", 2f * Unit + 24f, 0f); // ten steps of 24 px: the path's points from 24 px on
            Player.Step();
            var line = Go("Lines").GetComponentInChildren<LineRenderer>();
            Assert.Equal(10, line.positionCount);
            Near(new Vector3(2f / 9f, 0f, 0f), line.GetPosition(0));
            Near(new Vector3(20f / 9f, 0f, 0f), line.GetPosition(9));
            Assert.Equal(("2.00", "2.00"), (El<Label>("distanceValue").text, El<Label>("displacementValue").text));
            var displacement = Go("LineManager1").GetComponent<LineRenderer>();
            // The displacement line joins the first and last points of the drawn path.
            Assert.Equal(new[] { line.GetPosition(0), line.GetPosition(9) }, new[] { displacement.GetPosition(0), displacement.GetPosition(1) });
            // The end label sits a quarter unit below the path's last point.
            Near(new Vector3(20f / 9f, -0.25f, 0f), Go("endPointLabel").transform.position);
        }

        [Fact] // J-B2b-9
        public void ResetClearsTheDrawnLinesTheLabelsAndTheDisplacement()
        {
            OpenChapter();
            User.Drag("GraphPaper", Unit, 0f);
            User.Drag("GraphPaper", 0f, Unit);
            Player.Step();
            var lines = Go("Lines").GetComponentsInChildren<LineDraw>();
            // After two drags only the latest LineDraw is still enabled; the first stopped drawing
            // when the second began.
            Assert.Equal(new[] { false, true }, lines.Select(l => l.enabled));
            User.Click("resetButton");
            Player.Step();
            Assert.Empty(Go("Lines").GetComponentsInChildren<LineDraw>());
            Assert.Equal(0, Go("LineManager1").GetComponent<LineRenderer>().positionCount);
            Assert.False(User.Find("startPointLabel").activeSelf || User.Find("endPointLabel").activeSelf);
            // Reset removes every drawn line and hides both labels, and the line manager's
            // distance returns to zero.
            Assert.Equal(0f, Section(0).GetComponent<Section1Controller>().lineManager.GetDistance());
        }

        /// <summary>Opens the river crossing with a current of 3, a boat speed of 4 and a width of 20 (the scene's river) in
        /// the mode, and starts the boat.</summary>
        static PhysCh2BoatEquationController Cross(BoatMode mode, float boatSpeed = 4f, float width = 20f)
        {
            // The sliders are set before the mode is chosen, and the mode before start, so the
            // mode's heading uses these speeds.
            OpenChapter("RiverCrossing");
            User.Slide("widthSlider", width);
            User.Slide("currentSlider", 3f);
            User.Slide("boatSpeedSlider", boatSpeed);
            User.Click(mode + "Button");
            User.Click("startButton");
            return Section(5).GetComponent<PhysCh2BoatEquationController>();
        }

        static Transform Boat => Section(5).GetComponent<PhysCh2BoatEquationController>().boatGO.transform;

        [Fact] // J-C-1
        public void InMinimumTimeModeTheBoatCrossesInWidthOverItsSpeed()
        {
            // A current of 3 and a boat speed of 4 straight across give a net velocity of (3, 4);
            // crossing 20 at 4 takes 5 s.
            var lesson = Cross(BoatMode.MinimumTime);
            Near(new Vector3(3f, 4f, 0f), lesson.netVelocity);
            Assert.Equal(5f, lesson.crossingTime); // 20 / 4
            Player.Run(4f);
            // The timer shows elapsed time until landing; at 6 s it is held at the 5 s crossing
            // time.
            Assert.Equal("04.00", El<Label>("timeLabel").text);
            Player.Run(2f);
            Assert.Equal("05.00", El<Label>("timeLabel").text);
            Near(new Vector3(15f, 20f, 0f), Boat.position, 0.15f); // drifted 3 a second for 5 s, landed on the far bank
        }

        [Fact] // J-C-1
        public void AtEveryWidthTheBoatLandsOnTheFarBankWhenTheCrossingTimeRunsOut()
        {
            foreach (var width in new[] { 10f, 40f })
            {
                var lesson = Cross(BoatMode.MinimumTime, 4f, width);
                // Running one second past width / 4 makes sure the crossing is over. The timer and
                // the boat's own time must both read width / 4 (2.5 s or 10 s), and in both cases
                // the boat ends at y = 20.
                Player.Run(width / 4f + 1f);
                Assert.Equal((width / 4f).ToString("00.00"), El<Label>("timeLabel").text);
                Near(width / 4f, lesson.boatGO.GetComponent<global::Boat>().time, 0.05f); // the time it took to land
                Near(20f, Boat.position.y, 0.2f); // the far bank, give or take a physics step
            }
        }

        [Fact] // J-C-1
        public void RunAfterRunTheCrossingTakesTheSameTimeAndACurrentChangedMidRunOnlyChangesTheDrift()
        {
            var lesson = Cross(BoatMode.MinimumTime, 5f, 40f);
            User.Click("resetButton");
            User.Click("startButton");
            // Reset and start give the same 40 / 5 = 8 s as the first run, so a restart does not
            // change the crossing time.
            Assert.Equal(8f, lesson.crossingTime); // 40 / 5, as on the first run
            Player.Run(9f);
            Assert.Equal("08.00", El<Label>("timeLabel").text);
            Near(20f, Boat.position.y, 0.2f);

            User.Click("resetButton");
            User.Click("MinimumTimeButton");
            User.Click("startButton");
            Player.Run(2f);
            // After 2 s the current drops to 1, so the net velocity becomes (1, 5); the crossing
            // time stays 8 s because only the drift depends on the current.
            User.Slide("currentSlider", 1f);
            Near(new Vector3(1f, 5f, 0f), lesson.netVelocity);
            Player.Run(7f);
            Near(8f, lesson.boatGO.GetComponent<global::Boat>().time, 0.05f);
            // The drift is 3 × 2 + 1 × 6 = 12 metres. The expected x of 6 is those 12 metres
            // scaled by 20 / 40, the same scaling that puts the far bank at y = 20.
            Near(new Vector3(6f, 20f, 0f), Boat.position, 0.2f); // 3 m/s for 2 s and 1 m/s for 6 s, at 20 / 40 of the metres
        }

        [Fact] // J-C-1
        public void InMinimumDistanceModeTheBoatHeadsUpstreamAndLandsOpposite()
        {
            var lesson = Cross(BoatMode.MinimumDistance, 6f);
            // Heading upstream with cos = −3 / 6 = −0.5 gives 120°, so the boat's along-river part
            // cancels the current and the net x is zero.
            Near(120f, lesson.currentAngle); // cos = -3 / 6
            Near(0f, lesson.netVelocity.x);
            Player.Run(5f);
            Near(0f, Boat.position.x, 0.01f);
            // Only the cross-river part, 6 × sin 120° ≈ 5.196, carries the boat over 20, giving
            // about 3.85 s.
            Near(20f / (6f * Mathf.Sin(120f * Mathf.Deg2Rad)), lesson.crossingTime);
        }

        [Fact] // J-C-1
        public void TheMinimumModesKeepTheirHeadingWhenASpeedMovesAfterTheModeOrAReset()
        {
            var lesson = Cross(BoatMode.MinimumDistance, 6f);
            // The heading is recomputed when the current changes: with cos = −4.8 / 6 there is
            // still no drift.
            User.Slide("currentSlider", 4.8f); // cos = -4.8 / 6: still no drift
            Near(0f, lesson.netVelocity.x);
            User.Click("resetButton");
            User.Click("MinimumTimeButton");
            User.Click("resetButton");
            User.Slide("boatSpeedSlider", 5f);
            User.Click("startButton");
            // After the mode change, resets and a new boat speed of 5, minimum time heads straight
            // across: 20 / 5 = 4 s.
            Assert.Equal(4f, lesson.crossingTime); // 20 / 5, straight across
        }

        [Fact] // J-C-1
        public void AHeadingWithNoCrossingSpeedDriftsDownstreamAndTheAlongRiverModesKeepTime()
        {
            OpenChapter("RiverCrossing");
            var lesson = Section(5).GetComponent<PhysCh2BoatEquationController>();
            User.Slide("currentSlider", 3f);
            // With the angle slider at 180 the lesson reports a current angle of 0 and a net
            // velocity of (7, 0), the current's 3 plus the boat's 4 along the river with nothing
            // across. So the boat stays at y = 0 while the timer runs.
            User.Slide("angleSlider", 180f); // free mode, heading upstream: stuck at the near bank
            User.Click("startButton");
            Player.Run(1f);
            Assert.Equal(0f, lesson.currentAngle);
            Near(new Vector3(7f, 0f, 0f), lesson.netVelocity);
            Near(0f, Boat.position.y);
            Assert.Equal("01.00", El<Label>("timeLabel").text);
            User.Click("resetButton");
            // Reset puts the boat back at the origin and makes its rigidbody kinematic, so physics
            // no longer moves it.
            Assert.Equal(Vector3.zero, Boat.position);
            Assert.True(Boat.GetComponent<Rigidbody>().isKinematic);

            // This mode places the boat at (0, 10) as soon as it is chosen; over 2 s it moves (4 −
            // 3) × 2 = 2 upstream to x = −2.
            User.Click("AgainstCurrentButton");
            Assert.Equal(new Vector3(0f, 10f, 0f), Boat.position);
            User.Click("startButton");
            Player.Run(2f);
            Near(-2f, Boat.position.x, 0.05f); // the boat's 4 against the current's 3
        }

        [Fact] // J-C-2
        public void TheUmbrellaTiltsIntoTheRainTheWalkerMeetsOrToTheManualAngle()
        {
            OpenChapter("RainAndUmbrella");
            var lesson = Section(6).GetComponent<PhysCh2RainEquationController>();
            var umbrella = lesson.umbrellaGO.transform;
            var image = (UnityEngine.UI.Image)Get(lesson, "angleImage");
            Assert.True(Camera.main.orthographic);
            User.Slide("walkerSlider", 15f);
            User.Slide("rainSlider", 20f); // walking at 15 into rain falling at 20: tilted forward by atan(15 / 20)
            // atan(15 / 20) = 36.87°. The angle image fills the same share of a circle: 36.87 /
            // 360 ≈ 0.1024.
            Near(36.87f, umbrella.eulerAngles.z, 0.01f);
            Near(36.87f / 360f, image.fillAmount, 1e-4f);
            // The angle image is turned 180° about y, and the animator's speed is 1.5, for a
            // walker speed of 15.
            Assert.Equal((180f, 1.5f), (Mathf.Round(image.transform.localEulerAngles.y), ((Animator)Get(lesson, "controller")).speed));
            User.Slide("windSlider", 15f); // a wind as fast as the walker: the rain falls straight on him
            Near(0f, umbrella.eulerAngles.z, 0.01f);
            User.Toggle("automaticToggle");
            User.Slide("manualAngleSlider", 30f);
            // The manual angle of 30 tilts the other way, and the Euler angle wraps −30 to 330.
            Near(330f, umbrella.eulerAngles.z, 0.01f);
            User.Slide("walkerSlider", -10f); // manual: the umbrella stays, the walker turns round
            Assert.Equal((330f, 180f), (Mathf.Round(umbrella.eulerAngles.z), Mathf.Round(((Transform)Get(lesson, "holderGo")).localEulerAngles.y)));
            User.Click("resetButton");
            // Reset returns rain speed, walker velocity, umbrella tilt and the walker slider to
            // zero.
            Assert.Equal((0f, 0f, 0f), (lesson.GetRainSpeed(), lesson.GetPersonVelocityX(), umbrella.eulerAngles.z));
            Assert.Equal(0f, El<Slider>("walkerSlider").value);
        }

        [Fact] // J-C-2
        public void StartingTheRainMakesItFallAtItsIntensityAndSlantWithTheWind()
        {
            OpenChapter("RainAndUmbrella");
            var drops = Go("rain").GetComponent<ParticleSystem>();
            User.Slide("rainSlider", 50f);
            // Setting an intensity does not start the rain; the particles play only after the
            // start button.
            Assert.False(drops.isPlaying);
            User.Click("startButton");
            Assert.True(drops.isPlaying);
            Assert.Equal(5f, drops.main.startSpeed.constant); // half of the full fall speed
            User.Slide("windSlider", 50f);
            // A wind of 50 against a rain of 50 slants the rain by atan(50 / 50) = 45°.
            Near(45f, Go("Rain").transform.eulerAngles.z);
            User.Slide("rainSlider", 0f);
            // Dropping the intensity to zero stops the particle system.
            Assert.False(drops.isPlaying);
        }

        [Fact] // J-C-3
        public void TheVectorLessonsSwitchTheirGraphsAndDefineTheirTerms()
        {
            OpenChapter("VectorDefinitions");
            var lesson = Section(1).GetComponent<PhysCh2VectorDefinitionsController>();
            Assert.Equal("PhysPart1Ch2VectorDefinitions", View);
            // The definitions open in 2D: orthographic camera, 2D graph and camera on, 3D graph
            // off; the 3D button swaps all three and reset swaps them back.
            Assert.True(Camera.main.orthographic && lesson.graph2D.activeSelf && lesson.camera2D.activeSelf && !lesson.graph3D.activeSelf);
            User.Click("definitionButton1");
            Assert.Equal("vectorDefinitions[1]", El<Label>("definitionLabel").text);
            User.Click("graph3DButton");
            Assert.True(!Camera.main.orthographic && lesson.graph3D.activeSelf && lesson.camera3D.activeSelf);
            Assert.False(lesson.graph2D.activeSelf || lesson.camera2D.activeSelf);
            User.Click("resetButton");
            Assert.True(Camera.main.orthographic && lesson.graph2D.activeSelf && !lesson.graph3D.activeSelf);
            // Switching to the triple product goes to 3D, and switching on to dot and cross
            // returns to an orthographic camera.
            User.Click("TripleProduct"); // the triple product opens in 3D
            Assert.True(!Camera.main.orthographic && Section(4).GetComponent<PhysCh2TrippleProductController>().graph3D.activeSelf);
            User.Click("DotAndCrossProduct");
            User.Click("crossButton");
            User.Click("definitionButton2");
            Assert.Equal("vectorDefinitions[2]", El<Label>("definitionLabel").text);
            Assert.True(Camera.main.orthographic);
            Assert.Equal(DotCrossType.Cross, Section(3).GetComponent<PhysCh2DotAndCrossProductController>().DotCrossType);
        }

        [Fact] // J-C-10, J-C-12
        public void DraggingAVectorRedrawsTheSumFromItsTailAndTheResolution()
        {
            OpenChapter("VectorAlgebra");
            // A = (2, 1) and B = (1, 2) sum to (3, 3).
            Assert.Equal("(3.0, 3.0)", Vec("Result").coordinateText.text); // (2, 1) + (1, 2)
            Assert.Equal("Angle: 18.43°", Text("VectorCalculators/angleText"));
            Assert.Equal("Angle: 36.87°", Text("VectorResolutionCalculators/angleText"));
            // Moving A's head one unit right makes A = (3, 1) and the sum (4, 3). |A| = √10 ≈ 3.16
            // and |B| = √5 ≈ 2.24 give the minimum and maximum.
            DragHead("A", 1f, 0f);
            Assert.Equal("(3.0, 1.0)", Vec("A").coordinateText.text);
            Assert.Equal("(4.0, 3.0)", Vec("Result").coordinateText.text);
            Near(new Vector3(4f, 3f, 0f), Vec("Result").sphere2.position);
            Assert.EndsWith("R-Min = Min(3.16, 2.24) = 2.24", Text("rMinText"));
            Assert.EndsWith("R-Max = Max(3.16, 2.24) = 3.16", Text("rMaxText"));
            User.Toggle("subtractionToggle");
            Player.Step();
            // The two toggles exclude each other: turning subtraction on turns addition off, and
            // the result becomes A − B = (2, −1).
            Assert.False(Go("additionToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.Equal("(2.0, -1.0)", Vec("Result").coordinateText.text);
        }

        [Fact] // J-C-11
        public void TheDotAndCrossProductsFollowTheDraggedVector()
        {
            OpenChapter("DotAndCrossProduct");
            // (3, 0) · (1, 2) = 3; after B moves to (2, 3) the dot product is 6 and the cross
            // product's z is 3 × 3 − 0 × 2 = 9.
            Assert.EndsWith("= 3.00", Text("dotProductText")); // (3, 0) · (1, 2)
            DragHead("B", 1f, 1f); // B is now (2, 3)
            Assert.Equal("Dot Product: (3.00 * 2.00) + (0.00 * 3.00) + (0.00 * 0.00) = 6.00", Text("dotProductText"));
            Assert.EndsWith("z: (3.00 * 3.00) - (0.00 * 2.00) = 9.00", Text("crossProductText"));
        }

        [Fact] // J-C-13
        public void TheTripleProductOfTheThreeAxesVectorsFollowsADrag()
        {
            OpenChapter("TripleProduct");
            // The three vectors lie along the axes, so the triple product is 1 × 2 × 3 = 6;
            // doubling A makes it 12.
            Assert.EndsWith("= 6.00", Text("tripleProductText")); // (1, 0, 0) · ((0, 2, 0) × (0, 0, 3))
            var cam = Camera.main;
            // The 3D camera is perspective, so Unit does not apply; one unit's width in pixels is
            // measured between two points one unit apart on the x axis.
            float unit = cam.WorldToScreenPoint(new Vector3(-1f, 0f, 0f)).x - cam.WorldToScreenPoint(new Vector3(-2f, 0f, 0f)).x;
            User.Drag("A/sphere2", unit, 0f);
            Player.Step();
            Near(new Vector3(2f, 0f, 0f), Vec("A").GetVector());
            Assert.EndsWith("= 12.00", Text("tripleProductText"));
        }

        [Fact] // J-C-9
        public void TheDimensionButtonsSetEveryVectorsLabelAndWhetherZMoves()
        {
            Start("CoordinateDisplayManager");
            User.Click("button3D");
            Assert.Equal(("(3.0, 2.0, 0.0)", true), (Vec("A").coordinateText.text, Vec("A").allowZ));
            // The chosen dimension is also saved under "DisplayDimension" in PlayerPrefs; 1D shows
            // only x and stops z from moving.
            Assert.Equal(3, PlayerPrefs.GetInt("DisplayDimension"));
            User.Click("button1D");
            Assert.Equal(("(3.0)", false), (Vec("A").coordinateText.text, Vec("A").allowZ));
        }

        [Fact] // J-C-14
        public void TheArrowheadSitsOnTheTipAlongTheLastSegmentAndTheLabelBesideIt()
        {
            Start("LineWithArrows");
            Player.Step();
            var arrow = Go("A").transform.Cast<Transform>().Single(t => t.name == "Arrow(Clone)");
            Near(new Vector3(2f, 1f, 0f), arrow.position);
            // The arrowhead sits on the tip and its up points along the last segment, here (2, 1)
            // normalised. After the head moves to (3, 0) it points along +x.
            Near(new Vector3(2f, 1f, 0f).normalized, arrow.up);
            Assert.Equal(Color.red, arrow.GetComponentInChildren<SpriteRenderer>().color);
            Near(new Vector3(3.75f, 1.5f, 1f), Go("Label").transform.position);
            DragHead("A", 1f, -1f);
            Near(new Vector3(3f, 0f, 0f), arrow.position);
            Near(Vector3.right, arrow.up);
        }

        [Fact] // J-C-8
        public void TheZoomButtonsScaleTheLensWithinTheirRangeAndWhatADragCovers()
        {
            Start("InfiniteZoomGrids");
            var lens = Find<CinemachineCamera>();
            var grid = Find<InfiniteZoomGrids>();
            User.Click("zoomInButton");
            // Each zoom-in divides the orthographic size by 1.1, giving 5 / 1.1. After sixteen
            // clicks the zoom is held between 2 and 2.1, and the size stays 5 / zoom.
            Near(5f / 1.1f, lens.Lens.OrthographicSize);
            for (int i = 0; i < 15; i++) User.Click("zoomInButton");
            Assert.InRange(grid.currentZoom, 2f, 2.1f);
            Near(5f / grid.currentZoom, lens.Lens.OrthographicSize);
            Player.Step();
            User.Drag("VectorPoint", Unit, 0f); // 108 px: a unit at zoom 1
            Player.Step();
            // A 108-pixel drag covers a unit at zoom 1, so at this zoom it moves the point only 1
            // / zoom units from (2, 1).
            Near(new Vector3(2f + 1f / grid.currentZoom, 1f, 0f), Go("VectorPoint").transform.position);
            User.Click("resetButton");
            for (int i = 0; i < 5; i++) User.Click("zoomOutButton");
            // A size of 10 is 5 / 0.5 under size = 5 / zoom, so five outward clicks after reset
            // leave the zoom at 0.5.
            Near(10f, lens.Lens.OrthographicSize, 1e-3f);
        }

        [Fact] // J-C-15
        public void DraggingAPointRedrawsItsLineFromTheOriginAndItsLabel()
        {
            // The dimension preference is set before the script starts, so its label shows two
            // coordinates.
            Start("VectorPoint", () => PlayerPrefs.SetInt("DisplayDimension", 2));
            Player.Step();
            Assert.Equal("(2.0, 1.0)", Find<VectorPoint>().coordinateText.text);
            User.Drag("VectorPoint", Unit, Unit);
            Player.Step();
            var line = Find<VectorPoint>().lineRenderer;
            Near(Vector3.zero, line.GetPosition(0));
            // Dragging one unit on each axis moves the point from (2, 1) to (3, 2); its line is
            // redrawn from the origin.
            Near(new Vector3(3f, 2f, 0f), line.GetPosition(1));
            Assert.Equal("(3.0, 2.0)", Find<VectorPoint>().coordinateText.text);
        }

        [Fact] // J-C-16
        public void TheVectorManagerMakesThreeColouredPointsAtTheOrigin()
        {
            Start("VectorManager");
            Player.Step();
            var points = Find<VectorManager>().GetComponentsInChildren<VectorPoint>();
            // The three points are red, blue and green, in child order, all at the origin.
            Assert.Equal(new[] { Color.red, Color.blue, Color.green }, points.Select(p => p.lineRenderer.startColor));
            Assert.All(points, p => Assert.Equal(Vector3.zero, p.transform.position));
            User.Click("dimension3Button");
            Assert.Equal(3, Get(Find<VectorManager>(), "currentDimension"));
        }

        [Fact] // J-C-17
        public void ALessonDrawsTheTypedVectorFlattenedToItsDimension()
        {
            Start("VectorUIManagers");
            User.Click("Basic Vector");
            // Choosing a lesson removes the main menu panel, so it can no longer be found.
            Assert.Null(Go("mainMenuPanel"));
            Assert.Equal("Learn about single vector representation", Find<VectorUIManagers>().descriptionText.text);
            User.Type("xInput", "2");
            // The comment's point is that the leading "−" is kept while typing, so "-3" arrives
            // whole.
            User.Type("yInput", "-3"); // the lone "-" stays while the number is typed
            User.Click("UpdateVector");
            var line = Go("VectorVisualizer").GetComponent<LineRenderer>();
            Assert.Equal(new Vector3(2f, -3f, 0f), line.GetPosition(1)); // 2D
            User.Toggle("toggle3D");
            User.Type("zInput", "4");
            User.Click("UpdateVector");
            Assert.Equal(new Vector3(2f, -3f, 4f), line.GetPosition(1));
            User.Toggle("toggle1D");
            // In 1D the typed vector is flattened to (2, 0, 0) and the y and z fields disappear;
            // back in 3D the kept value (2, −3, 4) shows again.
            Assert.Equal(new Vector3(2f, 0f, 0f), line.GetPosition(1));
            Assert.True(Go("yInputContainer") == null && Go("zInputContainer") == null);
            User.Toggle("toggle3D"); // the typed vector shows whole again
            Assert.Equal(new Vector3(2f, -3f, 4f), line.GetPosition(1));
            User.Click("ReturnToMainMenu");
            User.Click("Vector Addition"); // the same line and arrowhead serve the next lesson
            // The next lesson reuses the one LineRenderer and its single arrowhead child instead
            // of adding more.
            Assert.Single(Go("VectorVisualizer").GetComponents<LineRenderer>());
            Assert.Equal(1, Go("VectorVisualizer").transform.childCount);
        }

        [Fact] // J-C-18
        public void TheLearningManagerListsItsLessonsButDrawsNoneWithoutAnActiveLesson()
        {
            Start("VectorLearningManagers");
            var manager = Find<VectorLearningManagers>();
            Assert.Equal(new[] { "Basic Vector", "Vector Addition", "Triangle Method", "Dot Product" }, manager.vectorLessons.Select(l => l.lessonName));
            User.Toggle("dimension3Toggle");
            Player.Step();
            // Changing the dimension with no lesson chosen must leave the visualiser container
            // empty.
            Assert.Equal(0, manager.vectorVisualizerContainer.childCount);
        }

        /// <summary>
        /// Returns the first line with that name among the visualiser's children; a test that needs
        /// all lines with one name queries them itself.
        /// </summary>
        static LineRenderer Drawn(string name) => Find<VectorOperationsVisualizers>().GetComponentsInChildren<LineRenderer>().First(l => l.name == name);
        static (Vector3, Vector3) Ends(LineRenderer l) => (l.GetPosition(0), l.GetPosition(1));

        [Fact] // J-C-19
        public void TheOperationsVisualiserDrawsTheParallelogramProjectionAndCrossProduct()
        {
            Start("VectorOperationsVisualizers");
            var visualiser = Find<VectorOperationsVisualizers>();
            Vector3 a = new Vector3(2f, 0f, 0f), b = new Vector3(1f, 3f, 0f); // the scene's buttons draw these
            User.Click("CreateVectorAddition");
            // B is drawn from A's tip to a + b, and the sum from the origin. The helper lines
            // close the parallelogram from the origin to b and from b to a + b.
            Assert.Equal((a, a + b), Ends(Drawn("Vector_B")));
            Assert.Equal((Vector3.zero, a + b), Ends(Drawn("Vector_A + B")));
            var sides = visualiser.GetComponentsInChildren<LineRenderer>().Where(l => l.name == "HelperLine").Select(Ends);
            Assert.Equal(new[] { (Vector3.zero, b), (b, a + b) }, sides);
            Near(b.normalized, Drawn("Vector_B").transform.Find("Arrowhead").up);
            User.Click("CreateDotProduct");
            Player.Step();
            // The projection of A on B is (A · B / |B|²) B = (2 / 10)(1, 3) = (0.2, 0.6).
            Assert.Equal((Vector3.zero, new Vector3(0.2f, 0.6f, 0f)), Ends(Drawn("Vector_Projection"))); // A on B: (2 / 10) B
            User.Click("CreateCrossProduct");
            Player.Step();
            // (2, 0, 0) × (1, 3, 0) = (0, 0, 2 × 3 − 0 × 1) = (0, 0, 6). The area mesh spans the
            // origin, a, b and a + b.
            Assert.Equal((Vector3.zero, new Vector3(0f, 0f, 6f)), Ends(Drawn("Vector_A × B")));
            var area = Go("ParallelogramArea").GetComponent<MeshFilter>().mesh.vertices;
            Assert.Equal(new[] { Vector3.zero, a, b, a + b }, area);
            User.Click("CreateCrossProduct"); // the new drawing replaces the old area
            Player.Step();
            // Drawing the cross product again replaces the area mesh, so only one exists;
            // switching to addition removes it.
            Assert.Single(visualiser.GetComponentsInChildren<MeshFilter>(), m => m.name == "ParallelogramArea");
            User.Click("CreateVectorAddition");
            Player.Step();
            Assert.Null(Go("ParallelogramArea"));
        }

        [Fact] // J-C-21
        public void TheTriangleCalculatorLogsTheSumsLengthAndTheAngle()
        {
            Start("VectorTriangularCalculators");
            // The calculator writes its results to the log at start; the expected magnitude and
            // angle are read from there.
            Assert.Contains("|r1 + r2| = 3.61", Player.Log);
            Assert.Contains("Angle θ = 98.13°", Player.Log);
        }

        /// <summary>A projectile as a subclass would set one up.</summary>
        class Throw : ProjectileMotion
        {
            public Throw Set(float speed, float angle, float gravity, float time)
            {
                (v, angleInDegrees, g, t) = (speed, angle, gravity, time);
                return this;
            }
            /// <summary>
            /// Collects the helpers in a fixed order, which the expected array below follows index
            /// by index.
            /// </summary>
            public float[] Values => new[] { Vx(), Vy(), Vxy(), XPosition(), YPosition(), Theta(), GetMaximumHeight() };
        }

        [Fact] // J-C-36
        public void TheProjectileHelpersGiveVelocityPositionHeadingAndHeight()
        {
            Fresh();
            var values = new GameObject("Throw").AddComponent<Throw>().Set(10f, 30f, 9.8f, 0.5f).Values;
            // For 10 at 30° with g = 9.8 at t = 0.5: Vx = 8.660 and Vy = 5 − 4.9 = 0.1. Their
            // magnitude is 8.661, x = 4.330, y = 2.5 − 1.225 = 1.275, and the maximum height is 5²
            // / 19.6 ≈ 1.2755.
            float[] expected = { 8.660f, 0.1f, 8.661f, 4.330f, 1.275f, 0.6616f, 1.2755f };
            for (int i = 0; i < expected.Length; i++) Near(expected[i], values[i], 1e-3f);
        }
    }
}
