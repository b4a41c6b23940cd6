/*
 * Play-mode tests for the chemistry lessons. They start a named scene, drive it with clicks, drags
 * and timed frames, and read back component fields, sprite colours, log lines and active flags.
 * The periodic-table tests share Table, which starts the PeriodicManager scene and runs one more
 * frame so that the element data has loaded. Several tests pass Start a setup callback that edits
 * the scene first, such as moving a container, adding a button assignment, changing a download
 * address or changing the culture. Private fields are read through Get.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanleVo;
using Pelsatix;
using Script.NewInputSystem;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The chemistry jobs: the periodic table and its data, the Daniel cell, the liquid layers, drag and drop, and the
    /// small lesson controls.</summary>
    public class ChemistryJobsTests
    {
        /// <summary>Runs a callback after every frame's Update, to watch what a drag does while it is held.</summary>
        class Probe : MonoBehaviour
        {
            /// <summary>
            /// Called from LateUpdate, which Unity runs after every Update of the frame, so it sees
            /// the position that a held drag has just set.
            /// </summary>
            public Action Each;
            void LateUpdate() => Each?.Invoke();
        }

        /// <summary>
        /// Passes when actual lies within expected ± tolerance, inclusive at both ends.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        static T On<T>(string name) where T : Component => User.Find(name).GetComponent<T>();
        static string Text(string field) => ((TMP_Text)Get(Find<DataPreviewer>(), field)).text;
        /// <summary>
        /// The highlight colour is read from the tile's "H (1)" child sprite.
        /// </summary>
        static Color Highlight(string element) => User.Find(element).transform.Find("H (1)").GetComponent<SpriteRenderer>().color;
        /// <summary>
        /// Calls HighlightElement with the same colour for both colour arguments.
        /// </summary>
        static void Tint(string element, Color colour) => Find<PeriodicManager>().HighlightElement(On<Element>(element), colour, colour);
        /// <summary>Clicks and runs the frame that shows the release, so the next press is seen on its own.</summary>
        static void Tap(string name) { User.Click(name); Player.Step(); }
        /// <summary>
        /// Alpha values of every sprite under DestroyClone, including the object's own sprite, in
        /// hierarchy order.
        /// </summary>
        static float[] Alphas() => Go("DestroyClone").GetComponentsInChildren<SpriteRenderer>().Select(r => r.color.a).ToArray();
        /// <summary>The periodic table with its data loaded from the backend.</summary>
        static void Table() { Start("PeriodicManager"); Player.Step(); }

        [Fact] // J-D-1
        public void BillboardFacingTurnsAsTheOrbitedMainCameraEvenAfterItIsReplaced()
        {
            Start("BillboardFacing");
            User.Drag("BillboardFacing", 100f, 0f);
            Player.Run(3f);
            // After a 100-pixel orbit drag and three seconds, the billboard's forward matches the
            // camera's and its yaw is near 200 degrees.
            Assert.Equal(Camera.main.transform.forward, Go("BillboardFacing").transform.forward);
            Assert.InRange(Go("BillboardFacing").transform.eulerAngles.y, 199f, 201f);
            // Destroy takes effect at the end of the frame, so a step runs before the replacement
            // camera is created.
            Object.Destroy(Camera.main.gameObject);
            Player.Step();
            // The replacement is found through its MainCamera tag; the billboard must follow it on
            // the next frame.
            new GameObject("Other Camera", typeof(Camera)) { tag = "MainCamera" }.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Player.Step();
            Assert.Equal(Camera.main.transform.forward, Go("BillboardFacing").transform.forward);
            Assert.Equal("Other Camera", Camera.main.name);
        }

        [Fact] // J-D-2
        public void AutoClaveMachineCountsUpToItsTargetsAndResetClears()
        {
            Start("AutoClaveMachine");
            var machine = Find<AutoClaveMachine>();
            User.Click("StartButton");
            // At 5.1 seconds all three readouts must have reached their targets.
            Player.Run(5.1f);
            Assert.Equal(new[] { "20 min", "121 °C", "15 psi" }, new[] { machine.timeText.text, machine.tempText.text, machine.pressureText.text });
            User.Click("ResetButton");
            // Reset must clear all three texts straight away, without a frame running.
            Assert.Equal("", machine.timeText.text + machine.tempText.text + machine.pressureText.text);
        }

        [Fact] // J-D-16
        public void ElementStateFollowsItsMeltingAndBoilingPoints()
        {
            Table();
            var bromine = On<Element>("Bromine");
            // The thresholds are worked at their edges: -8 gives solid and -7.2 gives liquid, so
            // the melting point counts as liquid. 25 gives liquid and 58.8 gives gas, so the
            // boiling point counts as gas.
            Assert.Equal(new[] { "solid", "liquid", "liquid", "gas" }, new[] { -8f, -7.2f, 25f, 58.8f }.Select(bromine.GetState));
            Assert.Equal("gas", On<Element>("Hydrogen").GetState(25f));
        }

        /// <summary>Drags the object by the screen offset that brings its centre over the world point.</summary>
        static void DragTo(string name, Vector3 point)
        {
            var cam = Camera.main;
            // The drag offset is the screen-space difference between the target point and the
            // object's current position.
            var d = cam.WorldToScreenPoint(point) - cam.WorldToScreenPoint(Go(name).transform.position);
            User.Drag(name, d.x, d.y);
            // One frame after the drop lets the snap or the return start.
            Player.Step();
        }

        [Fact] // J-D-17
        public void DraggedObjectSnapsIntoAContainerOrGlidesBack()
        {
            Start("DragDrop3D");
            DragTo("ObjectA", Go("ContainerA").transform.position);
            Assert.Equal(Go("ContainerA").transform.position, Go("ObjectA").transform.position);
            Assert.True(On<DraggableObject>("ObjectA").identifyer.activeSelf);
            DragTo("ObjectB", new Vector3(2f, 0f, 10f));
            // Right after a drop away from any container the object has not yet reached its start;
            // two seconds later it is back at (2, -2, 10).
            Assert.NotEqual(new Vector3(2f, -2f, 10f), Go("ObjectB").transform.position);
            Player.Run(2f);
            Assert.Equal(new Vector3(2f, -2f, 10f), Go("ObjectB").transform.position);
        }

        [Fact] // J-D-17
        public void DroppingOnAnOccupiedContainerSendsItsObjectBack()
        {
            Start("DragDrop3D");
            DragTo("ObjectA", Go("ContainerA").transform.position);
            // The point (-1.2, 2, 9) is expected to count as a drop on ContainerA, which already
            // holds ObjectA.
            DragTo("ObjectB", new Vector3(-1.2f, 2f, 9f));
            Player.Run(2f);
            Assert.Equal(Go("ContainerA").transform.position, Go("ObjectB").transform.position);
            // The displaced ObjectA goes back to its start at (-2, -2, 10), and its identifyer is
            // switched off.
            Assert.Equal(new Vector3(-2f, -2f, 10f), Go("ObjectA").transform.position);
            Assert.False(On<DraggableObject>("ObjectA").identifyer.activeSelf);
        }

        [Fact] // J-D-17
        public void AContainerBehindTheDraggedObjectStillTakesIt()
        {
            // The container is moved to z 11, behind the objects at z 10, so a drop must still
            // find a container that is farther from the camera.
            Start("DragDrop3D", () => Go("ContainerA").transform.position = new Vector3(-2f, 2f, 11f));
            DragTo("ObjectA", Go("ContainerA").transform.position);
            Assert.Equal(Go("ContainerA").transform.position, Go("ObjectA").transform.position);
        }

        [Fact] // J-D-17
        public void AnObjectMovedToAnotherContainerIsNotSentBackByTheFirst()
        {
            Start("DragDrop3D");
            DragTo("ObjectA", Go("ContainerA").transform.position);
            // ObjectA moves from ContainerA to ContainerB; ContainerA must then treat itself as
            // empty.
            DragTo("ObjectA", Go("ContainerB").transform.position);
            DragTo("ObjectB", Go("ContainerA").transform.position);
            Player.Run(2f);
            Assert.Equal(Go("ContainerB").transform.position, Go("ObjectA").transform.position);
            Assert.Equal(Go("ContainerA").transform.position, Go("ObjectB").transform.position);
        }

        [Fact] // J-D-19
        public void MiddleAndBottomLayersShiftOnlyAboveTheThreshold()
        {
            Start("Bottom_Middle_Color");
            var liquid = Find<LiquidFillController_3>();
            Player.Run(1f);
            // At a rate of 0.2/60 per frame over 61 frames, the share still left is (1 -
            // 0.00333)^61 ≈ 0.816, so each channel has moved about 0.184 of the way.
            float moved = 1f - Mathf.Pow(1f - 0.2f / 60f, 61);
            Near(moved, liquid.middleColor.r);
            Near(moved, liquid.bottomColor.r);
            liquid.fillLevel = 0.5f;
            Player.Step();
            // At a fill level of 0.5, one frame is enough for both layers to return to blue.
            Assert.Equal(new[] { Color.blue, Color.blue }, new[] { liquid.middleColor, liquid.bottomColor });
            liquid.fillLevel = 1f;
            liquid.topColor = Color.red;
            // Reset restores cyan, blue and blue even though the fill level is back at 1 and the
            // top was set to red.
            Find<Bottom_Middle_Color>().Reset();
            Assert.Equal(new[] { Color.cyan, Color.blue, Color.blue }, new[] { liquid.topColor, liquid.middleColor, liquid.bottomColor });
        }

        [Fact] // J-D-20
        public void TopLayerShiftsAboveHalfFullAndReturnsBelow()
        {
            Start("ColorLerp");
            var liquid = Find<LiquidFillController_3>();
            Player.Run(1f);
            // The top's blue channel falls from 1 at the same per-frame rate, leaving about 0.816
            // after 61 frames.
            Near(Mathf.Pow(1f - 0.2f / 60f, 61), liquid.topColor.b);
            liquid.fillLevel = 0.5f;
            Player.Step();
            Assert.Equal(Color.cyan, liquid.topColor);
        }

        [Fact] // J-D-21
        public void ViewButtonsSwitchTheViewsAndTheFirstTwoClearHighlights()
        {
            Table();
            Tint("Carbon", Color.gray);
            User.Click("ElectronButton");
            var controller = Find<ButtonController>();
            // Reads the active flags of a private GameObject array on the controller, in array
            // order.
            bool[] Active(string field) => ((GameObject[])Get(controller, field)).Select(g => g.activeSelf).ToArray();
            Assert.Equal(new[] { false, true, false }, Active("buttons"));
            Assert.Equal(new[] { false, true, false, false }, Active("modelObject"));
            // The Electron view shows the second button and model and resets Carbon's highlight to
            // black.
            Assert.Equal(Color.black, Highlight("Carbon"));
            Tint("Carbon", Color.gray);
            User.Click("CompoundButton");
            Assert.Equal(new[] { false, false, true }, Active("buttons"));
            Assert.Equal(new[] { false, false, true, true }, Active("modelObject"));
            // The Compound view shows the third button and the third and fourth models, and keeps
            // Carbon's gray highlight.
            Assert.Equal(Color.gray, Highlight("Carbon"));
        }

        [Fact] // J-D-22
        public void ButtonManagerBindsTheFirstComponentsParameterlessMethodOfThatName()
        {
            Start("PeriodicManager", () =>
            {
                Button Extra(string name) => new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
                var binder = Find<ButtonManager>();
                // The setup callback adds two buttons: one bound to the filter's parameterless
                // OnClickEmptySpace, and one naming HighlightElement, which takes parameters.
                binder.assignments.Add(new ButtonManager.ButtonAssignment { button = Extra("ResetButton"), targetGameObject = Go("Filter"), methodName = "OnClickEmptySpace" });
                binder.assignments.Add(new ButtonManager.ButtonAssignment { button = Extra("TintButton"), targetGameObject = Go("PeriodicTable"), methodName = "HighlightElement" });
            });
            Assert.Contains("Bound ElectroNegativity to ElectroNegativityButton", Player.Log);
            // No log line mentions HighlightElement, so the method that takes parameters is never
            // bound.
            Assert.DoesNotContain(Player.Log, l => l.Contains("HighlightElement"));
            Tint("Carbon", Color.gray);
            User.Click("ResetButton");
            Assert.Equal(Color.black, Highlight("Carbon"));
        }

        [Fact] // J-D-23
        public void ClickOnEmptySpaceResetsTheFilterButNotOnATileOrTheUi()
        {
            Table();
            Tint("Carbon", Color.gray);
            // A click on the UI and a click on another tile must both leave the highlight in
            // place; only the background resets it.
            Tap("PropertyView");
            Tap("Helium");
            Assert.Equal(Color.gray, Highlight("Carbon"));
            Tap("Background");
            Assert.Equal(Color.black, Highlight("Carbon"));
        }

        [Fact] // J-D-24
        public void ClickedElementsDataShowsInThePreviewer()
        {
            Table();
            Tap("Hydrogen");
            Assert.Equal(new[] { "Hydrogen", "1", "0", "1", "s", "-259.16", "1312", "Nonmetal" },
                new[] { "Name", "MassNumber", "NeutronNumber", "Group", "Block", "MeltingPointCelsius", "IonizationEnergy_KJperMol", "SpecificGroup" }.Select(Text));
            Assert.Equal("Hydrogen", Find<DataPreviewer>().ElementImage.sprite.name);
        }

        [Fact] // J-D-25
        public void TrendButtonsChooseTheTrendAndOpenTheAtomicInfo()
        {
            Table();
            Tap("Hydrogen");
            var chosen = new List<string>();
            foreach (var button in new[] { "SizeButton", "IonizationButton", "ElectronAffinityButton", "ElectroNegativityButton" })
            {
                User.Click(button);
                // The chosen trend is read from the static DataPreviewer.periodicNatureSection
                // after each click.
                chosen.Add(DataPreviewer.periodicNatureSection);
            }
            Assert.Equal(new[] { "size", "ionization", "ElectronAffinity", "ElectroNegativity" }, chosen);
            Assert.True(Go("atomicInfo").activeSelf);
        }

        [Fact] // J-D-26
        public void CloneSpritesShowOnlyWhileTheCompoundViewIsChosen()
        {
            Start("DestroyClone");
            // The three sprites start fully opaque, become transparent in the Property view and
            // opaque again in the Compound view.
            Assert.Equal(new[] { 1f, 1f, 1f }, Alphas());
            Tap("PropertyButton");
            Assert.Equal(new[] { 0f, 0f, 0f }, Alphas());
            Tap("CompoundButton");
            Assert.Equal(new[] { 1f, 1f, 1f }, Alphas());
        }

        [Fact] // J-D-26
        public void CloneSpritesFollowACompoundThatStartsHidden()
        {
            // With the Compound object inactive at start, the sprites begin transparent.
            Start("DestroyClone", () => Go("Compound").SetActive(false));
            Assert.Equal(new[] { 0f, 0f, 0f }, Alphas());
            Tap("CompoundButton");
            Assert.Equal(new[] { 1f, 1f, 1f }, Alphas());
        }

        [Fact] // J-D-27
        public void ShippedElementFileParsesEveryRow()
        {
            Start("ElementDataFromSavedFile");
            var elements = Find<ElementDataFromSavedFile>().elements;
            Assert.Equal(36, elements.Count);
            // The last of the 36 rows is Krypton, with mass number 84 and 48 neutrons.
            Assert.Equal(("Krypton", 84f, 48, "Noble gas"), (elements[35].Name, elements[35].MassNumber, elements[35].NeutronNumber, elements[35].SpecificGroup));
            // No log line begins with "Warning", so every row parsed.
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("Warning"));
        }

        [Fact] // J-D-28
        public void ElementDataLoaderFetchesTheTableAndTheTilesTakeTheirRows()
        {
            Table();
            Assert.Equal(36, Find<ElementDataLoader>().elements.Count);
            Assert.Contains("CSV Loaded. Elements count: 36", Player.Log);
            var iron = On<properties>("Iron");
            // Iron's row fills its tile: mass 56, 30 neutrons, group "8", ionisation energy 762.5
            // and state "Solid".
            Assert.Equal((56f, 30, "8", 762.5f, "Solid"), (iron.MassNumber, iron.NeutronNumber, iron.Group, iron.IonizationEnergy_KJperMol, iron.StandardState));
        }

        [Fact] // J-D-28
        public void AFailedDownloadLogsAnErrorAndLeavesTheTilesEmpty()
        {
            // The setup callback points the loader at an address the server answers with 404
            // before the download starts.
            Start("ElementDataLoader", () => Find<ElementDataLoader>().csvUrl = Server.Url + "/no-such.csv");
            Player.Step();
            Assert.Contains("Error: Failed to download CSV: HTTP/1.1 404 Not Found", Player.Log);
            // After the failure the tiles keep their default values, so Iron's mass number is 0.
            Assert.Equal(0f, On<properties>("Iron").MassNumber);
        }

        [Fact] // J-D-29
        public void DriveLoaderFetchesTheTableFromItsAddress()
        {
            Start("ElementDataLoaderFromGoogleDrive");
            Player.Step();
            Assert.Contains("Loaded 36 elements from CSV.", Player.Log);
            Assert.Equal(36, ((System.Collections.IList)Get(Find<ElementDataLoaderFromGoogleDrive>(), "elements")).Count);
        }

        [Fact] // J-D-27, J-D-28
        public void ElementLoadersReadDecimalPointsOnADeviceThatWritesDecimalCommas()
        {
            // Under de-DE the comma is the decimal separator, so these values come out right only
            // if the loaders parse the point regardless of the current culture.
            Start("PeriodicManager", () => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
            Player.Step();
            Assert.Equal((-259.16f, 2.2f), (Find<ElementDataLoader>().elements[0].MeltingPointCelsius, Find<ElementDataFromSavedFile>().elements[0].ElectroNegativity_KJperMol));
            Start("ElementDataLoaderFromGoogleDrive", () => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
            Player.Step();
            Assert.Equal(-259.16f, ((List<GoogleDriveElement>)Get(Find<ElementDataLoaderFromGoogleDrive>(), "elements"))[0].MeltingPointCelsius);
        }

        [Fact] // J-D-32
        public void GrabbedObjectFollowsTheMouseAndSnapsBackOnRelease()
        {
            Start("GrabbableObject");
            var grab = Find<GrabbableObject>();
            float farthest = 0f;
            bool panning = true;
            // Every frame the probe records the largest x reached, and clears panning if the
            // camera panner is enabled while the object is held.
            grab.gameObject.AddComponent<Probe>().Each = () =>
            {
                farthest = Mathf.Max(farthest, grab.transform.position.x);
                if (grab.IsBeingGrabbed()) panning &= Find<CameraPanner>().enabled;
            };
            User.Drag("GrabbableObject", 200f, 0f);
            var start = Camera.main.WorldToScreenPoint(new Vector3(0f, 0f, 10f));
            // The farthest x must equal the world point 200 pixels right of the start, taken at
            // the start's screen depth.
            Near(Camera.main.ScreenToWorldPoint(start + new Vector3(200f, 0f, 0f)).x, farthest);
            Assert.False(panning);
            Player.Step();
            // One frame after release, the object is back at (0, 0, 10) and panning is on again.
            Assert.Equal(new Vector3(0f, 0f, 10f), grab.transform.position);
            Assert.True(Find<CameraPanner>().enabled);
        }

        [Fact] // J-D-32
        public void AnotherGrabbableKeepsPanningOffWhileOneIsDragged()
        {
            // A second grabbable is added at (3, 0, 10); while it is idle it must not turn panning
            // back on during the first one's drag.
            Start("GrabbableObject", () =>
                new GameObject("Other", typeof(BoxCollider)).AddComponent<GrabbableObject>().transform.position = new Vector3(3f, 0f, 10f));
            var grab = Go("GrabbableObject").GetComponent<GrabbableObject>();
            bool panning = false;
            grab.gameObject.AddComponent<Probe>().Each = () => panning |= grab.IsBeingGrabbed() && Find<CameraPanner>().enabled;
            User.Drag("GrabbableObject", 200f, 0f);
            Assert.False(panning);
            Player.Step();
            Assert.True(Find<CameraPanner>().enabled);
        }

        [Fact] // J-D-33
        public void AgentWalksToEachPositionAndHaltsWithinAUnit()
        {
            Start("MoveAgent");
            var walker = Find<MoveAgent>();
            Player.Run(3f);
            // The walker stops between 0.9 and 1 unit from its target, and its agent speed is set
            // to 0.
            Assert.InRange(Vector3.Distance(walker.transform.position, walker.pos[0].position), 0.9f, 1f);
            Assert.Equal(0f, walker.agent.speed);
            User.Click("NextButton");
            Player.Run(3f);
            Assert.InRange(Vector3.Distance(walker.transform.position, walker.pos[1].position), 0.9f, 1f);
            walker.MoveToSpecificPosition(3);
            walker.MoveToNextPosition();
            Assert.Equal(2, walker.currentPosIndex);
            walker.MoveToNextPosition();
            Assert.Equal(0, walker.currentPosIndex);
        }

        [Fact] // J-D-34
        public void PerformanceOptimizerAppliesItsSettingsAndRestoresThemWhenDisabled()
        {
            object Settings() => (QualitySettings.shadows, QualitySettings.antiAliasing, QualitySettings.anisotropicFiltering, QualitySettings.vSyncCount,
                Application.targetFrameRate, Time.fixedDeltaTime);
            int frameRate = Application.targetFrameRate;
            Start("PerformanceOptimizer");
            // Applied values: no shadows, no anti-aliasing, no anisotropic filtering, no vSync, 60
            // fps and a fixed step of 0.033 s.
            Assert.Equal((ShadowQuality.Disable, 0, AnisotropicFiltering.Disable, 0, 60, 0.033f), Settings());
            Find<PerformanceOptimizer>().enabled = false;
            // On disable, the other settings go back to fixed values, and the frame rate goes back
            // to the value read before the scene started.
            Assert.Equal((ShadowQuality.All, 2, AnisotropicFiltering.Enable, 1, frameRate, 0.02f), Settings());
        }

        [Fact] // J-D-36
        public void DanielCellKeepsSendingElectronsAndIons()
        {
            Start("ZnElectrodeIonGen");
            Player.Run(1.1f);
            int Count(string point) => Go(point).transform.childCount;
            // Child counts under each spawn point serve as the number of particles alive: two
            // electrons, one Zn ion, one Cl ion and no H ion at 1.1 seconds.
            Assert.Equal((2, 1, 1, 0), (Count("Electron_Gen_Point"), Count("Zn_Ion_Gen_Point"), Count("Cl_Ion_Gen_Point"), Count("H_Ion_Gen_Point")));
            Player.Run(6f);
            Assert.Equal((2, 2, 2, 1, 1), (Count("Electron_Gen_Point"), Count("Zn_Ion_Gen_Point"), Count("Cl_Ion_Gen_Point"), Count("H_Ion_Gen_Point"), Count("Na_Ion_Gen_Point")));
            Player.Run(60f);
            // Over a long run the electrons stay at two while the H ions rise to three or four.
            Assert.Equal(2, Count("Electron_Gen_Point"));
            Assert.InRange(Count("H_Ion_Gen_Point"), 3, 4);
        }

        [Fact] // J-D-37
        public void ClickedButtonTakesTheSelectedColourAndTheOthersTheRegular()
        {
            Start("buttonColorUpdate");
            User.Click("Button2");
            User.Click("Button3");
            // Only the last clicked button is green; Button2 went back to white when Button3 was
            // clicked.
            Assert.Equal(new[] { Color.white, Color.white, Color.green }, new[] { "Button1", "Button2", "Button3" }.Select(b => On<Image>(b).color));
        }

        [Fact] // J-D-39
        public void ChalcogenPanelOpensOnItsButtonAndClosesOnTheNextClick()
        {
            Start("chalcogenElementViewer");
            Tap("ChalcogenButton");
            Assert.True(Go("Chalcogen").activeSelf);
            User.Click("Chalcogen");
            // The panel closes on a plain click, without the extra frame that Tap runs.
            Assert.False(Find<chalcogenElementViewer>().Chalcogen.activeSelf);
        }

        [Fact] // J-D-40
        public void ClickingATileOpensItsWindowOnlyWhenNoneIsOpen()
        {
            Table();
            Tap("Hydrogen");
            Assert.True(Go("subWindow").activeSelf);
            // The first tile tap opens the sub-window, keeps AtomicElement hidden, points the
            // previewer at Hydrogen and scales the tile to 1.1.
            Assert.False(Find<clickElement>().AtomicElement.activeSelf);
            Assert.Same(On<properties>("Hydrogen"), Find<DataPreviewer>().properties);
            Assert.Equal(Vector3.one * 1.1f, Go("Hydrogen").transform.localScale);
            Tap("Helium");
            // A second tap while the window is open is ignored: Helium's hover is disabled, its
            // scale stays 1 and the previewer keeps Hydrogen.
            Assert.False(On<SpriteHobar>("Helium").enabled);
            Assert.Equal(Vector3.one, Go("Helium").transform.localScale);
            Assert.Same(On<properties>("Hydrogen"), Find<DataPreviewer>().properties);
            Assert.Equal("18", Go("Helium").transform.Find("Group").GetComponent<TMP_Text>().text);
        }

        [Fact] // J-D-40
        public void TileTakesTheColourOfItsHighlight()
        {
            Table();
            // Each pair is a highlight colour and the colour the tile and its "H" child must take:
            // gray stays gray, red gives black and black gives white.
            foreach (var (highlight, tile) in new[] { (Color.gray, Color.gray), (Color.red, Color.black), (Color.black, Color.white) })
            {
                Tint("Sodium", highlight);
                Player.Step();
                Assert.Equal(tile, On<SpriteRenderer>("Sodium").color);
                Assert.Equal(tile, Go("Sodium").transform.Find("H").GetComponent<SpriteRenderer>().color);
            }
        }

        [Fact] // J-D-43
        public void ContentButtonShowsTheContentAfterItsPosition()
        {
            Start("myButtons");
            Assert.True(Go("Content0").activeSelf);
            User.Click("Button2");
            Assert.Equal(2, Find<ContentManager>().CurrentPosIndex);
            // Clicking Button2 sets CurrentPosIndex to 2 and leaves only contents[2] active.
            Assert.Equal(new[] { false, false, true }, Find<ContentManager>().contents.Select(c => c.activeSelf));
        }
    }
}
