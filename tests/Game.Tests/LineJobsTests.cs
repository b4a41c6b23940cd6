/*
 * Tests the drawing board, its colour and size panels, and a set of line and scrolled-material
 * components. Each scene is started, fed simulated clicks, drags and swipes, stepped frame by
 * frame, and then read back through texture pixels, line positions, widths, colours and material
 * offsets. Pixel checks treat a drag from the centre as moving through texels around 512,512.
 * Scroll and shrink expectations count frames of 1/60 s, for example 61 frames for the first
 * second and 31 for the first half second.
 */
using System.Linq;
using Drawing;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The jobs of the drawing board, the lines and the scrolled materials, each started as the host starts it.</summary>
    public class LineJobsTests
    {
        /// <summary>
        /// Compares each axis separately with the default 1e-3 tolerance.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
        static void Near(Vector3 expected, Vector3 actual) { Near(expected.x, actual.x); Near(expected.y, actual.y); Near(expected.z, actual.z); }

        /// <summary>The drawing's pixels; the surface is 1024 px square on a 1024 texture, so a pixel of the screen is a texel.</summary>
        static Texture2D Drawing => (Texture2D)Find<DrawingCanvas>().drawSurface.texture;
        /// <summary>Turns the pen on; the click's release shows a frame later, before the next press.</summary>
        static void Pen()
        {
            User.Click("penButton");
            Player.Step();
        }

        static LineRenderer Line(string name) => Go(name).GetComponent<LineRenderer>();
        /// <summary>The colour panel and the size panel.</summary>
        static GameObject Panel(int i) => Find<DrawingCanvas>().panels[i];

        [Fact] // J-E-12
        public void ThePenDrawsASoftCyanStrokeWhereTheMouseMoves()
        {
            Start("DrawingCanvas");
            // The drawing surface stays hidden until the pen is chosen.
            Assert.False(Find<DrawingCanvas>().drawSurface.gameObject.activeSelf);
            Pen();
            // Green marks the active tool.
            Assert.Equal(Color.green, Go("penButton").GetComponent<Image>().color);
            // A 100 px drag right from the centre leaves cyan (0,1,1) at 512,512, with paint out
            // to 612. Paint reaches 9 px above the line but not 10, and stops before 11 px past
            // the stroke's end.
            User.Drag("drawSurface", 100f, 0f);
            var centre = Drawing.GetPixel(512, 512);
            Near(0f, centre.r, 0.01f);
            Near(1f, centre.g, 0.01f);
            Near(1f, centre.b, 0.01f);
            Assert.True(centre.a > 0.7f);
            Assert.True(Drawing.GetPixel(612, 512).a > 0f);
            Assert.True(Drawing.GetPixel(560, 521).a > 0f);
            Assert.Equal(0f, Drawing.GetPixel(560, 522).a);
            Assert.Equal(0f, Drawing.GetPixel(623, 512).a);
        }

        [Fact] // J-E-12
        public void EraseClearsUnderTheBrushClearWipesAllAndThePenTogglesOff()
        {
            Start("DrawingCanvas");
            Pen();
            User.Drag("drawSurface", 100f, 0f);
            // Erasing over the first 50 px clears around 540. Paint at 600 stays because it is
            // beyond where the eraser passed.
            User.Click("eraseButton");
            Assert.Equal(Color.green, Go("eraseButton").GetComponent<Image>().color);
            User.Drag("drawSurface", 50f, 0f);
            Assert.Equal(0f, Drawing.GetPixel(540, 512).a);
            Assert.True(Drawing.GetPixel(600, 512).a > 0f);
            // Clear wipes the whole texture whatever tool is active.
            User.Click("clearButton");
            Assert.Equal(0f, Drawing.GetPixel(600, 512).a);
            // A second pen click turns the pen off: the button goes back to white and the surface
            // is hidden again.
            User.Click("penButton");
            Assert.Equal(Color.white, Go("penButton").GetComponent<Image>().color);
            Assert.False(Find<DrawingCanvas>().drawSurface.gameObject.activeSelf);
        }

        [Fact] // J-E-12
        public void AFingerDrawsTooAndAPointerHeldStillPaintsNothingElsewhere()
        {
            Start("DrawingCanvas");
            Pen();
            // A touch swipe upward paints as well, reaching 512,612.
            User.Swipe("drawSurface", 0f, 100f);
            Assert.True(Drawing.GetPixel(512, 612).a > 0f);
            // A zero-length drag must leave no stray paint, checked at the far corner 0,0.
            User.Drag("drawSurface", 0f, 0f);
            Assert.Equal(0f, Drawing.GetPixel(0, 0).a);
        }

        [Fact] // J-E-13
        public void ColourAndSizeButtonsSetTheBrushAndCloseTheirPanels()
        {
            Start("ColorManager");
            // Choosing Color1 tints the colour button blue and closes the colour panel. Size0
            // likewise closes the size panel.
            User.Click("buttonColor");
            User.Click("Color1");
            Assert.Equal(Color.blue, Go("buttonColor").GetComponent<Image>().color);
            Assert.False(Panel(0).activeSelf);
            User.Click("penSizeButton");
            User.Click("Size0");
            Assert.False(Panel(1).activeSelf);
            Pen();
            // The new brush paints blue (b 1, g 0) and thinner, reaching 4 px above the line but
            // not 5.
            User.Drag("drawSurface", 100f, 0f);
            var stroke = Drawing.GetPixel(560, 512);
            Near(1f, stroke.b, 0.01f);
            Near(0f, stroke.g, 0.01f);
            Assert.True(Drawing.GetPixel(560, 516).a > 0f);
            Assert.Equal(0f, Drawing.GetPixel(560, 517).a);
        }

        [Fact] // J-E-14
        public void ToggleSystemShowsOnePanelAtATimeAndHidesItOnASecondClick()
        {
            Start("ToggleSystem");
            GameObject colours = Panel(0), sizes = Panel(1);
            // Both panels start hidden. Opening one closes the other, and clicking the open
            // panel's button again hides it.
            Assert.False(colours.activeSelf || sizes.activeSelf);
            User.Click("buttonColor");
            Assert.True(colours.activeSelf);
            User.Click("penSizeButton");
            Assert.False(colours.activeSelf);
            Assert.True(sizes.activeSelf);
            User.Click("penSizeButton");
            Assert.False(colours.activeSelf || sizes.activeSelf);
        }

        [Fact] // J-E-15
        public void DrawLineAddsAWorldPointOncePastTheThreshold()
        {
            Start("DrawLine");
            // A 5.4 px drag stays under the threshold, so no point is added.
            User.Drag("DrawLine", 5.4f, 0f);
            Assert.Equal(0, Line("DrawLine").positionCount);
            // A 216 px drag adds 10 points 0.2 world units apart, from x = 0.2 to 2.0.
            User.Drag("DrawLine", 216f, 0f);
            Assert.Equal(10, Line("DrawLine").positionCount);
            Near(new Vector3(0.2f, 0f, 0f), Line("DrawLine").GetPosition(0));
            Near(new Vector3(2f, 0f, 0f), Line("DrawLine").GetPosition(9));
        }

        [Fact] // J-E-17
        public void DynamicLineRenderJoinsItsTwoPoints()
        {
            Start("DynamicLineRender");
            var line = Find<DynamicLineRender>().lineRenderer;
            // The line has two positions. Index 1 follows the object named Point1 and is read
            // again each frame.
            Assert.Equal(2, line.positionCount);
            Near(Vector3.zero, line.GetPosition(0));
            Near(new Vector3(1, 0, 0), line.GetPosition(1));
            Go("Point1").transform.position = new Vector3(-4, 5, 6);
            Player.Step();
            Near(new Vector3(-4, 5, 6), line.GetPosition(1));
        }

        [Fact] // J-E-17
        public void DynamicLineRenderWithoutALineDrawsWithItsOwnOfWidthPointOne()
        {
            // With no renderer assigned, the component uses the LineRenderer on its own object,
            // set to width 0.1 and two points.
            Start("DynamicLineRender", () => Find<DynamicLineRender>().lineRenderer = null);
            var own = Line("DynamicLineRender");
            Assert.Same(own, Find<DynamicLineRender>().lineRenderer);
            Assert.Equal(0.1f, own.startWidth);
            Assert.Equal(2, own.positionCount);
        }

        [Fact] // J-E-18
        public void LinePositionHandlerFollowsItsPoints()
        {
            Start("LinePositionHandler");
            // Moving Point1 updates the middle of the three positions after one frame, while the
            // third stays at (2,0,0).
            Go("Point1").transform.position = new Vector3(1, 3, 0);
            Player.Step();
            var line = Line("LinePositionHandler");
            Assert.Equal(3, line.positionCount);
            Near(new Vector3(1, 3, 0), line.GetPosition(1));
            Near(new Vector3(2, 0, 0), line.GetPosition(2));
        }

        [Fact] // J-E-19
        public void LineUpdaterDrawsThreePointsAndLiftsTheLabelAboveTheFirstSegment()
        {
            Start("LineUpdater");
            var updater = Find<LineUpdater>();
            Assert.Equal(3, updater.lineRenderer.positionCount);
            Near(new Vector3(1, 0, 0), updater.lineRenderer.GetPosition(1));
            Near(new Vector3(2, 0, 0), updater.lineRenderer.GetPosition(2));
            // The label sits at the first segment's midpoint, (0.5, 0), raised 0.2 in y.
            Near(new Vector3(0.5f, 0.2f, 0), updater.radiusLabel.transform.position);
        }

        [Fact] // J-E-20
        public void Linerender3dWidensWithTheCamerasDistance()
        {
            Start("Linerender3d");
            var line = Line("Linerender3d");
            Near(new Vector3(1, 0, 0), line.GetPosition(1));
            // The camera is 10 units from the start point: 0.05 x 10 x 0.1.
            Near(0.05f, line.startWidth);
            Near(0.05f, line.endWidth);
            Assert.Equal(Color.white, line.startColor);
        }

        [Fact] // J-E-21
        public void ConnectPointsDrawsASegmentFromEachPointToTheTarget()
        {
            Start("ConnectPointsWithLineRenderer");
            // Positions come in pairs of a point and then the target. With the target at (0,2,0),
            // indices 1 and 3 are the target and index 2 is the second point, (1,0,0).
            Go("target").transform.localPosition = new Vector3(0, 2, 0);
            Player.Step();
            var line = Line("ConnectPointsWithLineRenderer");
            Assert.Equal(4, line.positionCount);
            Near(new Vector3(1, 0, 0), line.GetPosition(2));
            Near(new Vector3(0, 2, 0), line.GetPosition(1));
            Near(new Vector3(0, 2, 0), line.GetPosition(3));
            Assert.Equal(Color.red, line.endColor);
            Assert.Equal(0.1f, line.startWidth);
        }

        [Fact] // J-E-21
        public void ConnectPointsKeepsOneMaterialFromFrameToFrame()
        {
            Start("ConnectPointsWithLineRenderer");
            // The same material instance after a frame shows it is kept rather than replaced on
            // each update.
            var material = Line("ConnectPointsWithLineRenderer").material;
            Player.Step();
            Assert.Same(material, Line("ConnectPointsWithLineRenderer").material);
        }

        [Fact] // J-E-23
        public void HalfCircleDrawsA180DegreeArcAndShrinksToThreeQuarters()
        {
            Start("HalfCircleRenderer");
            var line = Line("HalfCircleRenderer");
            // The 51 points span 0 to 180 degrees at radius 5, so index 25 is the top (0,5,0) and
            // index 50 the left end (-5,0,0).
            Assert.Equal(51, line.positionCount);
            Near(new Vector3(0, 5, 0), line.GetPosition(25));
            Near(new Vector3(-5, 0, 0), line.GetPosition(50));
            Player.Run(0.25f);
            // After 16 frames the scale has shrunk at 0.5/√3 a second: 1 − 0.2887·16/60 ≈ 0.923.
            Near(1f - 0.5f / Mathf.Sqrt(3f) * 16 / 60f, Go("HalfCircleRenderer").transform.localScale.x);
            Player.Run(1f);
            // The shrink stops at exactly 0.75 on every axis.
            Assert.Equal(Vector3.one * 0.75f, Go("HalfCircleRenderer").transform.localScale);
        }

        [Fact] // J-E-23
        public void AHalfCircleNamedWithADashFlipsToMinusPointSeven()
        {
            // A name ending in a dash makes the scale settle at -0.7 on every axis instead.
            Start("HalfCircleRenderer", () => Go("HalfCircleRenderer").name = "HalfCircleRenderer-");
            Player.Run(8f);
            Assert.Equal(Vector3.one * -0.7f, Go("HalfCircleRenderer-").transform.localScale);
        }

        [Fact] // J-E-26
        public void MaterialScrollerScrollsItsRenderersOwnMaterialAndWraps()
        {
            Start("MaterialScroller");
            var material = Go("MaterialScroller").GetComponent<MeshRenderer>().material;
            Player.Run(1f);
            // The offset grows 0.5 a second. After 61 frames it is about 0.508, and after 121
            // frames it would be 1.008, which wraps to 0.008.
            Near(0.5f * 61 / 60f, material.mainTextureOffset.x);
            Player.Run(1f);
            Near(0.5f * 121 / 60f - 1f, material.mainTextureOffset.x);
        }

        [Fact] // J-E-27
        public void TextureScrollerScrollsACopyOfTheOverlayInAnExtraSlot()
        {
            Start("TextureScroller");
            Player.Run(0.5f);
            var overlay = Find<TextureScroller>().overlayMaterial;
            var slots = Go("TextureScroller").GetComponent<MeshRenderer>().materials;
            Assert.Equal(2, slots.Length);
            Assert.StartsWith("overlay", slots[1].name);
            // Only the overlay copy in the second slot scrolls, by 31·0.5/60 ≈ 0.258. The base
            // slot and the original overlay asset stay at zero.
            Near(0.5f * 31 / 60f, slots[1].mainTextureOffset.x);
            Assert.Equal(Vector2.zero, slots[0].mainTextureOffset);
            Assert.Equal(Vector2.zero, overlay.mainTextureOffset);
        }

        [Fact] // J-E-27
        public void WithoutOverlayTheBaseScrollsWithinZeroToOneAndTilesOnlyWhenTilingIsOn()
        {
            Start("TextureScroller", () =>
            {
                Find<TextureScroller>().overlayMaterial = null;
                Find<TextureScroller>().scrollSpeedX = 1.5f;
            });
            var scroller = Find<TextureScroller>();
            var material = Go("TextureScroller").GetComponent<MeshRenderer>().material;
            // At speed 1.5, 61 frames give 1.525, which wraps to 0.525. The tiling value of 3 is
            // stored, but the scale stays 1 until IsTiling turns tiling on, after which it is (3,
            // 6).
            scroller.SetTilingValue(3f);
            Player.Run(1f);
            Assert.Single(Go("TextureScroller").GetComponent<MeshRenderer>().materials);
            Near(1.5f * 61 / 60f - 1f, material.mainTextureOffset.x);
            Assert.Equal(Vector2.one, material.mainTextureScale);
            scroller.IsTiling();
            Player.Step();
            Assert.Equal(new Vector2(3f, 6f), material.mainTextureScale);
        }

        [Fact] // J-E-27
        public void SetMaterialReplacesTheOverlayInTheLastSlotAndNullTakesItOff()
        {
            // Materials are named so their slots can be checked. The Split below drops anything
            // after the first space in a slot's name.
            static Material Made(string name) => new Material(Shader.Find("Standard")) { name = name };
            Start("TextureScroller", () => Go("TextureScroller").GetComponent<MeshRenderer>().materials = new[] { Made("a"), Made("b") });
            var renderer = Go("TextureScroller").GetComponent<MeshRenderer>();
            // SetMaterial appends the overlay after the existing slots.
            Find<TextureScroller>().SetMaterial(Made("water"));
            Assert.Equal(new[] { "a", "b", "water" }, renderer.materials.Select(m => m.name.Split(' ')[0]));
            // Null removes the overlay slot, and the base in slot 0 then scrolls by 30·0.5/60 =
            // 0.25.
            Find<TextureScroller>().SetMaterial(null);
            Player.Run(0.5f);
            var slots = renderer.materials;
            Assert.Equal(2, slots.Length);
            Near(0.5f * 30 / 60f, slots[0].mainTextureOffset.x);
        }

        [Fact] // J-E-27
        public void SetMaterialAddsAnOverlayToAScrollerStartedWithout()
        {
            Start("TextureScroller", () => Find<TextureScroller>().overlayMaterial = null);
            // A scroller started without an overlay gains a second slot once one is set.
            Find<TextureScroller>().SetMaterial(new Material(Shader.Find("Standard")) { name = "water" });
            Player.Run(0.5f);
            var slots = Go("TextureScroller").GetComponent<MeshRenderer>().materials;
            Assert.Equal(2, slots.Length);
            Assert.StartsWith("water", slots[1].name);
        }

        [Fact] // J-E-49
        public void GetGlobalMatrixLiteGivesTheShadersTheObjectsRotation()
        {
            Start("GetGlobalMatrixLite");
            // A rotation of 30 degrees about x and 45 about y must show up, one frame later, as a
            // pure rotation matrix under _LightMatrix.
            var turned = Quaternion.Euler(30f, 45f, 0f);
            Go("GetGlobalMatrixLite").transform.rotation = turned;
            Player.Step();
            // The shaders' globals are the stand-in's only record of what the script hands them.
            var globals = (System.Collections.Generic.Dictionary<string, Matrix4x4>)typeof(Shader)
                .GetField("globalMatrices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Equal(Matrix4x4.Rotate(turned), globals["_LightMatrix"]);
        }
    }
}
