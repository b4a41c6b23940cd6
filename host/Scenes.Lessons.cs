/*
 * Registers, under script names, builders that assemble each physics lesson's scene in code. Each
 * builder starts from the canvas Basics returns, creates the objects its components read, fills
 * their fields directly or through Wiring.Set, and adds buttons whose listeners call the
 * controller methods. Local helpers make boxes with their own renderer, buttons and a pair of
 * draggable masses joined by a line. Several names share one builder, so any of a scene's scripts
 * opens the same setup. Positions are picked so grounds, bodies, screens and camera line up.
 */
using System;
using System.Collections.Generic;
using Physics;
using TMPro;
using UI;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>Scenes for the physics lessons that run on their own: the bodies, ground and field their scripts push and hit,
    /// the masses and fields typed into, the forks, the wave, the X-ray bench and the buttons for the calls no code makes.</summary>
    public static partial class Scenes
    {
        static partial void AddLessons()
        {
            // A box standing for a model, with a material of its own (white) so its colour can change.
            GameObject Block(string name, Vector3 position, Vector3 size)
            {
                // Solid supplies the BoxCollider resized here; the renderer's material is a new
                // Standard material, so recolouring one block leaves the others unchanged.
                var go = Solid(name, position);
                go.GetComponent<BoxCollider>().size = size;
                go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                return go;
            }
            // A button on the canvas, wired as the scene's persistent listener would be.
            void CallButton(string name, Transform canvas, UnityEngine.Events.UnityAction call) =>
                Part<Button>(null, name, canvas).onClick.AddListener(call);
            // Two draggable masses 4 units apart before the camera, with the line between them.
            (Transform, Transform, LineRenderer) Masses(string first, string second)
            {
                // x = -2 and x = 2 give the 4-unit gap at depth z = 10. Each mass gets its own
                // ObjectDragController pointed at Camera.main, so either can be dragged.
                var a = Solid(first, new Vector3(-2f, 0f, 10f));
                var b = Solid(second, new Vector3(2f, 0f, 10f));
                a.AddComponent<ObjectDragController>().mainCamera = Camera.main;
                b.AddComponent<ObjectDragController>().mainCamera = Camera.main;
                // The LineRenderer sits on a separate new object named Line. Callers take it, with
                // the two transforms, from the returned tuple.
                return (a.transform, b.transform, new GameObject("Line").AddComponent<LineRenderer>());
            }

            Action falling = () =>
            {
                var canvas = Basics();
                // The camera sits 5 up and 15 behind the origin, facing +z, so the drop line at x
                // = 0, z = 0 lies ahead of it.
                Camera.main.transform.position = new Vector3(0f, 5f, -15f);
                // The ground is centred at y = -0.5 with height 1, which puts its top face at y =
                // 0; it spans 20 by 20 in x and z.
                Solid("Ground", new Vector3(0f, -0.5f, 0f)).GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
                var controller = new GameObject("FallingObjectController").AddComponent<FallingObjectController>();
                // The body starts at y = 10, the same figure set as mMaxHeight below.
                var body = Solid("FallingObject", new Vector3(0f, 10f, 0f)).AddComponent<FallingObject>();
                // Body and controller reference each other: the body holds the controller and its
                // own Rigidbody, and the controller holds the body's transform.
                body.mRigidbody = body.gameObject.AddComponent<Rigidbody>();
                body.controller = controller;
                controller.mfallingObject = body.transform;
                controller.mMaxHeight = 10f;
                controller.mIsVariableGravity = true;
                // The lambda passes a fixed 10 to ApplyVelocity; ResetSimulation is wired as a
                // method group.
                CallButton("ApplyVelocity", canvas, () => controller.ApplyVelocity(10f));
                CallButton("ResetSimulation", canvas, controller.ResetSimulation);
            };
            // Held in a variable so both script names register this one builder.
            Add("FallingObjectController", falling);
            Add("FallingObject", falling);
            Add("CenterOfMassController", () =>
            {
                Basics();
                // The ground is centred at y = -1 with height 1, so its top is at y = -0.5. That
                // is where the unit Body centred at y = 0 has its bottom face, so the body starts
                // resting on the ground, which spans 40 by 40 around z = 10.
                Solid("Ground", new Vector3(0f, -1f, 10f)).GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
                var body = Block("Body", new Vector3(0f, 0f, 10f), Vector3.one);
                body.tag = "Vorkendro";
                var controller = new GameObject("CenterOfMassController").AddComponent<CenterOfMassController>();
                // The Rigidbody goes on the tagged Body and is handed to the controller; colorCube
                // is an empty object switched off from the start.
                controller.mRigidBody = body.AddComponent<Rigidbody>();
                controller.colorCube = new GameObject("colorCube");
                controller.colorCube.SetActive(false);
            });
            Add("GravitationalFieldController", () =>
            {
                var canvas = Basics();
                // The two transforms and the line come from Masses. The mass fields and the r text
                // are made by Part on the canvas, with the controller and a member name passed in.
                var c = new GameObject("GravitationalFieldController").AddComponent<GravitationalFieldController>();
                (c.mBigObject, c.mSmallObject, c.mLineRenderer) = Masses("BigObject", "SmallObject");
                Part<TMP_InputField>(c, "mBigObjectMassInputField", canvas);
                Part<TMP_InputField>(c, "mSmallObjectMassInputField", canvas);
                Part<TextMeshProUGUI>(c, "mRValueText", canvas);
            });
            Add("GravityMassController", () =>
            {
                var canvas = Basics();
                var c = new GameObject("GravityMassController").AddComponent<GravityMassController>();
                (c.mObject1, c.mObject2, c.mLineRenderer) = Masses("Object1", "Object2");
                // Same layout as the gravitational field scene, with one more text for the
                // gravitational constant.
                Part<TMP_InputField>(c, "mObject1MassInputField", canvas);
                Part<TMP_InputField>(c, "mObject2MassInputField", canvas);
                Part<TextMeshProUGUI>(c, "mRvalue", canvas);
                Part<TextMeshProUGUI>(c, "mGravitationalConstant", canvas);
            });
            Add("NorthSouthPoleController", () =>
            {
                var canvas = Basics();
                var c = new GameObject("NorthSouthPoleController").AddComponent<NorthSouthPoleController>();
                c.mVirtualCamera = new GameObject("VirtualCamera").AddComponent<CinemachineVirtualCamera>();
                // There are two steps: step 0 pairs Part1 with field of view 30, and step 1 pairs
                // Part2 with 60. Each step gets a button named Step1 or Step2.
                int[] fov = { 30, 60 };
                for (int i = 0; i < fov.Length; i++)
                {
                    // step copies i for this pass. A for loop has one i shared by all passes, so
                    // lambdas capturing i would all see 2 after the loop and call PlaySequence(2).
                    int step = i;
                    c.mData.Add(new NorthSouthPoleData { mObjects = new List<GameObject> { new GameObject("Part" + (i + 1)) }, mCameraVirtualCameraFOV = fov[i] });
                    CallButton("Step" + (i + 1), canvas, () => c.PlaySequence(step));
                }
            });
            Action car = () =>
            {
                var canvas = Basics();
                // The camera sits 20 above the origin, turned 90 degrees about x to look straight
                // down at the field.
                Camera.main.transform.position = new Vector3(0f, 20f, 0f);
                Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                // The field is centred at (5, -0.5, 5), 40 by 40 with height 1. Its top face is at
                // y = 0, and it covers x and z from -15 to 25.
                var field = Solid("Field", new Vector3(5f, -0.5f, 5f));
                field.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
                field.tag = "Field";
                // At y = 0.5 the unit box of the car rests on the field's top face.
                var physicsCar = Solid("Car", new Vector3(0f, 0.5f, 0f)).AddComponent<PhysicsCar>();
                physicsCar.speed = 2f;
                physicsCar.rotationSpeed = 45f;
                physicsCar.carBodyMaterial = new Material(Shader.Find("Standard"));
                physicsCar.carBodyMaterialOriginalColor = Color.white;
                physicsCar.carBodyMaterialNewColor = Color.yellow;
                var wheel = new GameObject("Wheel");
                // worldPositionStays false keeps the wheel at the car's local origin. Its
                // rotator's directionID is then set to 2 by name.
                wheel.transform.SetParent(physicsCar.transform, false);
                Wiring.Set(wheel.AddComponent<ObjectRotatorAuto>(), "directionID", 2);
                CallButton("StartCar", canvas, physicsCar.StartCar);
                CallButton("StopCar", canvas, physicsCar.StopCar);
            };
            Add("PhysicsCar", car);
            Add("ObjectRotatorAuto", car);
            Action forks = () =>
            {
                Basics();
                // The source fork is at x = -1 and the listening fork at x = 1, 2 units apart at z
                // = 10. Only the source gets ClickToStrike.
                var source = Solid("SourceFork", new Vector3(-1f, 0f, 10f)).AddComponent<TuningFork>();
                source.gameObject.AddComponent<ClickToStrike>();
                var detector = new GameObject("ResonanceDetector").AddComponent<ResonanceDetector>();
                detector.sourceFork = source;
                detector.listeningFork = Solid("ListeningFork", new Vector3(1f, 0f, 10f)).AddComponent<TuningFork>();
            };
            Add("ClickToStrike", forks);
            Add("ResonanceDetector", forks);
            Action wave = () =>
            {
                Basics();
                // One TransverseWaveEdge is shared: the ball and the spring visualizer both take
                // it as their wave.
                var edge = new GameObject("TransverseWaveEdge").AddComponent<TransverseWaveEdge>();
                new GameObject("Ball").AddComponent<BallFollowWave>().wave = edge;
                var springs = new GameObject("Springs").AddComponent<LineSpringVisualizer>();
                springs.wave = edge;
                springs.springLineMaterial = new Material(Shader.Find("Sprites/Default"));
            };
            Add("BallFollowWave", wave);
            Add("LineSpringVisualizer", wave);
            Add("XRayController", () =>
            {
                Basics();
                // The anode, X-ray cone and shielding slab are bare objects without collider or
                // renderer.
                var c = new GameObject("XRayController").AddComponent<XRayController>();
                c.anodeTransform = new GameObject("AnodeTarget").transform;
                c.electronBeam = new GameObject("ElectronBeam").AddComponent<ParticleSystem>();
                c.xrayCone = new GameObject("XRayBeam");
                c.shieldingSlab = new GameObject("ShieldingSlab");
                // Along z, the flesh is at 4, the bone at 7 and the screen at 10; the screen is 4
                // by 4 and 0.1 thick.
                c.screen = Block("FluorescentScreen", new Vector3(0f, 0f, 10f), new Vector3(4f, 4f, 0.1f)).AddComponent<FluorescentScreen>();
                var flesh = Block("Flesh", new Vector3(0f, 0f, 4f), Vector3.one).AddComponent<TestObjectXRay>();
                // Flesh only has its thickness set and Bone only its type; other fields keep the
                // components' defaults.
                flesh.thickness = 2f;
                Block("Bone", new Vector3(0f, 0f, 7f), Vector3.one).AddComponent<TestObjectXRay>().objectType = ObjectType.Bone;
            });
            Add("XRaySimulation", () =>
            {
                var canvas = Basics();
                var tube = new GameObject("XRayTube").AddComponent<XRayTube>();
                tube.electronBeam = new GameObject("ElectronBeam").AddComponent<ParticleSystem>();
                // The beam is stopped and the X-ray line disabled, so the scene opens with neither
                // running nor drawn.
                tube.electronBeam.Stop();
                tube.xRayBeam = new GameObject("XRayBeam").AddComponent<LineRenderer>();
                tube.xRayBeam.enabled = false;
                // The spectrum reads the same tube the simulation gets below.
                var spectrum = new GameObject("XRaySpectrum").AddComponent<XRaySpectrum>();
                spectrum.xRayTube = tube;
                MaterialInteraction Matter(string name, ObjectType type, float thickness, float z)
                {
                    var m = Block(name, new Vector3(0f, 0f, z), Vector3.one).AddComponent<MaterialInteraction>();
                    m.materialType = type;
                    m.thickness = thickness;
                    return m;
                }
                var sim = new GameObject("XRaySimulation").AddComponent<XRaySimulation>();
                sim.xRayTube = tube;
                sim.xRaySpectrum = spectrum;
                // Along z: lead 0.1 thick at 2, flesh 2 thick at 4, bone 1 thick at 6, detector at
                // 10. Flesh and bone go in the materials list, while the shielding is held in its
                // own field.
                sim.materials.Add(Matter("Flesh", ObjectType.Flesh, 2f, 4f));
                sim.materials.Add(Matter("Bone", ObjectType.Bone, 1f, 6f));
                sim.shielding = Matter("Shielding", ObjectType.Lead, 0.1f, 2f);
                sim.detectorRenderer = Block("Detector", new Vector3(0f, 0f, 10f), new Vector3(4f, 4f, 0.1f)).GetComponent<MeshRenderer>();
                sim.detectorTexture = new Texture2D(256, 256);
                CallButton("SimulationButton", canvas, sim.ToggleSimulation);
                CallButton("ShieldingButton", canvas, sim.ToggleShielding);
            });
            Add("KeplerSubsectionController", () =>
            {
                var canvas = Basics();
                var submenu = Ui("Submenu", canvas).AddComponent<Submenu>();
                var panel = Panel(submenu, "m_Panel", submenu.transform);
                var kepler = new GameObject("KeplerSubsectionController").AddComponent<KeplerSubsectionController>();
                Wiring.Set(kepler, "m_Submenu", submenu);
                var buttons = new List<Button>();
                var subsections = new List<Transform>();
                // Since i runs from 1 to 3, button i and Subsection i share a list index:
                // SubmenuButton1 pairs with Subsection1.
                for (int i = 1; i <= 3; i++)
                {
                    buttons.Add(Part<Button>(null, "SubmenuButton" + i, panel));
                    var subsection = new GameObject("Subsection" + i);
                    // The subsections are children of the controller at its local origin, and only
                    // Subsection1 (i == 1) starts active.
                    subsection.transform.SetParent(kepler.transform, false);
                    subsection.SetActive(i == 1);
                    subsections.Add(subsection.transform);
                }
                // The lists are assigned after the loop, once all three entries are in them.
                Wiring.Set(submenu, "m_Buttons", buttons);
                Wiring.Set(kepler, "m_SubsectionsTransforms", subsections);
            });
        }
    }
}
