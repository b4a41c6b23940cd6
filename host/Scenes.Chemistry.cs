/*
 * Builds the chemistry lesson scenes from code and registers each under one or more names with
 * Add, so several component names open the same scene. Each builder first calls Basics, whose
 * returned canvas hosts the UI, then creates objects, adds the lesson components and fills their
 * fields, either directly or through Wiring.Set. The periodic table builder reads the Elements
 * text asset and makes one tile per CSV row, sharing one set of windows, the previewer and an atom
 * object among all tiles. DestroyClone depends on that builder running first in compound mode,
 * because it looks up the object named Compound that the builder creates.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanleVo;
using Pelsatix;
using Script.NewInputSystem;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Scenes for the chemistry lessons: the periodic table (a tile per row of the element CSV, the element window,
    /// the view and trend buttons, the filter and the loaders; opened at its compound view for the clone that shows with it),
    /// the Daniel cell, the liquid layers, the drag-and-drop containers, the bond of two hydrogen atoms and the small lesson
    /// controls.</summary>
    public static partial class Scenes
    {
        /// <summary>Where the backend serves the element CSV.</summary>
        static string ElementUrl => Backend + "/elements.csv";
        /// <summary>
        /// Used by the periodic table and by the saved-file loader, so both read the same Resources
        /// asset named Elements.
        /// </summary>
        static TextAsset ElementFile() => Resources.Load<TextAsset>("Elements");

        static partial void AddChemistry()
        {
            // Each of these names opens the same full periodic table scene. A lambda is needed
            // because PeriodicTable has an optional parameter, so its method group cannot convert
            // to a parameterless delegate the way DanielCell's does.
            foreach (var name in new[] { "PeriodicManager", "clickElement", "DataPreviewer", "ButtonController", "ButtonManager",
                         "ClickEmptySpaceDetector", "Filter", "properties", "SpriteHobar", "ElementDataLoader" })
                Add(name, () => PeriodicTable());
            foreach (var name in new[] { "ZnElectrodeIonGen", "DanielCellElectronControl", "moleculeLimit" }) Add(name, DanielCell);
            foreach (var name in new[] { "LiquidFillController_3", "Bottom_Middle_Color", "ColorLerp" }) Add(name, Liquid);
            foreach (var name in new[] { "DragDrop3D", "DraggableObject", "Container" }) Add(name, DragAndDrop);
            Add("ElementDataFromSavedFile", () =>
            {
                Basics();
                new GameObject("ElementDataFromSavedFile").AddComponent<ElementDataFromSavedFile>().csvFile = ElementFile();
            });
            Add("ElementDataLoaderFromGoogleDrive", () =>
            {
                Basics();
                new GameObject("ElementDataLoaderFromGoogleDrive").AddComponent<ElementDataLoaderFromGoogleDrive>().csvUrl = ElementUrl;
            });
            Add("AutoClaveMachine", () =>
            {
                var canvas = Basics();
                var machine = Ui("AutoClaveMachine", canvas).AddComponent<AutoClaveMachine>();
                Part<Button>(null, "StartButton", canvas).onClick.AddListener(machine.StartSignals);
                Part<Button>(null, "ResetButton", canvas).onClick.AddListener(machine.IntitalValueSet);
            });
            Add("covalentBond", () =>
            {
                var canvas = Basics();
                var bond = new GameObject("covalentBond").AddComponent<covalentBond>();
                // The start points sit 8 units apart (x = -4 and 4) and the bonded points 0.8
                // apart (x = -0.4 and 0.4), all at z = 10.
                bond.start_Left = Point("start_Left", new Vector3(-4f, 0f, 10f));
                bond.start_Right = Point("start_Right", new Vector3(4f, 0f, 10f));
                bond.bonded_Left = Point("bonded_Left", new Vector3(-0.4f, 0f, 10f));
                bond.bonded_Right = Point("bonded_Right", new Vector3(0.4f, 0f, 10f));
                // Both hydrogens begin at their start points, so the scene opens in the unbonded
                // state that the reset button also targets.
                bond.Hydrogen_Left = Point("Hydrogen_Left", bond.start_Left.position).gameObject;
                bond.Hydrogen_Right = Point("Hydrogen_Right", bond.start_Right.position).gameObject;
                // The bond label stays hidden until the bond step shows it.
                bond.bondText = Ui("bondText", canvas, typeof(TMPro.TextMeshProUGUI));
                bond.bondText.SetActive(false);
                Part<Button>(null, "BondButton", canvas).onClick.AddListener(bond.bond);
                Part<Button>(null, "ResetButton", canvas).onClick.AddListener(bond.Reset);
            });
            Add("GrabbableObject", () =>
            {
                Basics();
                // The grabbable solid and the camera target share z = 10, the depth the other
                // lessons also use.
                var grab = Solid("GrabbableObject", new Vector3(0f, 0f, 10f)).AddComponent<GrabbableObject>();
                grab.mainCamera = Camera.main;
                grab.CameraPanner = new GameObject("CameraPanner").AddComponent<CameraPanner>();
                grab.CameraPanner.cam = new GameObject("CinemachineCamera").AddComponent<CinemachineCamera>();
                grab.CameraPanner.target = Point("CameraTarget", new Vector3(0f, 0f, 10f));
            });
            Add("MoveAgent", () =>
            {
                var canvas = Basics();
                // The agent and animator are added by the constructor's type list, then fetched so
                // the fields point at those same components.
                var walker = new GameObject("MoveAgent", typeof(NavMeshAgent), typeof(Animator)).AddComponent<MoveAgent>();
                walker.agent = walker.GetComponent<NavMeshAgent>();
                walker.anim = walker.GetComponent<Animator>();
                // Three waypoints named pos0 to pos2 trace an L on the ground plane: (5,0,0), then
                // (5,0,5), then (0,0,5).
                walker.pos = new[] { new Vector3(5f, 0f, 0f), new Vector3(5f, 0f, 5f), new Vector3(0f, 0f, 5f) }.Select((p, i) => Point("pos" + i, p)).ToArray();
                Part<Button>(null, "NextButton", canvas).onClick.AddListener(walker.MoveToNextPosition);
            });
            Add("buttonColorUpdate", () =>
            {
                var canvas = Basics();
                // Range(1, 3) yields Button1, Button2 and Button3.
                var buttons = Enumerable.Range(1, 3).Select(i => Part<Button>(null, "Button" + i, canvas)).ToArray();
                foreach (var b in buttons)
                {
                    // Every button gets its own colour component, and each one receives an array
                    // of all three buttons' Image components, so any of them can recolour the
                    // whole set.
                    var colour = b.gameObject.AddComponent<buttonColorUpdate>();
                    colour.regularColor = Color.white;
                    colour.selectedColor = Color.green;
                    colour.allImage = buttons.Select(x => x.GetComponent<Image>()).ToArray();
                }
            });
            Add("myButtons", () =>
            {
                var canvas = Basics();
                var content = Ui("ContentManager", canvas).AddComponent<ContentManager>();
                // Three content objects, Content0 to Content2, are made, but the loop below
                // creates only Button1 and Button2, each parented to the manager.
                content.contents = Enumerable.Range(0, 3).Select(i => Ui("Content" + i, canvas)).ToArray();
                for (int i = 1; i <= 2; i++)
                {
                    var button = Part<Button>(null, "Button" + i, content.transform);
                    var press = button.gameObject.AddComponent<myButtons>();
                    press.ContentManager = content;
                    button.onClick.AddListener(press.ButtonPress);
                }
            });
            Add("chalcogenElementViewer", () =>
            {
                var canvas = Basics();
                var viewer = Ui("chalcogenElementViewer", canvas).AddComponent<chalcogenElementViewer>();
                // The chalcogen panel starts hidden and is shown through buttonOn.
                viewer.Chalcogen = Ui("Chalcogen", canvas);
                viewer.Chalcogen.SetActive(false);
                Part<Button>(null, "ChalcogenButton", canvas).onClick.AddListener(viewer.buttonOn);
            });
            Add("DestroyClone", () =>
            {
                // The table must be built first and in compound mode: only then is the object
                // named Compound active, and GameObject.Find does not return inactive objects.
                PeriodicTable(true);
                var clone = new GameObject("DestroyClone", typeof(SpriteRenderer));
                // The clone gets two child sprites named "sprite" and "sprite (1)".
                foreach (var name in new[] { "sprite", "sprite (1)" })
                    new GameObject(name, typeof(SpriteRenderer)).transform.SetParent(clone.transform, false);
                clone.AddComponent<DestroyClone>().Compound = GameObject.Find("Compound");
            });
        }

        /// <summary>The periodic table: a tile per element of the CSV, placed by group and period; the element window with the
        /// previewer and the trend buttons, and the other windows a tile click checks; the view buttons with their markers and
        /// views (the property view shown, or the compound view); the buttons bound by name; the filter with the empty-space
        /// detector; the loaders from the file and the address.</summary>
        static void PeriodicTable(bool compound = false)
        {
            var canvas = Basics();
            var table = new GameObject("PeriodicTable").AddComponent<PeriodicManager>();
            var subWindow = Ui("subWindow", canvas);
            var previewer = Ui("DataPreviewer", subWindow.transform).AddComponent<DataPreviewer>();
            previewer.atomicInfo = Ui("atomicInfo", canvas);
            // Window order matters to Tile. Index 0 is subWindow, 1 is atomicInfo (assigned as
            // subWindow_2), and 2 to 5 are subWindow_3 to subWindow_6 from Range(3, 4). All six
            // start hidden.
            var windows = new[] { subWindow, previewer.atomicInfo }.Concat(Enumerable.Range(3, 4).Select(i => Ui("subWindow_" + i, canvas))).ToArray();
            foreach (var w in windows) w.SetActive(false);
            var atom = new GameObject("AtomicElement");
            // The background point sits at z = 20, behind the tiles at z = 10.
            Point("Background", new Vector3(0f, 0f, 20f));
            // Skip(1) drops the header row. Rows with fewer than 17 fields are dropped because
            // Tile reads up to column 16; a trailing empty line, for example, splits into one
            // field and is skipped.
            foreach (var row in ElementFile().text.Split('\n').Skip(1).Select(r => r.Split(',')).Where(r => r.Length >= 17))
                Tile(table.transform, row, windows, previewer, atom);

            var controller = Ui("ButtonController", canvas).AddComponent<ButtonController>();
            controller.periodicTableManager = table;
            // The three view buttons come in a fixed order that the markers and the first three
            // models follow.
            var views = new[] { "PropertyButton", "ElectronButton", "CompoundButton" }.Select(n => Part<Button>(null, n, canvas)).ToArray();
            var markers = views.Select(v => Ui("Selected", v.transform)).ToArray();
            var models = new[] { Ui("PropertyView", canvas), table.gameObject, Ui("CompoundView", canvas), new GameObject("Compound") };
            // Only one "Selected" marker is shown: index 0 (property) normally, or index 2
            // (compound) in compound mode.
            for (int i = 0; i < 3; i++) markers[i].SetActive(i == (compound ? 2 : 0));
            // A model is active when (i >= 2) equals compound. Normally the property view and the
            // table (0, 1) show. In compound mode the compound view and the Compound object (2, 3)
            // show and the table is hidden.
            for (int i = 0; i < 4; i++) models[i].SetActive(compound == i >= 2);
            Wiring.Set(controller, "buttons", markers);
            Wiring.Set(controller, "modelObject", models);

            var binder = new GameObject("ButtonManager").AddComponent<ButtonManager>();
            // Each view button is bound to a method on the controller's object whose name is the
            // button object's own name.
            binder.assignments = views.Select(v => new ButtonManager.ButtonAssignment { button = v, targetGameObject = controller.gameObject, methodName = v.name }).ToList();
            // The four trend buttons live inside the element window and target methods on the
            // previewer's object by the given names.
            foreach (var (button, method) in new[] { ("SizeButton", "Size"), ("IonizationButton", "ionization"), ("ElectronAffinityButton", "ElectronAffinity"), ("ElectroNegativityButton", "ElectroNegativity") })
                binder.assignments.Add(new ButtonManager.ButtonAssignment { button = Part<Button>(null, button, subWindow.transform), targetGameObject = previewer.gameObject, methodName = method });

            var filter = new GameObject("Filter").AddComponent<Filter>();
            filter.periodicManager = table;
            // The empty-space detector shares the filter's object.
            filter.gameObject.AddComponent<ClickEmptySpaceDetector>();
            // Both loaders are present: one takes the backend address, the other the bundled file.
            new GameObject("ElementDataLoader").AddComponent<ElementDataLoader>().csvUrl = ElementUrl;
            new GameObject("ElementDataFromSavedFile").AddComponent<ElementDataFromSavedFile>().csvFile = ElementFile();
        }

        /// <summary>An element's tile, named after it: its sprite, collider, element data (group, block, melting and boiling
        /// points), the properties it shows (filled by name from the loader), the hover effect, and the click that opens the
        /// element window; its sprites "H" and "H (1)" (the highlight, black when plain).</summary>
        static void Tile(Transform table, string[] row, GameObject[] windows, DataPreviewer previewer, GameObject atom)
        {
            // Parsing uses the invariant culture, so a value such as "1.5" reads the same under
            // any device locale. A malformed number makes float.Parse throw, which stops the build
            // of this tile and of every row after it.
            float Number(int column) => float.Parse(row[column], CultureInfo.InvariantCulture);
            var tile = new GameObject(row[0], typeof(SpriteRenderer), typeof(BoxCollider));
            tile.transform.SetParent(table, false);
            // Columns 6 and 10 give the grid cell, with 1.1 units per cell. Group 1 with column 10
            // equal to 1 lands at x = (1 - 9.5) * 1.1 = -9.35 and y = (2.5 - 1) * 1.1 = 1.65;
            // group 18 lands at x = 9.35, so groups 1 to 18 centre on x = 0.
            tile.transform.position = new Vector3((Number(6) - 9.5f) * 1.1f, (2.5f - Number(10)) * 1.1f, 10f);
            // A 1 by 1 collider inside 1.1 spacing leaves a 0.1 gap between neighbouring tiles.
            tile.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
            // One sprite, named after the element, is shared by the renderer and the properties
            // component.
            var sprite = new Sprite { name = row[0] };
            tile.GetComponent<SpriteRenderer>().sprite = sprite;
            var element = tile.AddComponent<Element>();
            element.group = row[6];
            element.block = row[7];
            element.meltingPointCelsius = Number(8);
            element.boilingPointCelsius = Number(9);
            // Trim removes surrounding whitespace from the last column, including a '\r' left by
            // CRLF line endings, since rows are split on '\n' only.
            element.specificGroup = row[16].Trim();
            element.elementButton = tile;
            var shown = tile.AddComponent<properties>();
            shown.Name = row[0];
            shown.Sprite = sprite;
            tile.AddComponent<SpriteHobar>();
            var click = tile.AddComponent<clickElement>();
            click.H = new GameObject("H", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            click.H.transform.SetParent(tile.transform, false);
            click.H1 = new GameObject("H (1)", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            click.H1.transform.SetParent(tile.transform, false);
            // The second highlight sprite starts black; the first keeps the default colour.
            click.H1.color = Color.black;
            // The six window fields take windows[0] to windows[5] in the order fixed by
            // PeriodicTable, so atomicInfo becomes subWindow_2.
            click.subWindow = windows[0];
            click.subWindow_2 = windows[1];
            click.subWindow_3 = windows[2];
            click.subWindow_4 = windows[3];
            click.subWindow_5 = windows[4];
            click.subWindow_6 = windows[5];
            click.DataPreviewer = previewer;
            click.AtomicElement = atom;
        }

        /// <summary>The Daniel cell: the generator's trigger at the zinc electrode, where the electrons' route ends; the electron
        /// (tagged, with a kinematic body) and ion prefabs kept out of the scene; the spawn points, each ion point with its limit.</summary>
        static void DanielCell()
        {
            Basics();
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // The electron is tagged "Electron", and Unity throws if that tag is not defined in
            // the project.
            var electron = new GameObject("Electron", typeof(SphereCollider), typeof(Rigidbody)) { tag = "Electron" };
            electron.transform.SetParent(prefabs.transform, false);
            electron.GetComponent<SphereCollider>().radius = 0.1f;
            // The kinematic body is moved by script rather than by physics, yet its collider can
            // still raise the cell's trigger events.
            electron.GetComponent<Rigidbody>().isKinematic = true;
            electron.AddComponent<DanielCellElectronControl>().speed = 4f;
            electron.AddComponent<electronControl>();
            GameObject Ion(string name)
            {
                var ion = new GameObject(name, typeof(SpriteRenderer));
                ion.transform.SetParent(prefabs.transform, false);
                return ion;
            }
            Transform IonPoint(string name, float x)
            {
                var point = Point(name, new Vector3(x, -2.5f, 10f));
                // Every ion spawn point carries its own limit of 3.
                point.gameObject.AddComponent<moleculeLimit>().limit = 3;
                return point;
            }
            var cell = new GameObject("ZnElectrodeIonGen", typeof(BoxCollider)).AddComponent<ZnElectrodeIonGen>();
            // The cell's trigger sits at (-3, -1, 10), the same point as the route's last
            // waypoint, so an electron that finishes the route enters the trigger.
            cell.transform.position = new Vector3(-3f, -1f, 10f);
            cell.GetComponent<BoxCollider>().isTrigger = true;
            cell.Electron = electron;
            cell.Zn_Ion = Ion("Zn_Ion");
            cell.H_Ion = Ion("H_Ion");
            cell.Cl_Ion = Ion("Cl_Ion");
            cell.Na_Ion = Ion("Na_Ion");
            // The electron spawns at (-3, 1, 10), which is also the first waypoint.
            cell.Electron_Gen_Point = Point("Electron_Gen_Point", new Vector3(-3f, 1f, 10f));
            // The ion points lie in a row at y = -2.5, at x = -3, -1, 1 and 3.
            cell.Zn_Ion_Gen_Point = IonPoint("Zn_Ion_Gen_Point", -3f);
            cell.Cl_Ion_Gen_Point = IonPoint("Cl_Ion_Gen_Point", -1f);
            cell.Na_Ion_Gen_Point = IonPoint("Na_Ion_Gen_Point", 1f);
            cell.H_Ion_Gen_Point = IonPoint("H_Ion_Gen_Point", 3f);
            // The limits are read back from the spawn points, so the cell and each point share the
            // same moleculeLimit instance.
            cell.ZnMoleculeLimit = cell.Zn_Ion_Gen_Point.GetComponent<moleculeLimit>();
            cell.ClMoleculeLimit = cell.Cl_Ion_Gen_Point.GetComponent<moleculeLimit>();
            cell.NaMoleculeLimit = cell.Na_Ion_Gen_Point.GetComponent<moleculeLimit>();
            cell.HMoleculeLimit = cell.H_Ion_Gen_Point.GetComponent<moleculeLimit>();
            cell.ElectronRoute = new GameObject("ElectronRoute").transform;
            // The route goes up from the spawn point to (-3, 3), across to (3, 3), down to (3,
            // -1), then back left to the cell.
            var route = new[] { new Vector3(-3f, 1f, 10f), new Vector3(-3f, 3f, 10f), new Vector3(3f, 3f, 10f), new Vector3(3f, -1f, 10f), new Vector3(-3f, -1f, 10f) };
            // Waypoints are parented in order, so the child order is the travel order. World
            // positions are kept on parenting, and the route object sits at the origin.
            for (int i = 0; i < route.Length; i++) Point("Waypoint" + i, route[i]).SetParent(cell.ElectronRoute, true);
        }

        /// <summary>A full three-layer liquid with the scripts that shift its colours as it fills.</summary>
        static void Liquid()
        {
            Basics();
            var liquid = new GameObject("Liquid").AddComponent<LiquidFillController_3>();
            // A fill level of 1 starts the liquid full.
            liquid.fillLevel = 1f;
            liquid.topColor = Color.cyan;
            liquid.middleColor = Color.blue;
            // The middle and bottom layers both start blue; Bottom_Middle_Color receives red and
            // yellow as their end colours.
            liquid.bottomColor = Color.blue;
            var layers = liquid.gameObject.AddComponent<Bottom_Middle_Color>();
            layers.MIddle_endColor = Color.red;
            layers.Bottom_endColor = Color.yellow;
            liquid.gameObject.AddComponent<ColorLerp>().endColor = Color.green;
        }

        /// <summary>Two draggable boxes (with an animator and a hidden identifier) below two container plates that stand nearer
        /// the camera, so a drop over a plate hits the plate.</summary>
        static void DragAndDrop()
        {
            Basics();
            new GameObject("DragDrop3D").AddComponent<DragDrop3D>();
            foreach (var (name, x) in new[] { ("ObjectA", -2f), ("ObjectB", 2f) })
            {
                // The boxes sit at y = -2 and z = 10, below the plates.
                var item = Solid(name, new Vector3(x, -2f, 10f));
                var drag = item.AddComponent<DraggableObject>();
                drag.animator = item.AddComponent<Animator>();
                drag.identifyer = new GameObject("identifyer");
                drag.identifyer.transform.SetParent(item.transform, false);
                drag.identifyer.SetActive(false);
            }
            foreach (var (name, x) in new[] { ("ContainerA", -2f), ("ContainerB", 2f) })
            {
                // The plates sit at z = 9, one unit nearer the camera than the boxes, with a 2 by
                // 2 face, so a box dragged over one is hit behind the plate.
                var plate = Solid(name, new Vector3(x, 2f, 9f));
                plate.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.2f);
                plate.AddComponent<Container>();
            }
        }

        /// <summary>An empty object at the position.</summary>
        static Transform Point(string name, Vector3 position)
        {
            // The new object has no parent, so the position is set in world space.
            var t = new GameObject(name).transform;
            t.position = position;
            return t;
        }
    }
}
