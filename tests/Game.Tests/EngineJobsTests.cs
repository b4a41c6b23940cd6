/*
 * Checks each engine-side script with one test per job. Start opens the script's scene, and an
 * optional callback prepares the fields the script reads. Player.Run or Player.Step then advance
 * time, and the asserts read transforms, active flags, returned values or Player.Log, whose lines
 * carry a level prefix such as Error: or Warning:. Expected values for time-driven motion are
 * written as rate × steps / 60, so they depend on how many 1/60 s steps each run is taken to
 * cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsatix;
using Script.MenuSceneLoad;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The jobs of the scripts that build on the engine core alone, each started as the host starts it.</summary>
    public class EngineJobsTests
    {
        /// <summary>
        /// Passes when actual lies within tolerance of expected on either side; the default 0.001
        /// suits exact arithmetic, while motion checks widen it to 0.05.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        [Fact] // J-E-30
        public void RotateSpinsAboutLocalXAtItsSpeed()
        {
            Start("Rotate");
            Player.Run(0.5f);
            // The expectation counts 31 steps of 1/60 s at 90 degrees per second for the
            // half-second run: 90 × 31 / 60 = 46.5 degrees about local x.
            Near(90f * (1f / 60f) * 31, Go("Rotate").transform.localEulerAngles.x, 0.05f);
        }

        [Fact] // J-E-30
        public void ObjectRotateSpinsEachListedObject()
        {
            Start("ObjectRotate", () =>
            {
                var target = new GameObject("spun").transform;
                // The target is created inside the callback, so the list already holds it when the
                // script starts turning things.
                Find<ObjectRotate>().objectsToRotate = new[] { target };
            });
            Player.Run(0.5f);
            // 31 steps at 100 degrees per second about world y gives 100 × 31 / 60 ≈ 51.67
            // degrees.
            Near(100f * 31 / 60f, Go("spun").transform.eulerAngles.y, 0.05f);
        }

        [Fact] // J-D-35
        public void RotateObjectTurnsBackwardsAboutY()
        {
            Start("RotateObject");
            Player.Run(1f);
            // The turn is negative, so eulerAngles wraps below 360: a one-second run of 61 steps
            // at 50 degrees per second gives 360 − 50.83 ≈ 309.17.
            Near(360f - 50f * 61 / 60f, Go("RotateObject").transform.eulerAngles.y, 0.05f);
        }

        [Fact] // J-E-28
        public void RiverScrollersJumpBackToTheStartWhenPastABound()
        {
            Start("RiverScrollers", () =>
            {
                var river = Find<RiverScrollers>();
                // The positive bound of 21 sits just one unit past the start at x = 20, so a few
                // frames of travel reach it.
                river.PositiveResetPositionX = 21f;
                river.negetiveResetPositionX = -100f;
                river.transform.position = new Vector3(20f, 1f, 0f);
            });
            Player.Run(0.45f);
            // After 28 steps at 2 units per second x is 20 + 0.933 = 20.933, still short of 21, so
            // there is no reset yet.
            Near(20f + 2f * 28 / 60f, Go("RiverScrollers").transform.position.x);
            Player.Run(0.05f);
            // Three more steps take x to about 21.03, past the bound of 21, so x returns to the
            // starting 20 while y keeps its 1.
            Near(20f, Go("RiverScrollers").transform.position.x);
            Near(1f, Go("RiverScrollers").transform.position.y);
        }

        [Fact] // J-E-29
        public void RiverTextureScrollsWrapsToTenWhenLeftOfMinusTen()
        {
            Start("RiverTextureScrolls", () =>
            {
                // At −60 per second one step moves the object a whole unit to the left.
                Find<RiverTextureScrolls>().riverSpeed = -60f;
                Go("RiverTextureScrolls").transform.position = new Vector3(-9.5f, 2f, 0f);
            });
            var p = Go("RiverTextureScrolls").transform.position;
            // The asserts run right after Start, so they rely on one step having run: x goes from
            // −9.5 to −10.5, past −10, and wraps to exactly 10, with y left at 2.
            Assert.Equal(10f, p.x);
            Assert.Equal(2f, p.y);
        }

        [Fact] // J-E-29
        public void RiverTextureScrollsAtItsDefaultSpeedWrapsToMinusTenWhenRightOfTen()
        {
            Start("RiverTextureScrolls", () => Go("RiverTextureScrolls").transform.position = new Vector3(9.99f, 2f, 0f));
            // From 9.99 a single step at the default speed crosses 10, and x wraps to exactly −10.
            Assert.Equal(-10f, Go("RiverTextureScrolls").transform.position.x);
        }

        [Fact] // J-E-45
        public void ResetFor2DViewsPutsTheObjectBackAtItsStart()
        {
            // startPos is supplied through Set, so the reset target is known without depending on
            // where the object was when the scene began.
            Start("ResetFor2DViews", () => Set(Find<ResetFor2DViews>(), "startPos", new Vector3(1, 2, 3)));
            var view = Find<ResetFor2DViews>();
            view.transform.position = new Vector3(9, 9, 9);
            view.ResetToStartPos();
            Assert.Equal(new Vector3(1, 2, 3), view.transform.position);
        }

        [Fact] // J-E-48
        public void TransformMirrorMirrorsTheChosenAxesAboutTheOffset()
        {
            Start("TransformMirror", () =>
            {
                var m = Find<TransformMirror>();
                m.mirrorY = false;
                m.offset = new Vector3(1, 0, 0);
                m.transform.position = new Vector3(0, 7, 0);
                m.target.position = new Vector3(3, 4, 5);
            });
            // Each mirrored axis becomes offset minus target, so x = 1 − 3 = −2 and z = 0 − 5 =
            // −5; y stays at the object's own 7 because mirrorY is off.
            Assert.Equal(new Vector3(-2, 7, -5), Go("TransformMirror").transform.position);
        }

        [Fact] // J-E-50
        public void TestHidesBothArraysAtStart()
        {
            // The objects are declared outside the callback so the asserts can still reach them
            // after Start returns.
            GameObject a = null, b = null;
            Start("Test", () =>
            {
                a = new GameObject("a");
                b = new GameObject("b");
                Set(Find<test.Test>(), "objects", new[] { a });
                Set(Find<test.Test>(), "Arrowobjects", new[] { b });
            });
            Assert.False(a.activeSelf);
            Assert.False(b.activeSelf);
        }

        [Fact] // J-E-51
        public void LookAtObjectFacesItsTarget()
        {
            Start("LookAtObject", () => ((Transform)Get(Find<LookAtObject>(), "lookTransform")).position = new Vector3(5, 0, 0));
            // The target lies on +x, so facing it means forward equals Vector3.right; the ==
            // operator compares the two vectors through Vector3's own operator.
            Assert.True(Go("LookAtObject").transform.forward == Vector3.right);
        }

        [Fact] // J-E-52
        public void AnchorOrbitControllerKeepsItsConstraintDistance()
        {
            Start("AnchorOrbitController", () =>
            {
                Set(Find<AnchorOrbitController>(), "anchor", new GameObject("anchor").transform);
                Go("AnchorOrbitController").transform.position = new Vector3(0, 0, 10);
            });
            var orbit = Go("AnchorOrbitController").transform;
            // The object starts 10 units from an anchor at the origin, and after Start it stands
            // at 2, the distance held by the default constraint.
            Near(2f, orbit.position.z);
            var c = Find<AnchorOrbitController>();
            c.SetConstraintMode(AnchorOrbitController.ConstraintMode.MinDistance);
            c.SetDistance(5f);
            Player.Step();
            // In MinDistance mode with a distance of 5, the next step pushes the object out from 2
            // to 5.
            Near(5f, orbit.position.z);
            orbit.position = new Vector3(0, 0, 8);
            Player.Step();
            // At 8 the object is already beyond the minimum of 5, so a step leaves it where it is.
            Near(8f, orbit.position.z);
        }

        [Fact] // J-E-52
        public void AnchorOrbitControllerWithoutAnchorLogsAndStops()
        {
            Start("AnchorOrbitController", () => Set(Find<AnchorOrbitController>(), "anchor", null));
            Assert.Contains("Error: AnchorOrbitController: No anchor assigned!", Player.Log);
            // Passes whether the script removed itself or only disabled itself.
            Assert.False(Find<AnchorOrbitController>() != null && Find<AnchorOrbitController>().enabled);
        }

        [Fact] // J-E-60
        public void WavelengthToRgbFollowsTheVisibleSpectrum()
        {
            Start("VisibleWaveLengthColorConverter");
            var c = Find<VisibleWaveLengthColorConverter>();
            Assert.Equal(new Color(0, 0, 1), c.WavelengthToRGB(440f));
            // 465 is expected to give half green on full blue, between the pure blue at 440 and
            // the outer cases.
            Assert.Equal(new Color(0, 0.5f, 1), c.WavelengthToRGB(465f));
            Assert.Equal(new Color(1, 0, 0), c.WavelengthToRGB(900f));
            // Outside the visible range the results are red above it (900) and magenta below it
            // (100).
            Assert.Equal(new Color(1, 0, 1), c.WavelengthToRGB(100f));
        }

        [Fact] // J-A-49
        public void CrossButtonLoadsTheNamedScene()
        {
            Start("CroButtonClick");
            bool built = false;
            // The scene builder is registered only after Start, so the load happens on the
            // following Step.
            Player.Scenes["menuScene"] = () => { built = true; new GameObject("menu"); };
            Find<CroButtonClick>().CrossButtonClick("menuScene");
            Player.Step();
            Assert.True(built);
            Assert.Equal("menuScene", SceneManager.GetActiveScene().name);
            // The old scene's objects are gone once the new scene is active.
            Assert.Null(Find<CroButtonClick>());
        }

        [Fact] // J-A-49
        public void LoadingAnUnknownSceneLogsAnErrorAndKeepsTheScene()
        {
            Start("CroButtonClick");
            Find<CroButtonClick>().CrossButtonClick("NoSuchScene");
            Player.Step();
            Assert.Contains(Player.Log, l => l.StartsWith("Error: Scene 'NoSuchScene' couldn't be loaded"));
            // After the failed load the button's scene is still the one in use.
            Assert.NotNull(Find<CroButtonClick>());
        }

        [Fact] // J-A-50
        public void SceneOrientationModeForcesLandscape()
        {
            Fresh();
            // Portrait is set first so that landscape afterwards can only come from the script's
            // Start.
            Screen.orientation = ScreenOrientation.Portrait;
            Start("SceneOrientationMode");
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.False(Screen.autorotateToPortrait);
            Assert.True(Screen.width > Screen.height);
        }

        [Fact] // J-A-56
        public void UserAndPdfPreferencesPersistAcrossRuns()
        {
            Fresh();
            UserPreferences.SaveApiEndPoint("http://127.0.0.1/x?chapterId=");
            UserPreferences.SaveChapterId(7);
            UserPreferences.SaveBookId(3);
            PdfPreferences.SaveChapterInfo(7, "file.pdf", 2);
            // Player.Reset reloads the saved data from DataPath, standing for a second run of the
            // app.
            Player.Reset(DataPath);
            Assert.Equal("http://127.0.0.1/x?chapterId=", UserPreferences.GetApiEndPoint());
            Assert.Equal(7, UserPreferences.GetChapterId());
            Assert.Equal(3, UserPreferences.GetBookId());
            Assert.True(PdfPreferences.HasChapter(7));
            Assert.Equal(2, PdfPreferences.GetChapterVersion(7));
            UserPreferences.ClearPreferences();
            Assert.False(UserPreferences.HasApiEndPoint());
            // ClearPreferences removes the endpoint but leaves the saved chapter id of 7.
            Assert.Equal(7, UserPreferences.GetChapterId());
        }

        [Fact] // J-A-57
        public void SectionPageSyncManagerStoresAndAnnouncesThePage()
        {
            (int, int) heard = default;
            Action<int, int> listener = (p, n) => heard = (p, n);
            SectionPageSyncManager.OnPageInfoChanged += listener;
            SectionPageSyncManager.UpdatePageInfo(4, 9);
            // The listener is removed before the asserts, so the static event doesn't keep it for
            // later tests.
            SectionPageSyncManager.OnPageInfoChanged -= listener;
            Assert.Equal((4, 9), heard);
            Assert.Equal((4, 9), SectionPageSyncManager.GetCurrentPageInfo());
        }

        [Fact] // J-C-20
        public void VectorAdditionPlacesTheObjectAtADifference()
        {
            Start("VectorAddition", () =>
            {
                var v = Find<VectorAddition>();
                v.vectorA = new GameObject("A").transform;
                v.vectorB = new GameObject("B").transform;
                v.vectorA.position = new Vector3(5, 1, 0);
                v.vectorB.position = new Vector3(2, 3, 0);
            });
            // The logged result is A − B = (5 − 2, 1 − 3, 0) = (3, −2, 0), printed with two
            // decimals.
            Assert.Contains("Resulting Position: (3.00, -2.00, 0.00)", Player.Log);
            Find<VectorAddition>().vectorA.position = new Vector3(0, 0, 4);
            Player.Step();
            // After A moves to (0, 0, 4), the next step places the object at (0 − 2, 0 − 3, 4).
            Assert.Equal(new Vector3(-2, -3, 4), Go("VectorAddition").transform.position);
        }

        [Fact] // J-C-32
        public void DropSpawnerDropsACloneNowAndEveryThreeSeconds()
        {
            Start("DropSpawner", () => Go("DropSpawner").transform.position = new Vector3(1, 5, 0));
            // One clone already exists right after Start, before any time has passed.
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Prefab(Clone)");
            Player.Run(3.05f);
            var clones = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Prefab(Clone)").ToList();
            Assert.Equal(2, clones.Count);
            // Both clones are expected at the spawner's own position, the earlier one three
            // seconds after it appeared.
            Assert.All(clones, c => Assert.Equal(new Vector3(1, 5, 0), c.position));
        }

        [Fact] // J-C-33
        public void BoatControllersSailAlongTheirAimAngle()
        {
            Start("BoatControllers", () => Set(Go("BoatControllers").GetComponent<MonoBehaviour>(), "aimAngle", 90f));
            Player.Run(1f);
            var p = Go("BoatControllers").transform.position;
            // An aim of 90 degrees keeps the boat on +x: 61 steps at 4 units per second give about
            // 4.07, with z still 0.
            Near(4f * 61 / 60f, p.x);
            Near(0f, p.z);
        }

        [Fact] // J-D-27
        public void ElementDataFromSavedFileParsesRowsAndLogsBadOnes()
        {
            const string header = "Name,Z,A,e,p,n,Group,Block,Melt,Boil,Level,EN,EA,IE,Radius,State,Specific\n";
            Start("ElementDataFromSavedFile", () => Find<ElementDataFromSavedFile>().csvFile = new TextAsset(
                header + "Hydrogen,1,1.008,1,1,0,1,s,-259.1,-252.9,1,2.2,72.8,1312,53,Gas,Nonmetal\nBroken,x,1,1,1,0,1,s,0,0,1,0,0,0,0,Gas,Nonmetal\nshort,1"));
            var elements = Find<ElementDataFromSavedFile>().elements;
            // Only the Hydrogen row becomes an element, and its mass comes from the third column,
            // 1.008.
            Assert.Single(elements);
            Assert.Equal("Hydrogen", elements[0].Name);
            Assert.Equal(1.008f, elements[0].MassNumber);
            Assert.Equal("Nonmetal", elements[0].SpecificGroup);
            Assert.Contains(Player.Log, l => l.StartsWith("Warning: Error parsing line 3: Broken"));
        }

        [Fact] // J-D-30
        public void EnableDisableSwitchesItsLists()
        {
            GameObject on = null, off = null;
            Start("EnableDisable", () =>
            {
                on = new GameObject("on");
                on.SetActive(false);
                off = new GameObject("off");
                Find<EnableDisable>().allEnable = new[] { on, null };
                Find<EnableDisable>().allDisable = new[] { off };
            });
            Find<EnableDisable>().Enable();
            Find<EnableDisable>().Disable();
            Assert.True(on.activeSelf);
            Assert.False(off.activeSelf);
        }

        [Fact] // J-D-31
        public void FollowPosSnapsOrEasesTowardTheTarget()
        {
            Start("FollowPos", () =>
            {
                var f = Find<FollowPos>();
                f.Target = new GameObject("target").transform;
                f.Target.position = new Vector3(10, 0, 0);
                f.offset = new Vector3(1, 0, 0);
            });
            // The follow point is the target minus the offset, 10 − 1 = 9; after Start's step the
            // object has eased 1/60 of the way there, 0.15.
            Near(9f / 60f, Go("FollowPos").transform.position.x);
            Find<FollowPos>().noLerp = true;
            Player.Step();
            // With noLerp set, one step snaps the object exactly onto (9, 0, 0).
            Assert.Equal(new Vector3(9, 0, 0), Go("FollowPos").transform.position);
        }

        [Fact] // J-D-38
        public void CancelButtonClosesTheSubWindow()
        {
            Start("cancelButton");
            Find<cancelButton>().cancel();
            Assert.False(Find<cancelButton>().subWindow.activeSelf);
        }

        [Fact] // J-D-41
        public void CovalentBondDrawsTheAtomsTogetherAndResetReturnsThem()
        {
            Start("covalentBond", () =>
            {
                var b = Find<covalentBond>();
                b.bonded_Left.position = new Vector3(-1, 0, 0);
                b.bonded_Right.position = new Vector3(1, 0, 0);
                b.start_Left.position = new Vector3(-5, 0, 0);
                b.start_Right.position = new Vector3(5, 0, 0);
                b.bondText.SetActive(false);
            });
            var bond = Find<covalentBond>();
            // Reset runs before bond so the atoms start from the start markers at ±5.
            bond.Reset();
            bond.bond();
            Player.Run(10f);
            Assert.True(bond.bondText.activeSelf);
            // Ten seconds is long enough for the left atom to settle within 0.01 of its bonded
            // marker at −1.
            Assert.InRange(bond.Hydrogen_Left.transform.position.x, -1.01f, -0.99f);
            bond.Reset();
            Assert.Equal(new Vector3(5, 0, 0), bond.Hydrogen_Right.transform.position);
            // Reset returns the right atom to its start marker at 5 and hides the bond text again.
            Assert.False(bond.bondText.activeSelf);
        }

        [Fact] // J-D-42
        public void ElectronControlShrinksTheElectron()
        {
            Start("electronControl");
            // Start alone leaves the electron at 0.6 on every axis.
            Assert.Equal(new Vector3(0.6f, 0.6f, 0.6f), Go("electronControl").transform.localScale);
        }
    }
}
