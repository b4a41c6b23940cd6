/*
 * Registers scene builders for the drawing and line scripts and holds their shared helpers.
 * DrawingBoard builds the board and is registered under four script names. The line scenes place
 * their points with LinePoints, which parents numbered children one unit apart along local x. The
 * scroller scenes start from ScrolledModel, a mesh object whose renderer carries its own Standard
 * material named base.
 */
using System.Collections.Generic;
using Drawing;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>Scenes for the line, drawing and scrolling scripts: the drawing board with its colour and size panels, a 2D
    /// line drawn with the mouse under an orthographic camera, lines through listed points (placed a unit apart, the 3D line's
    /// camera 10 units back), the half circle, and scrolled materials on a model's renderer.</summary>
    public static partial class Scenes
    {
        static partial void AddLines()
        {
            // All four names lead to the same board; the lambda discards the returned
            // DrawingCanvas.
            foreach (var name in new[] { "DrawingCanvas", "ColorManager", "PenSizeController", "ToggleSystem" }) Add(name, () => DrawingBoard());
            Add("DrawLine", () =>
            {
                Basics();
                // An orthographic camera at z = -10 facing +z maps screen points onto the x–y
                // plane without perspective.
                Camera.main.orthographic = true;
                Camera.main.transform.position = new Vector3(0f, 0f, -10f);
                // LineRenderer is listed before DrawLine, so it is added first. A positionCount of
                // 0 starts the line with no points.
                new GameObject("DrawLine", typeof(LineRenderer), typeof(DrawLine)).GetComponent<LineRenderer>().positionCount = 0;
            });
            Add("LinePositionHandler", () =>
            {
                Basics();
                var line = new GameObject("LinePositionHandler", typeof(LineRenderer));
                // Three points at local x = 0, 1 and 2 are set as m_PointTransforms by name; the
                // LineRenderer is on the handler's own object.
                Wiring.Set(line.AddComponent<LinePositionHandler>(), "m_PointTransforms", LinePoints(line.transform, 3));
            });
            Add("DynamicLineRender", () =>
            {
                Basics();
                var line = new GameObject("DynamicLineRender").AddComponent<DynamicLineRender>();
                // Two points at local x = 0 and 1; start and end take their GameObjects, not their
                // transforms.
                var points = LinePoints(line.transform, 2);
                (line.startPoint, line.endPoint) = (points[0].gameObject, points[1].gameObject);
            });
            Add("LineUpdater", () =>
            {
                Basics();
                var line = new GameObject("LineUpdater").AddComponent<LineUpdater>();
                // Point0, Point1 and Point2, at local x = 0, 1 and 2, fill point1 to point3 in
                // order.
                var points = LinePoints(line.transform, 3);
                (line.point1, line.point2, line.point3) = (points[0], points[1], points[2]);
            });
            Add("Linerender3d", () =>
            {
                Basics();
                var line = new GameObject("Linerender3d").AddComponent<Linerender3d>();
                // Besides the two points, the line gets the camera made by VirtualCamera at z =
                // -10.
                var points = LinePoints(line.transform, 2);
                (line.startPoint, line.endPoint, line.mainCamera) = (points[0], points[1], VirtualCamera("mainCamera", new Vector3(0f, 0f, -10f)));
            });
            Add("ConnectPointsWithLineRenderer", () =>
            {
                Basics();
                var line = new GameObject("ConnectPointsWithLineRenderer", typeof(LineRenderer));
                // With useWorldSpace false, the renderer's positions are local to this object,
                // which is also the points' parent.
                line.GetComponent<LineRenderer>().useWorldSpace = false;
                var connect = line.AddComponent<ConnectPointsWithLineRenderer>();
                connect.pointsToConnect = LinePoints(line.transform, 2);
                // With count 1, LinePoints names the child just target and places it at local x =
                // 0, the same spot as Point0.
                connect.targetPoint = LinePoints(line.transform, 1, "target")[0];
                connect.vectorColor = Color.red;
            });
            Add("HalfCircleRenderer", () =>
            {
                Basics();
                var arc = new GameObject("HalfCircleRenderer", typeof(LineRenderer));
                // The component's lineRenderer is the one created on its own object by the
                // constructor.
                arc.AddComponent<HalfCircleRenderer>().lineRenderer = arc.GetComponent<LineRenderer>();
            });
            Add("MaterialScroller", () =>
            {
                var model = ScrolledModel("MaterialScroller");
                // Both scroller scenes point the scroller at the model's own MeshRenderer, which
                // carries the base material.
                model.AddComponent<MaterialScroller>().m_TargetRenderer = model.GetComponent<MeshRenderer>();
            });
            Add("MaterialScrollers", () =>
            {
                var model = ScrolledModel("MaterialScrollers");
                model.AddComponent<MaterialScrollers>().m_TargetRenderer = model.GetComponent<MeshRenderer>();
            });
            // The overlay material is named overlay, apart from the renderer's base material.
            Add("TextureScroller", () =>
                ScrolledModel("TextureScroller").AddComponent<TextureScroller>().overlayMaterial = new Material(Shader.Find("Standard")) { name = "overlay" });
        }

        /// <summary>The drawing board: the surface, the pen, colour, size, erase and clear buttons (each tinted through its
        /// image), and the colour and size panels that the colour and size buttons open; the board is returned.</summary>
        static DrawingCanvas DrawingBoard()
        {
            var canvas = Basics();
            var board = Ui("DrawingCanvas", canvas).AddComponent<DrawingCanvas>();
            // The draw surface's RectTransform is set to 1024 by 1024.
            Part<RawImage>(board, "drawSurface", board.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(1024f, 1024f);
            // The board keeps the Images of the pen, colour and erase buttons.
            board._penImage = Part<Button>(board, "penButton", board.transform).GetComponent<Image>();
            var colour = Part<Button>(board, "buttonColor", board.transform);
            board._buttonImageColor = colour.GetComponent<Image>();
            board._eraseImageColor = Part<Button>(board, "eraseButton", board.transform).GetComponent<Image>();
            Part<Button>(board, "clearButton", board.transform);
            // penSizeButton is made with no owner and is used below by the toggle system.
            var size = Part<Button>(null, "penSizeButton", board.transform);
            var colours = Ui("colorPanel", canvas);
            var sizes = Ui("sizePanel", canvas);
            // panels lists the colour panel first and the size panel second.
            board.panels = new[] { colours, sizes };
            var colourManager = colours.AddComponent<ColorManager>();
            colourManager.drawingCanvas = board;
            colourManager.colorButtons = new[] { Part<Button>(null, "Color0", colours.transform), Part<Button>(null, "Color1", colours.transform) };
            // Colours match buttons by index: Color0 gives red and Color1 gives blue.
            colourManager.buttonColors = new[] { Color.red, Color.blue };
            var sizeController = sizes.AddComponent<PenSizeController>();
            sizeController.drawingCanvas = board;
            sizeController.brashButtons = new[] { Part<Button>(null, "Size0", sizes.transform), Part<Button>(null, "Size1", sizes.transform) };
            // Sizes match buttons by index: Size0 gives 5 and Size1 gives 20.
            sizeController.brashSizes = new[] { 5, 20 };
            var toggles = board.gameObject.AddComponent<ToggleSystem>();
            // buttons and gameObjects pair by index: the colour button with the colour panel, and
            // the size button with the size panel.
            toggles.buttons = new[] { colour, size };
            toggles.gameObjects = new[] { colours, sizes };
            return board;
        }

        /// <summary>Children of the line's object named Point0, Point1..., one unit apart along x.</summary>
        static List<Transform> LinePoints(Transform line, int count, string name = "Point")
        {
            var points = new List<Transform>();
            for (int i = 0; i < count; i++)
            {
                // With count 1 the bare name is used; otherwise the index is appended, so count 3
                // gives Point0, Point1 and Point2.
                var p = new GameObject(count == 1 ? name : name + i).transform;
                // Parenting with worldPositionStays false, then setting localPosition to i, places
                // the points at (0,0,0), (1,0,0) and (2,0,0) for three. A count of 0 returns an
                // empty list.
                p.SetParent(line, false);
                p.localPosition = new Vector3(i, 0f, 0f);
                points.Add(p);
            }
            return points;
        }

        /// <summary>A model (mesh and renderer with a base material) in a scene with a camera.</summary>
        static GameObject ScrolledModel(string name)
        {
            Basics();
            var model = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            // Each model gets a new material, so the scrollers change only this renderer's
            // material.
            model.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "base" };
            return model;
        }
    }
}
