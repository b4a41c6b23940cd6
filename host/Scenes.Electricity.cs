/*
 * Builds the two physics chapter scenes. Electric.Screen lays out the chapter frame and creates
 * one content section per tab under a root Contents object, each with the tab's controller,
 * numbered sub-section buttons and panels. It then adds the pooled right-hand controls and returns
 * the sections in tab order. Each scene's builder picks sections by that index and wires the 3D
 * objects their controllers reference. Panel finds a panel by a name built from the section's
 * sibling index, so the tabs array order and the indices used afterwards must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UIInteractions;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>The uGUI chapter screens of physics part 2, chapter 2 (electrostatics) and chapter 3 (current electricity), in
    /// the chapter frame: a content section a tab, sub-section buttons labelled "tab.n" with their panels, and the pooled
    /// sliders, buttons, texts, input field and dropdown that the sections borrow.</summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Registers the chapter 2 and chapter 3 scenes. Each builder runs Screen first, since the
        /// later wiring looks up the sections and panels it makes.
        /// </summary>
        static partial void AddElectricity()
        {
            Add("PhysHSCPart2Ch2", () =>
            {
                // Each entry is (section component, sub-section button count, panel count), and
                // its position is the index used later, so Sec13 at index 5 sits between Sec5 and
                // Sec6. The panel counts cover every Panel lookup in Electrostatics: the Coulomb
                // demos use panels 1 to 3 and Capacitors uses panels 1 to 4 of index 7. Entries
                // with 0 panels get their objects directly under the section.
                var s = Electric.Screen<PhysHSCPart2Ch2UIDocManager>("PhysHSCPart2Ch2", 202, new[]
                {
                    (typeof(Sec1PointChargeController), 7, 5), (typeof(Sec2CoulombsLawController), 4, 3),
                    (typeof(Sec3ElectricFieldController), 4, 3), (typeof(Sec4ElectricFieldLinesController), 6, 5),
                    (typeof(Sec5ElectricPotentialController), 2, 2), (typeof(Sec13ElectricFieldIntensity), 1, 0),
                    (typeof(Sec6ElectricDipoleController), 3, 0), (typeof(Sec7ConductorCapacitanceController), 7, 4),
                    (typeof(Sec12ConductorInsulatorandDielectricController), 2, 2), (typeof(Sec14ElectricFluxController), 5, 0),
                    (typeof(Sec15GaussLawController), 2, 2),
                });
                Electric.Electrostatics(s);
            });
            Add("PhysHSCPart2Ch3", () =>
            {
                // Each chapter 3 section gets no panels, and every section but the first gets no
                // buttons. The first gets 3 buttons, labelled 1.1, 1.2 and 1.3, from the tuple
                // (type, i == 0 ? 3 : 0, 0).
                var s = Electric.Screen<PhysHSCPart2Ch3UIDocManager>("PhysHSCPart2Ch3", 203, new[]
                {
                    typeof(Sec1EffectofTemperatureonResistanceController), typeof(Sec2JoulesHeatingEffectController),
                    typeof(Sec3JoulesHeatingLawController), typeof(Sec4MechanicalEquivalentofHeatController),
                    typeof(Sec5HeatProducedbyElectricCurrentController), typeof(Sec6SafetyFuseController), typeof(Sec7ElectricCellController),
                    typeof(Sec8DriftVelocityController), typeof(Sec9OhmsLawController), typeof(Sec10ResistanceandConductivityController),
                    typeof(Sec11DefinitionsandFormulasController), typeof(Sec12CombinationofResistorsController),
                    typeof(Sec13KirchhoffsLawsController), typeof(Sec14SeriesandParallelConnectionsController),
                    typeof(Sec15WheatstoneBridgeUsingKirchhoffsLawController), typeof(Sec16ShuntController),
                }.Select((t, i) => (t, i == 0 ? 3 : 0, 0)).ToArray());
                var resistance = s[0].GetComponent<Sec1EffectofTemperatureonResistanceController>();
                // Body sets world positions after parenting, so the cable sits at z 5 whatever the
                // section's own transform.
                var cable = Electric.Body("ResistiveCable", s[0].transform, new Vector3(0f, 0f, 5f));
                var surface = Electric.Body("CableSurface", cable, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
                surface.GetComponent<MeshRenderer>().material = Electric.Lit();
                // The TextureScroller goes on the mesh child, while the controller is handed the
                // parent cable transform.
                var scroller = surface.gameObject.AddComponent<TextureScroller>();
                scroller.isTitlingAvailable = true;
                Wiring.Set(scroller, "currentTiling", new Vector2(2f, 4f)); // as the resistivity slider's starting 2 sets it
                Wiring.Set(resistance, "resistiveCable", cable);
                // The heat source goes one unit below the cable, at y -1 and the same z 5.
                Wiring.Set(resistance, "heatSource", Electric.Body("HeatSource", s[0].transform, new Vector3(0f, -1f, 5f)));
            });
        }

        /// <summary>
        /// Builders shared by the two electricity scenes. Screen, Electrostatics, Body and Lit are
        /// called from the scene builders above; the private ones are reachable only inside this
        /// class.
        /// </summary>
        static class Electric
        {
            /// <summary>The chapter frame (tabs past the free ones locked), the chapter manager with its title (the scene's name) and
            /// definition panel, a content section a tab with that section's component (its texts placeholders) and panels, the
            /// sub-section handler, and the pools.</summary>
            public static GameObject[] Screen<T>(string chapterName, int chapterId, (Type section, int buttons, int panels)[] tabs) where T : PhysHSCChapterManager
            {
                // The frame gets one bottom tab per entry, so tabs.Length sets the tab count.
                var frame = Frame(chapterId, tabs.Length);
                var manager = Ui(typeof(T).Name, frame.Canvas).AddComponent<T>();
                manager.ChapterName = chapterName;
                var definitionPanel = Ui("DefinitionPanel", frame.Canvas);
                Part<TextMeshProUGUI>(manager, "definitionTextField", definitionPanel.transform);
                // The definition panel is hidden only after its text child is created and wired to
                // the manager.
                definitionPanel.SetActive(false);

                var handler = Ui("SubSections", frame.Canvas).AddComponent<UIManagerSubSectionHandler>();
                handler.UseUIManagerSubSections = true;
                // The handler reads its section list from the frame's bottom tabs.
                Wiring.Set(handler, "sectionListSource", frame.Tabs);
                var prefab = Ui("SubSectionButton", Ui("SubSectionPrefabs", frame.Canvas).transform, typeof(Image), typeof(Button));
                // Deactivating the SubSectionPrefabs holder keeps the button template, and the
                // label added below it, from showing in the scene.
                prefab.transform.parent.gameObject.SetActive(false);
                Ui("Label", prefab.transform, typeof(TextMeshProUGUI));
                Wiring.Set(handler, "subSectionButton", prefab.transform);

                // Contents is a root object outside the canvas. The order in which sections are
                // parented into it gives the sibling indices that Panel later turns back into
                // names.
                var contents = new GameObject("Contents").transform;
                var sections = tabs.Select((t, i) =>
                {
                    // The GameObject constructor adds the tab's section component at creation, so
                    // GetComponent on the returned sections finds it.
                    var section = new GameObject(t.section.Name, t.section);
                    section.transform.SetParent(contents, false);
                    return section;
                }).ToArray();
                Placeholders(sections);
                // One SubSectionInfo per tab, numbered from 1. For the tab at index 2 with 4
                // buttons and 3 panels, this gives section name 3, buttons 3.1 to 3.4, and panels
                // Panel3.1 to Panel3.3 created under that section. A count of 0 gives an empty
                // list.
                Wiring.Set(handler, "subSectionInfos", tabs.Select((t, i) => new SubSectionInfo
                {
                    sectionName = (i + 1).ToString(),
                    subSectionNames = Enumerable.Range(1, t.buttons).Select(n => $"{i + 1}.{n}").ToList(),
                    subSectionPanels = Enumerable.Range(1, t.panels).Select(n => Body($"Panel{i + 1}.{n}", sections[i].transform, Vector3.zero).gameObject).ToList(),
                }).ToList());
                // contentSections keeps the same tab order as the returned array.
                manager.contentSections = sections.ToList();
                Wiring.Set(manager, "uiManagerSubSectionHandler", handler);
                Pools(frame.Canvas);
                return sections;
            }

            /// <summary>The right-hand controls the sections borrow: 4 sliders, 4 buttons, 4 texts, an input field and a dropdown,
            /// each group on its own panel.</summary>
            static void Pools(Transform canvas)
            {
                var ui = Ui("UIInteractionController", canvas).AddComponent<UIInteractionController>();
                // The five group panels are made in this order, and both the group indices below
                // and the uiSections list rely on it.
                var groups = new[] { "Sliders", "Buttons", "Texts", "InputFields", "Dropdowns" }.Select(n => Ui(n, ui.transform)).ToArray();
                Wiring.Set(ui, "uiSliders", Pool<UISliders>("Slider", 4, groups[0], typeof(Image), typeof(Slider), "slider"));
                Wiring.Set(ui, "uiButtons", Pool<UIButtons>("Button", 4, groups[1], typeof(Image), typeof(Button), "button"));
                // Texts pass null for the image type, which Pool drops, so text entries carry only
                // TextMeshProUGUI.
                Wiring.Set(ui, "uiTMPGUIs", Pool<UITMPTextGUIs>("Text", 4, groups[2], null, typeof(TextMeshProUGUI), "tmpTexts"));
                var input = Pool<UIInputFields>("InputField", 1, groups[3], typeof(Image), typeof(TMP_InputField), "uiInputField");
                // The single pooled input field gets a child text as its textComponent and is set
                // to the DecimalNumber content type.
                input[0].GetComponent<TMP_InputField>().textComponent = Ui("Text", input[0].transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                input[0].GetComponent<TMP_InputField>().contentType = TMP_InputField.ContentType.DecimalNumber;
                Wiring.Set(ui, "uiInputFields", input);
                Wiring.Set(ui, "uiDropdowns", Pool<UIDropdowns>("Dropdown", 1, groups[4], typeof(Image), typeof(TMP_Dropdown), "uiDropdown"));
                Wiring.Set(ui, "uiSections", groups);
            }

            /// <summary>Pool entries named prefix1, prefix2, ... each with its wrapper and the control it wraps on the same object.</summary>
            static T[] Pool<T>(string prefix, int count, GameObject parent, Type image, Type control, string field) where T : MonoBehaviour =>
                Enumerable.Range(1, count).Select(i =>
                {
                    // Numbering starts at 1, so a prefix of Slider with a count of 4 makes Slider1
                    // to Slider4. The null filter lets a caller omit the image type.
                    var go = Ui(prefix + i, parent.transform, new[] { image, control }.Where(t => t != null).ToArray());
                    var wrapper = go.AddComponent<T>();
                    // The wrapper is added after the control exists, and field names the wrapper
                    // member that receives the control component found on the same object.
                    Wiring.Set(wrapper, field, go.GetComponent(control));
                    return wrapper;
                }).ToArray();

            /// <summary>The 3D parts of the electrostatics sections (see the section classes for what each drives).</summary>
            public static void Electrostatics(GameObject[] s)
            {
                var coulomb = s[1].GetComponent<Sec2CoulombsLawController>();
                // Three force demos, ForceDemo1 to ForceDemo3, one in each of the Coulomb
                // section's panels 1 to 3.
                Wiring.Set(coulomb, "forceDemos", Enumerable.Range(1, 3).Select(i => Body("ForceDemo" + i, Panel(s[1], i), Vector3.zero).gameObject).ToList());

                // The equipotential component lives on panel 2 of the potential section at index
                // 4. Its three surfaces are mesh renderers under it at z 5.
                var surfaces = Panel(s[4], 2).gameObject.AddComponent<EquipotentialSurface>();
                Wiring.Set(surfaces, "surfaces", Enumerable.Range(1, 3).Select(i => Model("Equipotential" + i, surfaces.transform, new Vector3(0f, 0f, 5f))).ToArray());
                Wiring.Set(s[4].GetComponent<Sec5ElectricPotentialController>(), "equipotentialSurface", surfaces);

                // The field-intensity section has no panels, so its test charge sits directly
                // under the section, at x 1.
                Wiring.Set(s[5].GetComponent<Sec13ElectricFieldIntensity>(), "testCharge", Draggable("TestCharge", s[5].transform, new Vector3(1f, 0f, 5f)));

                var dipole = s[6].GetComponent<Sec6ElectricDipoleController>();
                // The dipole charges sit at x -0.5 and 0.5, with the field sensor at y 1 and the
                // voltage sensor at y -1. The sensors are set as public fields, and the charges go
                // through Wiring.
                Wiring.Set(dipole, "positiveCharge", Draggable("PositiveCharge", s[6].transform, new Vector3(-0.5f, 0f, 5f)));
                Wiring.Set(dipole, "negativeCharge", Draggable("NegativeCharge", s[6].transform, new Vector3(0.5f, 0f, 5f)));
                dipole.electricFieldSensor = Draggable("ElectricFieldSensor", s[6].transform, new Vector3(0f, 1f, 5f));
                dipole.voltageSensor = Draggable("VoltageSensor", s[6].transform, new Vector3(0f, -1f, 5f));

                Capacitors(s[7]);

                var charged = s[8].GetComponent<Sec12ConductorInsulatorandDielectricController>();
                var conductor = Panel(s[8], 1).gameObject.AddComponent<ConductorInsulatorController>();
                // This conductor demo is set to start positively charged.
                Wiring.Set(conductor, "positivelyCharged", true);
                Wiring.Set(charged, "conductorInsulatorController", conductor);
                var dielectric = Panel(s[8], 2).gameObject.AddComponent<DielectricController>();
                Wiring.Set(dielectric, "switchCable", Body("DielectricSwitch", dielectric.transform, new Vector3(0.5f, 0.3f, 5f)));
                Wiring.Set(dielectric, "switchCableConnector", Body("DielectricConnector", dielectric.transform, new Vector3(0.6f, 0.3f, 5f)));
                Wiring.Set(dielectric, "plateCharges", Body("PlateCharges", dielectric.transform, new Vector3(0f, 0f, 5f)).gameObject);
                Wiring.Set(dielectric, "dipoles", Enumerable.Range(1, 3).Select(i => Body("Dipole" + i, dielectric.transform, new Vector3(0.2f * i, 0f, 5f))).ToArray());
                // The plate charges are read back through Wiring.Get and hidden, so the dielectric
                // panel starts without them.
                Wiring.Get<GameObject>(dielectric, "plateCharges").SetActive(false);
                Wiring.Set(charged, "dielectricController", dielectric);

                var flux = s[9].GetComponent<Sec14ElectricFluxController>();
                Wiring.Set(flux, "surface", Model("FluxSurface", s[9].transform, new Vector3(0f, 0f, 5f)).transform);
                // Field lines sit at x = 0.2i - 0.6, which gives -0.4, -0.2, 0, 0.2 and 0.4 for i
                // from 1 to 5. They are at z 4, against the surface's z 5.
                Wiring.Set(flux, "fieldLines", Enumerable.Range(1, 5).Select(i => Body("FieldLine" + i, s[9].transform, new Vector3(0.2f * i - 0.6f, 0f, 4f)).gameObject).ToList());

                var gauss = s[10].GetComponent<Sec15GaussLawController>();
                var charge = Draggable("GaussCharge", Panel(s[10], 1), new Vector3(0f, 0f, 6f));
                // ~(1 << 2) clears only bit 2, so the mask includes every layer except layer 2,
                // the layer the Gauss surfaces are put on.
                charge.GetComponent<ObjectDragController>().collisionMask = ~(1 << 2);
                // Both Gauss surfaces are centred on the charge's position at build time and wired
                // to that charge.
                gauss.sphereGauss = GaussSurface<SphereCollider>("SphereGauss", Panel(s[10], 1), charge);
                gauss.cubeGauss = GaussSurface<BoxCollider>("CubeGauss", Panel(s[10], 1), charge);
                // The cube starts hidden, leaving the sphere as the visible surface.
                gauss.cubeGauss.gameObject.SetActive(false);
                // One usage string per Scenario name, in enum order, each prefixed with
                // gaussLawUsage.
                gauss.gaussLawUsage = Enum.GetNames(typeof(GaussSimulator.Scenario)).Select(n => "gaussLawUsage " + n).ToList();
                var simulator = Panel(s[10], 2).gameObject.AddComponent<GaussSimulator>();
                // One view object per Scenario name under the simulator, in the same enum order as
                // the usage strings.
                Wiring.Set(simulator, "scenarioViews", Enum.GetNames(typeof(GaussSimulator.Scenario)).Select(n => Body(n, simulator.transform, Vector3.zero).gameObject).ToArray());
                Wiring.Set(gauss, "gaussSimulator", simulator);
            }

            /// <summary>The parallel-plate capacitor, the series and parallel connections and the series-parallel combination,
            /// on the capacitance section's panels 1 to 4; capacitors start hidden and every wire holds the points it needs.</summary>
            static void Capacitors(GameObject section)
            {
                var sec7 = section.GetComponent<Sec7ConductorCapacitanceController>();
                var plate = Panel(section, 1).gameObject.AddComponent<ParallelPlateCapacitorController>();
                // The two plates sit 0.18 apart, at y 0.09 and -0.09, both at z 5.
                Wiring.Set(plate, "surfaces", new[] { Body("TopPlate", plate.transform, new Vector3(0f, 0.09f, 5f)), Body("BottomPlate", plate.transform, new Vector3(0f, -0.09f, 5f)) });
                Wiring.Set(plate, "switchCable", Body("SwitchCable", plate.transform, new Vector3(0.5f, 0.3f, 5f)));
                Wiring.Set(plate, "switchCableConnector", Body("SwitchConnector", plate.transform, new Vector3(0.6f, 0.3f, 5f)));
                var arrow = Body("Arrow", Body("CapacitorPrefabs", plate.transform, Vector3.zero), Vector3.zero).gameObject.AddComponent<ArrowController>();
                // Hiding the CapacitorPrefabs holder keeps the arrow template out of view while
                // the arrow object itself stays active.
                arrow.transform.parent.gameObject.SetActive(false);
                Wiring.Set(plate, "arrowPrefab", arrow.gameObject);
                // Two separate Standard-shader materials, from one Lit call each.
                Wiring.Set(plate, "arrowMaterials", new[] { Lit(), Lit() });
                Wiring.Set(sec7, "parallelPlateCapacitorController", plate);

                var series = Panel(section, 2).gameObject.AddComponent<SeriesCapacitorConnectionController>();
                // The series controller gets six shown connection points and four hidden
                // capacitors, the capacitors passed as a list.
                var seriesPoints = Points("SeriesPoint", 6, series.transform);
                Wiring.Set(series, "capacitors", Points("SeriesCapacitor", 4, series.transform, false).ToList());
                Wiring.Set(series, "points", seriesPoints);
                // SeriesLine1 and SeriesLine2 get two points; SeriesLine3 and SeriesLine4 get only
                // one, which is the line object alone.
                Wiring.Set(series, "capacitorLines", Enumerable.Range(1, 4).Select(i => Line("SeriesLine" + i, series.transform, i <= 2 ? 2 : 1)).ToArray());
                Wiring.Set(sec7, "seriesCapacitorConnectionController", series);

                var parallel = Panel(section, 3).gameObject.AddComponent<ParallelCapacitorConnectionController>();
                Wiring.Set(parallel, "capacitors", Points("ParallelCapacitor", 3, parallel.transform, false).ToList());
                Wiring.Set(parallel, "points", Points("ParallelPoint", 6, parallel.transform));
                // Two rails, each drawn through its own object and one point below it.
                Wiring.Set(parallel, "capacitorLines", Enumerable.Range(1, 2).Select(i => Line("ParallelRail" + i, parallel.transform, 2)).ToArray());
                Wiring.Set(sec7, "parallelCapacitorConnectionController", parallel);

                var combination = Panel(section, 4).gameObject.AddComponent<ParallelSeriesCombinationCapacitorController>();
                // Makes three hidden capacitor objects. Each becomes a CapacitorsController with a
                // two-point left leg and a three-point right leg.
                List<CapacitorsController> Legged(string name) => Points(name, 3, combination.transform, false).Select(c =>
                {
                    var capacitor = c.gameObject.AddComponent<CapacitorsController>();
                    capacitor.capacitorLeftLeg = Line("LeftLeg", c, 2);
                    capacitor.capacitorRightLeg = Line("RightLeg", c, 3);
                    return capacitor;
                }).ToList();
                Wiring.Set(combination, "capacitorsSeries", Legged("ComboSeriesCapacitor"));
                Wiring.Set(combination, "capacitorsParallel", Legged("ComboParallelCapacitor"));
                Wiring.Set(combination, "points", Points("ComboPoint", 2, combination.transform));
                // ComboLine1 to ComboLine4 get 2, 4, 2 and 2 points.
                Wiring.Set(combination, "capacitorLines", new[] { 2, 4, 2, 2 }.Select((n, i) => Line("ComboLine" + (i + 1), combination.transform, n)).ToArray());
                Wiring.Set(sec7, "parallelSeriesCombinationCapacitorController", combination);
            }

            /// <summary>Objects named prefix1, prefix2, ... a little apart along x, shown or hidden.</summary>
            static Transform[] Points(string prefix, int count, Transform parent, bool shown = true) => Enumerable.Range(1, count).Select(i =>
            {
                // Position is x = 0.3i in world space, so six points run from 0.3 to 1.8 at z 5.
                var t = Body(prefix + i, parent, new Vector3(0.3f * i, 0f, 5f));
                t.gameObject.SetActive(shown);
                return t;
            }).ToArray();

            /// <summary>A wire drawn from its own object through points more objects a little below it.</summary>
            static MultiplePointsLineRenderar Line(string name, Transform parent, int points)
            {
                // The line object sits 0.2 above the parent's world position, and each extra point
                // another 0.1 lower. With 3 points, they fall at 0.2, 0.1 and 0 above the parent.
                var line = Body(name, parent, parent.position + Vector3.up * 0.2f).gameObject.AddComponent<MultiplePointsLineRenderar>();
                // The list starts with the line's own transform, so it holds exactly points
                // entries. A count of 1 or less leaves only that one.
                var list = new List<Transform> { line.transform };
                for (int i = 1; i < points; i++) list.Add(Body(name + "Point" + i, line.transform, line.transform.position + Vector3.down * 0.1f * i));
                Wiring.Set(line, "listOfObjectsToRenderFrom", list);
                return line;
            }

            /// <summary>
            /// Adds the given collider type and a GaussSurface at the charge's position, with its
            /// scale doubled.
            /// </summary>
            static GaussSurface GaussSurface<TCollider>(string name, Transform parent, Transform charge) where TCollider : Collider
            {
                var surface = Body(name, parent, charge.position, typeof(TCollider)).gameObject.AddComponent<GaussSurface>();
                surface.transform.localScale = Vector3.one * 2f;
                surface.gameObject.layer = 2; // Ignore Raycast: the charge inside stays in reach of the pointer
                Wiring.Set(surface, "charge", charge);
                return surface;
            }

            /// <summary>A small sphere that the user drags with the mouse.</summary>
            static Transform Draggable(string name, Transform parent, Vector3 position)
            {
                var body = Body(name, parent, position, typeof(SphereCollider));
                body.localScale = Vector3.one * 0.2f;
                // Camera.main is read once at build time, so the drag controller keeps whichever
                // MainCamera-tagged camera exists then.
                body.gameObject.AddComponent<ObjectDragController>().mainCamera = Camera.main;
                return body;
            }

            /// <summary>
            /// A mesh object with its own fresh Standard material.
            /// </summary>
            static Renderer Model(string name, Transform parent, Vector3 position)
            {
                var renderer = Body(name, parent, position, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
                renderer.material = Lit();
                return renderer;
            }

            /// <summary>
            /// Each call makes a new material, so no two callers share one.
            /// </summary>
            public static Material Lit() => new Material(Shader.Find("Standard"));

            /// <summary>The content section's panel number n (from 1).</summary>
            static Transform Panel(GameObject section, int n) => section.transform.Find($"Panel{section.transform.GetSiblingIndex() + 1}.{n}");

            /// <summary>
            /// Parents with worldPositionStays false, then sets the world position, so position is
            /// in world space, not relative to the parent.
            /// </summary>
            public static Transform Body(string name, Transform parent, Vector3 position, params Type[] components)
            {
                var go = new GameObject(name, components);
                go.transform.SetParent(parent, false);
                go.transform.position = position;
                return go.transform;
            }
        }
    }
}
