using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Utilities;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Toggle = UnityEngine.UI.Toggle;

namespace Host
{
    /// <summary>Physics part 1, chapter 2 (vectors and motion) in the chapter frame: its UI Toolkit screen and its sections'
    /// lessons (the path on graph paper, the vector graphs with their calculators, the river crossing, the rain). The vector
    /// calculators and visualisers also start on their own, under an orthographic camera looking at the plane z = 0.</summary>
    public static partial class Scenes
    {
        /// <summary>The vectors chapter: its scene, its id at the backend and its book.</summary>
        public const string VectorsChapter = "PhysHscPart1Ch2";
        public const int VectorsChapterId = 102, VectorsBookId = 1;

        /// <summary>The nav bar's sections, named as the chapter's layouts are, then the notes.</summary>
        static readonly string[] vectorSections =
        {
            "DistanceAndDisplacement", "VectorDefinitions", "VectorAlgebra", "DotAndCrossProduct", "TripleProduct",
            "RiverCrossing", "RainAndUmbrella", "নোট",
        };

        static partial void AddVectors()
        {
            Add(VectorsChapter, () =>
            {
                var frame = Frame(VectorsChapterId, vectorSections.Length - 1);
                Camera.main.transform.position = new Vector3(0f, 0f, -10f);
                var screen = new GameObject("ChapterUIDocManager");
                screen.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("Physics/Part1/Ch2/PhysHscPart1Ch2");
                var prefabs = VectorPrefabs();
                var arrow = ArrowPrefab();
                var sections = new List<GameObject>
                {
                    GraphPaperSection(screen, prefabs),
                    VectorLessonSection<PhysCh2VectorDefinitionsController>(arrow, DefinitionsGraph),
                    VectorLessonSection<PhysCh2VectorAlgebraController>(arrow, AlgebraGraph),
                    VectorLessonSection<PhysCh2DotAndCrossProductController>(arrow, ProductGraph),
                    VectorLessonSection<PhysCh2TrippleProductController>(arrow, TripleGraph),
                    RiverSection(),
                    RainSection(),
                    new GameObject(),
                };
                for (int i = 0; i < sections.Count; i++) sections[i].name = i < sections.Count - 1 ? "ContentSection" + i : "ContentSectionNotes";
                foreach (var section in sections.Skip(1)) section.SetActive(false); // saved hidden: the screen shows one

                ChapterScreen<ChapterUIDocManager>(screen, frame, vectorSections, sections).ChapterName = VectorsChapter;
            });

            Add("VectorCalculators", () => AlgebraGraph(VectorGraph(), ArrowPrefab(), false));
            Add("VectorResolutionCalculators", () => AlgebraGraph(VectorGraph(), ArrowPrefab(), false));
            Add("VectorProductCalculators", () => ProductGraph(VectorGraph(), ArrowPrefab(), false));
            Add("VectorTripleProductCalculators", () => TripleGraph(VectorGraph(), ArrowPrefab(), false));
            Add("LineWithArrows", () => VectorArrow(VectorGraph(), ArrowPrefab(), "A", Vector3.zero, new Vector3(2f, 1f, 0f), Color.red));
            Add("CoordinateDisplayManager", () => DefinitionsGraph(VectorGraph(), ArrowPrefab(), false));
            Add("InfiniteZoomGrids", () =>
            {
                var canvas = VectorPlane();
                var cam = new GameObject("CinemachineCamera").AddComponent<CinemachineCamera>();
                cam.transform.position = Camera.main.transform.position;
                cam.Lens.OrthographicSize = 5f;
                Wiring.Set(Ui("InfiniteZoomGrids", canvas).AddComponent<InfiniteZoomGrids>(), "virtualCamera", cam);
                DraggablePoint();
            });
            Add("VectorPoint", () =>
            {
                VectorPlane();
                DraggablePoint();
            });
            Add("VectorManager", () =>
            {
                var canvas = VectorPlane();
                var manager = Ui("VectorManager", canvas).AddComponent<VectorManager>();
                manager.vectorPointPrefab = PointPrefab(VectorPrefabs());
            });
            Add("VectorUIManagers", VectorLessonMenu);
            Add("VectorOperationsVisualizers", () =>
            {
                var canvas = VectorPlane();
                var visualiser = new GameObject("VectorOperationsVisualizers").AddComponent<VectorOperationsVisualizers>();
                Vector3 a = new Vector3(2f, 0f, 0f), b = new Vector3(1f, 3f, 0f); // the vectors the buttons draw
                Part<Button>(null, "CreateVectorAddition", canvas).onClick.AddListener(() => visualiser.CreateVectorAddition(a, b));
                Part<Button>(null, "CreateDotProduct", canvas).onClick.AddListener(() => visualiser.CreateDotProduct(a, b));
                Part<Button>(null, "CreateCrossProduct", canvas).onClick.AddListener(() => visualiser.CreateCrossProduct(a, b));
            });
        }

        /// <summary>An orthographic main camera 10 units in front of the plane z = 0 (108 pixels a unit), and the canvas.</summary>
        static Transform VectorPlane()
        {
            var canvas = Basics();
            Camera.main.orthographic = true;
            Camera.main.transform.position = new Vector3(0f, 0f, -10f);
            return canvas;
        }

        /// <summary>The plane z = 0 and a graph on it for vectors.</summary>
        static Transform VectorGraph()
        {
            VectorPlane();
            return new GameObject("Graph").transform;
        }

        /// <summary>A holder kept out of the scene for the objects that scripts clone.</summary>
        static Transform VectorPrefabs()
        {
            var holder = new GameObject("VectorPrefabs");
            holder.SetActive(false);
            return holder.transform;
        }

        /// <summary>The arrowhead (a sprite, no script) that every vector's LineWithArrows tints and clones at its tip. It
        /// stays in the scene rather than in the holder: the stand-in finds no component under an inactive object, where
        /// Unity finds one on a prefab asset.</summary>
        static GameObject ArrowPrefab()
        {
            var arrow = new GameObject("Arrow");
            new GameObject("Sprite", typeof(SpriteRenderer)).transform.SetParent(arrow.transform, false);
            return arrow;
        }

        /// <summary>A vector from tail to head: the line, a sphere handle at each end, the coordinate label beside the tip
        /// and the arrowhead.</summary>
        static LineRendererControllerr VectorArrow(Transform parent, GameObject arrow, string name, Vector3 tail, Vector3 head, Color color)
        {
            var go = new GameObject(name, typeof(LineRenderer));
            go.transform.SetParent(parent, false);
            var vector = go.AddComponent<LineRendererControllerr>();
            vector.lineRenderer = go.GetComponent<LineRenderer>();
            vector.vectorColor = color;
            vector.allowZ = tail.z != 0f || head.z != 0f;
            Transform Handle(string handle, Vector3 at)
            {
                var sphere = new GameObject(handle, typeof(SphereCollider)).transform;
                sphere.GetComponent<SphereCollider>().radius = 0.25f;
                sphere.SetParent(go.transform, false);
                sphere.position = at;
                return sphere;
            }
            vector.sphere1 = Handle("sphere1", tail);
            vector.sphere2 = Handle("sphere2", head);
            var label = new GameObject("Label");
            label.transform.SetParent(go.transform, false);
            vector.coordinateText = label.AddComponent<TextMeshPro>();
            var arrows = go.AddComponent<LineWithArrows>();
            arrows.lineRenderer = vector.lineRenderer;
            arrows.arrowPrefab = arrow;
            arrows._canvas = label;
            return vector;
        }

        /// <summary>A graph of the chapter's vector sections: its vectors and a canvas for its calculators and their texts.</summary>
        static Transform VectorCanvas(Transform graph) => new GameObject("GraphCanvas", typeof(RectTransform), typeof(Canvas)).transform.Under(graph);

        static Transform Under(this Transform child, Transform parent)
        {
            child.SetParent(parent, false);
            return child;
        }

        /// <summary>One vector, and the 1D/2D/3D buttons that set how every vector's coordinates show.</summary>
        static void DefinitionsGraph(Transform graph, GameObject arrow, bool in3D)
        {
            VectorArrow(graph, arrow, "A", Vector3.zero, new Vector3(3f, 2f, in3D ? 1f : 0f), Color.red);
            Ui("CoordinateDisplayManager", VectorCanvas(graph)).AddComponent<CoordinateDisplayManager>();
        }

        /// <summary>A and B, their sum (or difference) drawn from A's tail with its add and subtract toggles, and the
        /// resolution's angle and smaller and larger magnitudes.</summary>
        static void AlgebraGraph(Transform graph, GameObject arrow, bool in3D)
        {
            float z = in3D ? 1f : 0f;
            var a = VectorArrow(graph, arrow, "A", Vector3.zero, new Vector3(2f, 1f, 0f), Color.red);
            var b = VectorArrow(graph, arrow, "B", new Vector3(-4f, -3f, 0f), new Vector3(-3f, -1f, z), Color.blue);
            var sum = VectorArrow(graph, arrow, "Result", Vector3.zero, new Vector3(3f, 3f, z), Color.green);
            var canvas = VectorCanvas(graph);
            var calculators = Ui("VectorCalculators", canvas).AddComponent<VectorCalculators>();
            Wiring.Set(calculators, "vector1", a);
            Wiring.Set(calculators, "vector2", b);
            Wiring.Set(calculators, "resultVector", sum);
            var resolution = Ui("VectorResolutionCalculators", canvas).AddComponent<VectorResolutionCalculators>();
            (resolution.vector1, resolution.vector2) = (a, b);
        }

        /// <summary>A and B with their dot and cross products written out.</summary>
        static void ProductGraph(Transform graph, GameObject arrow, bool in3D)
        {
            var products = Ui("VectorProductCalculators", VectorCanvas(graph)).AddComponent<VectorProductCalculators>();
            products.vector1 = VectorArrow(graph, arrow, "A", Vector3.zero, new Vector3(3f, 0f, 0f), Color.red);
            products.vector2 = VectorArrow(graph, arrow, "B", new Vector3(-4f, -3f, 0f), new Vector3(-3f, -1f, in3D ? 1f : 0f), Color.blue);
        }

        /// <summary>A, B and C with A · (B × C) written out; in 3D they stand along the three axes.</summary>
        static void TripleGraph(Transform graph, GameObject arrow, bool in3D)
        {
            var triple = Ui("VectorTripleProductCalculators", VectorCanvas(graph)).AddComponent<VectorTripleProductCalculators>();
            triple.vectorA = VectorArrow(graph, arrow, "A", new Vector3(-3f, 0f, 0f), new Vector3(-2f, 0f, 0f), Color.red);
            triple.vectorB = VectorArrow(graph, arrow, "B", new Vector3(0f, -3f, 0f), new Vector3(0f, -1f, 0f), Color.blue);
            triple.vectorC = in3D
                ? VectorArrow(graph, arrow, "C", new Vector3(3f, 0f, 0f), new Vector3(3f, 0f, 3f), Color.green)
                : VectorArrow(graph, arrow, "C", new Vector3(3f, 0f, 0f), new Vector3(4f, 1f, 0f), Color.green);
        }

        /// <summary>A vector lesson's section: the lesson, its 2D and 3D graphs (each with the graph's vectors and
        /// calculators), its cameras, and a placeholder for each definition its three definition buttons show.</summary>
        static GameObject VectorLessonSection<T>(GameObject arrow, Action<Transform, GameObject, bool> graph) where T : MonoBehaviour
        {
            var section = new GameObject(typeof(T).Name);
            var lesson = section.AddComponent<T>();
            foreach (var (field, in3D) in new[] { ("graph2D", false), ("graph3D", true) })
            {
                var g = new GameObject(field).transform.Under(section.transform);
                graph(g, arrow, in3D);
                Wiring.Set(lesson, field, g.gameObject);
            }
            Wiring.Set(lesson, "vectorDefinitions", new List<string> { "vectorDefinitions[0]", "vectorDefinitions[1]", "vectorDefinitions[2]" });
            return section;
        }

        /// <summary>The graph paper (a collider tagged GraphPaper across the view), the line manager with its displacement
        /// line, start and end labels and the parent of the drawn lines, the line prefab it clones for each press, and
        /// placeholders for the two definitions.</summary>
        static GameObject GraphPaperSection(GameObject screen, Transform prefabs)
        {
            var section = new GameObject("DistanceAndDisplacement");
            var paper = new GameObject("GraphPaper", typeof(BoxCollider)) { tag = "GraphPaper" };
            paper.transform.Under(section.transform);
            paper.GetComponent<BoxCollider>().size = new Vector3(16f, 9f, 0.1f);
            var manager = new GameObject("LineManager1", typeof(LineRenderer)).transform.Under(section.transform).gameObject.AddComponent<LineManager1>();
            manager.GetComponent<LineRenderer>().positionCount = 0;
            manager.chapterUIDocManagerGO = screen;
            manager.linesParent = new GameObject("Lines").transform.Under(section.transform).gameObject;
            foreach (var field in new[] { "startPointLabel", "endPointLabel" })
            {
                var label = new GameObject(field).transform.Under(manager.transform).gameObject;
                label.SetActive(false);
                Wiring.Set(manager, field, label);
            }
            var line = new GameObject("Line", typeof(LineRenderer)).transform.Under(prefabs).gameObject;
            line.AddComponent<LineDraw>().thresholdToDraw = 0.1f;
            manager.linePrefab = line;
            var path = section.AddComponent<Section1Controller>();
            (path.lineManager, path.distanceDefinition, path.displacementDefinition) = (manager, "distanceDefinition", "displacementDefinition");
            return section;
        }

        /// <summary>A model with a renderer whose texture scrolls.</summary>
        static TextureScroller ScrolledSurface(string name, Transform parent)
        {
            var surface = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer)).transform.Under(parent).gameObject;
            surface.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            return surface.AddComponent<TextureScroller>();
        }

        /// <summary>The river crossing: the river (along +x, its near bank at y = 0 and its far bank 20 units away, as wide as
        /// the width slider starts), the boat on a body without gravity, its start, mid-river and goal points, the main
        /// camera and the follow camera that replaces it while the lesson shows.</summary>
        static GameObject RiverSection()
        {
            var section = new GameObject("RiverCrossing");
            var lesson = section.AddComponent<PhysCh2BoatEquationController>();
            var river = ScrolledSurface("River", section.transform);
            river.gameObject.AddComponent<WaterFlow>();
            lesson.riverGO = river.gameObject;
            Wiring.Set(lesson, "textureScrollerRiver", new[] { river });
            Transform Place(string name, float y)
            {
                var place = new GameObject(name).transform.Under(section.transform);
                place.localPosition = new Vector3(0f, y, 0f);
                return place;
            }
            lesson.startPosition = Place("startPosition", 0f);
            lesson.midPosition = Place("midPosition", 10f);
            lesson.goalPosition = Place("goalPosition", 20f);
            var boat = new GameObject("Boat").transform.Under(section.transform).gameObject.AddComponent<Boat>();
            boat.GetComponent<Rigidbody>().useGravity = false;
            Wiring.Set(boat, "farBank", lesson.goalPosition);
            lesson.boatGO = boat.gameObject;
            Wiring.Set(lesson, "riverWidth", 20f);
            Wiring.Set(lesson, "mainCamera", Camera.main);
            return section;
        }

        /// <summary>The rain and umbrella: the umbrella, the rain (its particles), the walker's holder and animator, the
        /// scrolling ground and background, and the angle image.</summary>
        static GameObject RainSection()
        {
            var section = new GameObject("RainAndUmbrella");
            var lesson = section.AddComponent<PhysCh2RainEquationController>();
            lesson.rainGO = new GameObject("Rain").transform.Under(section.transform).gameObject;
            lesson.rainGO.AddComponent<RainController>();
            Wiring.Set(lesson, "textureScrollerGround", ScrolledSurface("Ground", section.transform));
            Wiring.Set(lesson, "textureScrollerBG", ScrolledSurface("Background", section.transform));
            return section;
        }

        /// <summary>A VectorPoint with its line, label and dot, its origin at zero and a grab radius of half a unit: the
        /// point of its own scene, or (under the holder) the prefab the VectorManager clones.</summary>
        static GameObject PointPrefab(Transform prefabs)
        {
            var go = new GameObject("VectorPoint", typeof(LineRenderer));
            if (prefabs != null) go.transform.SetParent(prefabs, false);
            var point = go.AddComponent<VectorPoint>();
            point.lineRenderer = go.GetComponent<LineRenderer>();
            point.pointVisual = new GameObject("pointVisual", typeof(SpriteRenderer)).transform.Under(go.transform).gameObject;
            point.isOriginZero = true;
            point.pointSize = 0.5f;
            return go;
        }

        /// <summary>A VectorPoint at (2, 1) on the plane that the user drags.</summary>
        static void DraggablePoint()
        {
            var point = PointPrefab(null);
            point.transform.position = new Vector3(2f, 1f, 0f);
            Wiring.Set(point.GetComponent<VectorPoint>(), "canDrag", true);
        }

        /// <summary>The vector lessons menu: a lesson button each (made from the prefab), the lesson panels, the x/y/z fields
        /// (y's and z's in their containers), the 1D/2D/3D toggles, the description, and the buttons that would call
        /// UpdateVector and ReturnToMainMenu.</summary>
        static void VectorLessonMenu()
        {
            var canvas = Basics();
            Camera.main.transform.position = new Vector3(0f, 0f, -10f);
            var menu = Ui("VectorUIManagers", canvas).AddComponent<VectorUIManagers>();
            menu.vectorLessons = new List<VectorUIManagers.VectorLesson>
            {
                new VectorUIManagers.VectorLesson { name = "Basic Vector", description = "Learn about single vector representation" },
                new VectorUIManagers.VectorLesson { name = "Vector Addition", description = "Add vectors in different dimensions (A + B)" },
            };
            var main = Panel(menu, "mainMenuPanel", canvas);
            menu.lessonGridContainer = Ui("lessonGridContainer", main).transform;
            Panel(menu, "lessonPanel", canvas);
            var controls = Panel(menu, "vectorControlPanel", canvas);
            TMP_InputField Field(string name, Transform parent)
            {
                var field = Part<TMP_InputField>(menu, name, parent);
                field.textComponent = Ui("Text", field.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                return field;
            }
            Field("xInput", controls);
            Field("yInput", Ui("yInputContainer", controls).transform);
            Field("zInput", Panel(menu, "zInputContainer", controls));
            menu.dimensionToggles = Ui("dimensionToggles", controls).AddComponent<ToggleGroup>();
            foreach (var name in new[] { "toggle1D", "toggle2D", "toggle3D" }) Part<Toggle>(menu, name, menu.dimensionToggles.transform).group = menu.dimensionToggles;
            Part<Button>(null, "UpdateVector", controls).onClick.AddListener(menu.UpdateVector);
            Part<Button>(null, "ReturnToMainMenu", controls).onClick.AddListener(menu.ReturnToMainMenu);
            var button = Ui("LessonButton", VectorPrefabs(), typeof(Image), typeof(Button));
            Ui("Text", button.transform, typeof(TextMeshProUGUI));
            menu.lessonButtonPrefab = button;
        }
    }
}
