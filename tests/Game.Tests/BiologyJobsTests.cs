/*
 * Tests the biology chapter's scripts by driving them with simulated clicks, drags, scrolls and
 * touches, stepping frames and asserting on visibility, materials, cameras and sliders. Most tests
 * set up one part with Start, sometimes with a setup callback, while the section tests log in and
 * load the whole chapter through OpenChapter. Player.Run advances game time by the given seconds
 * and Player.Step by one frame, so asserts between runs catch fades partway through. Dispose
 * destroys every root object after each test so that no objects or their static event handlers
 * reach the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BIO_CHA_2;
using Host;
using StandIn;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The biology lessons: the chapter's sections switched from the bottom tabs, the sub-sections, and the animation,
    /// sequence, drop-down, curves, DNA and camera parts, each started as the host starts it.</summary>
    public class BiologyJobsTests : IDisposable
    {
        /// <summary>
        /// Passes when actual lies within tolerance on either side of expected; with the default,
        /// an expected 0.5 accepts anything from 0.499 to 0.501.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        /// <summary>
        /// Bounds the length of the difference vector, so the tolerance is a distance, not a
        /// per-axis limit; the message prints both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");
        /// <summary>An object, active or not.</summary>
        static GameObject Obj(string name) => User.Find(name);
        /// <summary>
        /// activeInHierarchy is false whenever a parent is inactive, unlike the activeSelf checks
        /// used on labels, which look at the object alone.
        /// </summary>
        static bool Shown(string name) => Obj(name).activeInHierarchy;
        /// <summary>
        /// Unity's material property gives the renderer its own material instance; in these asserts
        /// alpha 1 goes with render queue 2000 (opaque) and alpha 0 with 3000 (transparent).
        /// </summary>
        static Material Material(string model) => Obj(model).GetComponent<MeshRenderer>().material;
        /// <summary>
        /// The true argument includes inactive children, so an outline under a hidden object is
        /// still found and its enabled flag can be read.
        /// </summary>
        static LineRenderer Outline(string model) => Obj(model).GetComponentInChildren<LineRenderer>(true);
        /// <summary>
        /// Also searches inactive children, so a label can be found and asserted to have activeSelf
        /// false.
        /// </summary>
        static TMP_Text Label(string model) => Obj(model).GetComponentInChildren<TMP_Text>(true);
        /// <summary>
        /// In these tests the shown section's camera has priority 100 and the others 10.
        /// </summary>
        static int Priority(string camera) => Obj(camera).GetComponent<CinemachineCamera>().Priority;
        static float Slider(string name) => Obj(name).GetComponent<Slider>().value;

        /// <summary>Logs a new user in and opens the biology chapter as its chapter list does: the endpoint, the token and the
        /// chapter's and book's ids saved, then its scene loaded.</summary>
        static void OpenChapter()
        {
            // Everything is saved before LoadScene so that the values are in place when the
            // chapter scene's scripts start.
            LogIn(NewUser());
            UserPreferences.SaveApiEndPoint(Server.Url + "/chaptertopics/list/withindex/by/chapterId?chapterId");
            // Copies the token that the log-in left under the SavedAuthToken key into
            // UserPreferences.
            UserPreferences.SaveAuthToken(PlayerPrefs.GetString("SavedAuthToken"));
            UserPreferences.SaveChapterId(Scenes.BiologyChapterId);
            UserPreferences.SaveBookId(Scenes.BiologyBookId);
            SceneManager.LoadScene(Scenes.BiologyChapter);
            // Three seconds lets the scene load and its opening fades finish before the first
            // asserts.
            Player.Run(3f);
        }

        /// <summary>Ends the world's objects as a scene unload does, so their static event handlers go with them.</summary>
        public void Dispose()
        {
            // Only roots are destroyed, since children go with them; inactive objects are included
            // so that hidden sections go too.
            foreach (var go in Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(t => t.parent == null))
                Object.Destroy(go.gameObject);
            // One frame lets the queued destructions take effect before the next test builds its
            // world.
            Player.Step();
        }

        [Fact] // J-D-12, J-D-11, J-E-2, J-E-24, J-D-10
        public void ABottomTabFadesTheOldSectionOutAndBringsTheNewOneInThroughItsCamera()
        {
            OpenChapter();
            Assert.Equal(Scenes.BiologyChapter, Active);
            Assert.Equal((100, 10, 10), (Priority("Camera1"), Priority("Camera2"), Priority("Camera3")));
            Assert.True(Shown("AnimationSliderControl") && Shown("Hint") && Label("Model1").gameObject.activeSelf);
            Assert.Equal((1f, 2000), (Material("Model1").color.a, Material("Model1").renderQueue));
            Assert.Equal((0f, 3000), (Material("Model2").color.a, Material("Model2").renderQueue));
            Assert.False(Outline("Model2").enabled || Label("Model2").gameObject.activeSelf || Shown("ToggleSubsections"));

            // Clicking tab 2 swaps camera priorities and the outlines at once, before any fade has
            // run.
            User.Click("2");
            Assert.Equal((10, 100, 10), (Priority("Camera1"), Priority("Camera2"), Priority("Camera3")));
            Assert.False(Outline("Model1").enabled);
            Assert.True(Outline("Model2").enabled && Label("Model2").gameObject.activeSelf);
            // The page info is read straight after the click, before any frame has run.
            Assert.Equal((3, 2), SectionPageSyncManager.GetCurrentPageInfo());
            // At 0.6 s the old label and the hint are gone and the new label is fully opaque, but
            // the first section's slider is still shown.
            Player.Run(0.6f);
            Assert.False(Label("Model1").gameObject.activeSelf || Shown("Hint"));
            Near(1f, Label("Model2").color.a);
            Assert.Contains(User.VisibleTexts(), t => t.go == Label("Model2").gameObject && t.text == "m_Labels");
            Assert.True(Shown("AnimationSliderControl"));
            Assert.False(Shown("ToggleSubsections") || Shown("DropdownBehavior"));
            // By 1.1 s in all, the slider has given way to section 2's sub-sections and drop-down,
            // and the two models have swapped alpha and render queue.
            Player.Run(0.5f);
            Assert.False(Shown("AnimationSliderControl"));
            Assert.True(Shown("ToggleSubsections") && Shown("DropdownBehavior"));
            Assert.Equal((0f, 3000), (Material("Model1").color.a, Material("Model1").renderQueue));
            Assert.Equal((1f, 2000), (Material("Model2").color.a, Material("Model2").renderQueue));
        }

        [Fact] // J-D-12, J-A-52
        public void LeavingASectionHidesItsSubMenuAndPutsItsCameraBack()
        {
            OpenChapter();
            // 200 px at 0.5 degrees a pixel is 100 degrees of yaw; the camera's offset (0, 0, -10)
            // from (20, 0, 0) becomes (-10 sin 80°, 0, 10 cos 80°), roughly (-9.85, 0, 1.74).
            User.Drag("Model1", 200f, 0f);
            Player.Run(1f);
            // 200 px at 0.5 degrees a pixel: a hundred degrees round the model.
            Near(new Vector3(20f - 10f * Mathf.Sin(80f * Mathf.Deg2Rad), 0f, 10f * Mathf.Cos(80f * Mathf.Deg2Rad)), Obj("Camera1").transform.position, 0.1f);
            User.Click("2");
            Player.Run(1.1f);
            // After leaving section 1 its camera is back at its starting place, 10 units in front
            // of the model at (20, 0, 0).
            Near(new Vector3(20f, 0f, -10f), Obj("Camera1").transform.position, 0.01f);
            Assert.True(Shown("SubMenuToggleControll/m_Panel"));
            User.Click("SubButton2");
            Player.Run(0.6f);
            Assert.True(Shown("ToggleSubsections/Part2") && !Shown("ToggleSubsections/Part1"));
            Player.Run(1.5f);
            // Moving to section 3 hides section 2's sub-menu panel and shows section 3's own
            // sub-menu and the neuron.
            User.Click("3");
            Player.Run(1.1f);
            Assert.False(Shown("SubMenuToggleControll/m_Panel"));
            Assert.True(Shown("Submenu/m_Panel") && Shown("Neuron"));
        }

        [Fact] // J-D-12, J-A-52
        public void ASectionPickedAgainBeforeItsFadeOutEndsKeepsItsObjectsAndCamera()
        {
            OpenChapter();
            // Sections that dissolve for longer than the tabs stay locked after a switch.
            foreach (var data in (List<BIO_CHA_3.BiologySectionData>)Get(Find<BIO_CHA_3.BiologySequenceController>(), "m_SectionData"))
                Set(data, "m_DeactivationTime", 3f);
            User.Drag("Model1", 200f, 0f);
            Player.Run(1f);
            var at = Obj("Camera1").transform.position;
            User.Click("2");
            Player.Run(2.1f);
            User.Click("1");
            // Step sits in the loop's increment, so the first assert runs before any frame;
            // section 1's slider must stay shown for all 90 frames.
            for (int i = 0; i < 90; i++, Player.Step()) Assert.True(Shown("AnimationSliderControl"));
            // The camera keeps the place the drag left it at, within 0.1, rather than being put
            // back.
            Near(at, Obj("Camera1").transform.position, 0.1f);
        }

        [Fact] // J-B2b-21, J-B2b-22
        public void ASubSectionPickedAgainBeforeItsFadeOutEndsStaysShown()
        {
            Start("ToggleSubsections");
            Player.Run(0.6f);
            User.Click("SubButton2");
            // SubButton1 is clicked 0.2 s into Part1's fade-out; for 60 frames Part1 must stay
            // shown and Part2 never appear.
            Player.Run(0.2f);
            User.Click("SubButton1");
            for (int i = 0; i < 60; i++, Player.Step()) Assert.True(Shown("Part1") && !Shown("Part2"));
        }

        [Fact] // J-B2b-21, J-B2b-22
        public void ASubMenuButtonFadesOneSubSectionOutAndTheOtherIn()
        {
            Start("ToggleSubsections");
            Assert.True(Shown("m_Panel"));
            // Straight after Start neither part is shown yet; Part1 appears only once the 0.6 s
            // fade-in has run.
            Assert.False(Shown("Part1") || Shown("Part2") || Outline("SubModel2").enabled);
            Assert.Equal((0f, 3000), (Material("SubModel2").color.a, Material("SubModel2").renderQueue));
            Player.Run(0.6f);
            Assert.True(Shown("Part1"));
            Assert.Equal((1f, 2000), (Material("SubModel1").color.a, Material("SubModel1").renderQueue));

            User.Click("SubButton2");
            Assert.False(Outline("SubModel1").enabled);
            // Outlines switch at the click, while Part1 stays shown until its fade-out ends.
            Assert.True(Outline("SubModel2").enabled && Shown("Part1"));
            Player.Run(0.6f);
            Assert.False(Shown("Part1") || Label("SubModel1").gameObject.activeSelf);
            Assert.True(Shown("Part2") && Label("SubModel2").gameObject.activeSelf);
            Assert.Equal((0f, 3000), (Material("SubModel1").color.a, Material("SubModel1").renderQueue));
            Assert.Equal((1f, 2000), (Material("SubModel2").color.a, Material("SubModel2").renderQueue));
        }

        [Fact] // J-D-18
        public void TheNeuronSubMenuShowsItsPartAndPlaysTheTimeline()
        {
            Start("NuronSubSections");
            Assert.True(Shown("m_Panel") && Shown("Part1"));
            User.Click("NeuronButton2");
            Assert.False(Shown("Part1"));
            Assert.True(Shown("Part2"));
            // Picking the second neuron part also starts the scene's PlayableDirector.
            Assert.Equal(PlayState.Playing, Find<PlayableDirector>().state);
        }

        [Fact] // J-B2b-20
        public void TheBiologySubMenuSwitchesItsParts()
        {
            Start("SubSectionBIO");
            User.Click("SubButton2");
            Assert.False(Shown("Part1"));
            Assert.True(Shown("Part2"));
            User.Click("SubButton1");
            Assert.True(Shown("Part1"));
            Assert.False(Shown("Part2"));
        }

        [Fact] // J-E-25
        public void TheTransparencyButtonsFadeTheModelOutAndBackToOpaque()
        {
            Start("MatarialTransparentController");
            User.Click("DeactivatedMeshRenderer");
            Player.Run(1f);
            // One second is enough for the fade-out to reach alpha 0 and the transparent queue,
            // and for the fade-in to reach the opaque queue.
            Assert.Equal((0f, 3000), (Material("Model").color.a, Material("Model").renderQueue));
            User.Click("ActivatedMeshRenderer");
            Player.Run(1f);
            Assert.Equal((1f, 2000), (Material("Model").color.a, Material("Model").renderQueue));
        }

        [Fact] // J-D-3
        public void TheAnimationSliderFollowsSeeksAndThePlayButtonPauses()
        {
            Start("AnimationSliderControl");
            // After 0.5 s of playing, the slider reads 0.5.
            Player.Run(0.5f);
            Near(0.5f, Slider("slider"), 0.02f);
            // Seeking to 0.2, then 0.25 s of play, gives 0.45.
            User.Slide("slider", 0.2f);
            Player.Run(0.25f);
            Near(0.45f, Slider("slider"), 0.02f);
            User.Click("toggleButton");
            Assert.True(Shown("playImage") && !Shown("pauseImage"));
            // While paused the slider must not move at all over a whole second, hence the exact
            // compare.
            float paused = Slider("slider");
            Player.Run(1f);
            Assert.Equal(paused, Slider("slider"));
            // Sliding while paused still seeks the animator, to normalized time 0.8.
            User.Slide("slider", 0.8f);
            Near(0.8f, Find<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
            User.Click("toggleButton");
            // After resuming, 0.1 s of play takes the slider from 0.8 past 0.85.
            Player.Run(0.1f);
            Assert.True(Slider("slider") > 0.85f && Shown("pauseImage"));
            // Disabling the control resets the slider and normalized time to 0 and the animator
            // speed to 1.
            Find<AnimationSliderControl>().enabled = false;
            Assert.Equal((0f, 0f, 1f), (Slider("slider"), Find<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, Find<Animator>().speed));
        }

        [Fact] // J-D-9
        public void TheSequenceShowsItsStepsOneByOneAndItsSliderFollows()
        {
            Start("SequentialObjectDisplayer");
            Assert.False(Shown("Step1"));
            Player.Run(1.2f);
            Assert.True(Shown("Step1") && !Shown("Step2"));
            // The slider is elapsed time over 5.5 s: 1.2 / 5.5 ≈ 0.218.
            Near(1.2f / 5.5f, Slider("progressSlider"), 0.01f);
            Player.Run(1.5f);
            Assert.True(Shown("Step2"));
            // At 2.7 s Step1 and Step2 are crossfading, with alphas near 0.6 and 0.4.
            Near(0.6f, Obj("Step1").GetComponent<CanvasGroup>().alpha, 0.05f);
            Near(0.4f, Obj("Step2").GetComponent<CanvasGroup>().alpha, 0.05f);
            Player.Run(0.5f);
            Assert.False(Shown("Step1"));
            User.Click("pauseResumeButton");
            float at = Slider("progressSlider");
            Player.Run(2f);
            // Paused for 2 s, the slider stays exactly where it was and Step3 never shows.
            Assert.Equal(at, Slider("progressSlider"));
            Assert.True(Shown("resumeImage") && !Shown("pauseImage") && Shown("Step2") && !Shown("Step3"));
            User.Click("pauseResumeButton");
            // Three seconds after resuming, Step1 is shown again and Step3 is not.
            Player.Run(3f);
            Assert.True(Shown("Step1") && !Shown("Step3"));
        }

        [Fact] // J-D-9
        public void TheSequenceSkipsAnEmptySlotInItsTimingToo()
        {
            // A null slot is put first in the sequence before it starts; Step1 still shows at 1.2
            // s and the slider still reads 1.2 / 5.5, so the empty slot adds no time.
            Start("SequentialObjectDisplayer", () => Find<SequentialObjectDisplayer>().objectsToDisplay = Find<SequentialObjectDisplayer>().objectsToDisplay.Prepend(null).ToArray());
            Player.Run(1.2f);
            Assert.True(Shown("Step1"));
            Near(1.2f / 5.5f, Slider("progressSlider"), 0.01f);
        }

        [Fact] // J-D-7
        public void TheDropDownShowsOnlyThePickedGroup()
        {
            Start("DropdownBehavior");
            // Option 0 is the Select entry, so picks 1 and 2 choose GroupA and GroupB.
            Assert.Equal(new[] { "Select", "A", "B" }, Find<TMP_Dropdown>().options.Select(o => o.text));
            Assert.False(Shown("GroupA") || Shown("GroupB"));
            User.Pick("dropdown", 2);
            Assert.True(Shown("GroupB") && !Shown("GroupA"));
            User.Pick("dropdown", 1);
            Assert.True(Shown("GroupA") && !Shown("GroupB"));
            // Disabling the drop-down's object hides both groups.
            Find<DropdownBehavior>().gameObject.SetActive(false);
            Assert.False(Shown("GroupA") || Shown("GroupB"));
        }

        [Fact] // J-D-6
        public void TheCurvesBendFromTheStartToEachEndWithASignAlongTheChord()
        {
            Start("BIO_CHA_2.DrawLine");
            var line = Obj("Line_1").GetComponent<LineRenderer>();
            // The curve has 20 points from (0, 0, 0) to (4, 0, 0); point 9 sits at t = 9/19.
            Assert.Equal(20, line.positionCount);
            Near(Vector3.zero, line.GetPosition(0));
            Near(new Vector3(4f, 0f, 0f), line.GetPosition(19));
            // The control point is the midpoint raised by curveOffset x curveFactor = (0, 0.5, 0); t = 9/19.
            float t = 9f / 19f;
            // This is the quadratic Bézier with control point (2, 0.5, 0); it reduces to x = 4t ≈
            // 1.895 and y = t(1 - t) ≈ 0.249.
            Near(new Vector3(2f * (1 - t) * t * 2f + t * t * 4f, 2f * (1 - t) * t * 0.5f, 0f), line.GetPosition(9));
            Near(new Vector3(0f, 4f, 0f), Obj("DirectionSign_2").transform.position);
            // The second sign sits at (0, 4, 0), turned 90 degrees about z.
            Near(90f, Obj("DirectionSign_2").transform.eulerAngles.z, 0.01f);
            Find<BIO_CHA_2.DrawLine>().showDirectionSign = false;
            // One frame lets the script react to showDirectionSign turning off and hide both
            // signs.
            Player.Step();
            Assert.False(Shown("DirectionSign_1") || Shown("DirectionSign_2"));
        }

        [Fact] // J-D-15
        public void TheHelixStrandsTurnOppositeEachOtherAtTheirSpeedInDegrees()
        {
            Start("DnaHelixGenerator");
            var one = Obj("strand1").GetComponent<LineRenderer>();
            var two = Obj("strand2").GetComponent<LineRenderer>();
            Assert.Equal(100, one.positionCount);
            // Angle is the yaw of strand 1's first point in the x-z plane, in degrees.
            float Angle() => Mathf.Atan2(one.GetPosition(0).z, one.GetPosition(0).x) * Mathf.Rad2Deg;
            float before = Angle();
            Player.Run(1f);
            // The change is wrapped into -180 to 180: a raw change of -310 gives ((-310 + 540) %
            // 360) - 180 = 50, so one second at 50 degrees a second is accepted either way.
            Near(50f, ((Angle() - before) % 360f + 540f) % 360f - 180f, 0.01f);
            // Strand 2's point 30 equals strand 1's point 30 mirrored through the origin and
            // raised by 2 × 30 × 0.5 = 30.
            Near(-one.GetPosition(30), two.GetPosition(30) - new Vector3(0f, 2f * 30 * 0.5f, 0f));
        }

        [Fact] // J-D-44
        public void ClickingTheDnaPulsesItGreenAndSpawnsShortLivedParticles()
        {
            Start("TargetDNASelection");
            User.Click("DNA");
            Player.Run(0.2f);
            // At 0.2 s the DNA is scaled above 1.1, its red channel is below 0.5 and a Highlight
            // clone is a child of it.
            Assert.True(Obj("DNA").transform.localScale.x > 1.1f);
            Assert.True(Material("DNA").color.r < 0.5f);
            Assert.NotNull(Obj("DNA").transform.Find("Highlight(Clone)"));
            // By 1.2 s the pulse has ended: unit scale, white and no clone left.
            Player.Run(1f);
            Near(Vector3.one, Obj("DNA").transform.localScale);
            Assert.Equal(Color.white, Material("DNA").color);
            Assert.Null(Obj("DNA").transform.Find("Highlight(Clone)"));
        }

        [Fact] // J-A-52
        public void ThePannerOrbitsZoomsAndPansWithinItsLimits()
        {
            Start("CameraPanner");
            var cam = Find<CinemachineCamera>();
            // 100 px at 0.5 degrees a pixel is a 50-degree orbit; the distance stays 10 while x
            // goes negative.
            User.Drag("Model", 100f, 0f);
            Player.Run(2f);
            Near(10f, cam.transform.position.magnitude, 0.01f);
            Assert.True(cam.transform.position.x < -1f);
            User.Scroll("Model", 0f, 1f);
            Player.Run(2f);
            // One scroll step gives a field of view of 30, and ten steps stop at the lower limit
            // of 10.
            Near(30f, cam.Lens.FieldOfView, 0.01f);
            User.Scroll("Model", 0f, 10f);
            Player.Run(2f);
            Near(10f, cam.Lens.FieldOfView, 0.01f);
            // The extra argument 1 makes this drag pan; 1000 px only reaches the offset limit of
            // -2 in y.
            User.Drag("Model", 0f, 1000f, 1);
            Assert.Equal(-2f, cam.GetComponent<CinemachinePositionComposer>().TargetOffset.y, 3);
        }

        [Fact] // J-A-52
        public void ThePannerWithAYawLimitTurnsOnFromAStartFacingWest()
        {
            Start("CameraPanner", () =>
            {
                var panner = Find<Script.NewInputSystem.CameraPanner>();
                panner.limitHorizontalRotation = true;
                // Placed at (10, 0, 0), the camera starts at yaw -90 with the yaw limit on.
                panner.transform.position = new Vector3(10f, 0f, 0f);
            });
            User.Drag("Model", 20f, 0f);
            Player.Run(2f);
            // 20 px at 0.5 degrees a pixel: from yaw -90 to -80.
            Near(new Vector3(10f * Mathf.Cos(10f * Mathf.Deg2Rad), 0f, -10f * Mathf.Sin(10f * Mathf.Deg2Rad)), Obj("CameraPanner").transform.position, 0.01f);
        }

        [Fact] // J-D-5
        public void DragZoomPansTheCameraWithinItsRectangleAndZoomsAlongZ()
        {
            Start("DragZoomBehavior");
            var cam = Obj("virtualCamera").transform;
            User.Scroll("DragZoomBehavior", 0f, 1f);
            // One scroll step moves the camera to -9.5 in z; twenty steps stop at -5.
            Near(-9.5f, cam.position.z);
            User.Scroll("DragZoomBehavior", 0f, 20f);
            Near(-5f, cam.position.z);
            User.Drag("DragZoomBehavior", 600f, 0f);
            // A 600 px drag stops at the pan rectangle's edge, x = -1.
            Near(-1f, cam.position.x, 0.02f);
        }

        [Fact] // J-D-5
        public void DragZoomDoesNotJumpWhenTheFingerLeftFromAPinchMoves()
        {
            Start("DragZoomBehavior");
            // No gesture of StandIn.User lifts one of two fingers, so the frames' touches are queued as the screen gives them.
            var queue = typeof(Input).GetMethod("QueueTouches", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            void Touches(params (int id, float x, TouchPhase phase)[] fingers)
            {
                queue.Invoke(null, new object[] { fingers.Select(f => new Touch { fingerId = f.id, position = new Vector2(f.x, 300f), phase = f.phase }).ToArray() });
                Player.Step();
            }
            // Finger 0 touches, finger 1 joins it, finger 0 lifts, then finger 1 moves 10 px; the
            // camera must stay at x = 0.
            Touches((0, 100f, TouchPhase.Began));
            Touches((0, 100f, TouchPhase.Stationary), (1, 400f, TouchPhase.Began));
            Touches((0, 100f, TouchPhase.Ended), (1, 400f, TouchPhase.Stationary));
            Touches((1, 410f, TouchPhase.Moved));
            Near(0f, Obj("virtualCamera").transform.position.x);
        }

        [Fact] // J-D-8
        public void MaterialFadeButtonsHideTheModelBelowAFifthAndEndAFadeInOpaque()
        {
            Start("MaterialFade");
            var material = Material("Model");
            int started = 0, completed = 0;
            // Counting the static events checks that each fade raises one start and one
            // completion.
            MaterialFade.instance.OnTweenStarted += () => started++;
            MaterialFade.instance.OnTweenCompleted += () => completed++;
            User.Click("FadeOut");
            Player.Run(1.1f);
            // After the fade-out the model is transparent, hidden, and has raised one start and
            // one completion.
            Assert.Equal((0f, 3000, false, 1, 1), (material.color.a, material.renderQueue, Shown("Model"), started, completed));
            User.Click("FadeIn");
            Player.Run(1.1f);
            // After the fade-in it is opaque and shown again, with a second completion.
            Assert.Equal((1f, 2000, true, 2), (material.color.a, material.renderQueue, Shown("Model"), completed));
        }

        [Fact] // J-D-4
        public void TheCarbonDioxideLabelShowsItsSubscript()
        {
            Start("DisplayCO2");
            // The label must hold the Unicode subscript two character, not a plain 2.
            Assert.Equal("CO₂", Find<DisplayCO2>().textMeshProUI.text);
        }
    }
}
