using System.Collections.Generic;
using System.Linq;
using BIO_CHA_2;
using BIO_CHA_3;
using Script.NewInputSystem;
using Script.UISystem.View;
using TMPro;
using UI;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The biology chapter in the chapter frame: three sections switched from the bottom tabs, each seen through its
    /// own Cinemachine camera (with its panner) and holding a model whose materials fade, its labels, and the objects shown
    /// while it is current: the cell animation and a hint in the first, the toggled sub-sections and the drop-down in the
    /// second, the neuron's sub-sections and the step sequence in the third. The lessons' parts also start on their own.</summary>
    public static partial class Scenes
    {
        /// <summary>The biology chapter: its scene, its id at the backend and its book.</summary>
        public const string BiologyChapter = "BioHscPart1Ch3";
        public const int BiologyChapterId = 503, BiologyBookId = 5;

        static partial void AddBiology()
        {
            Add(BiologyChapter, () =>
            {
                var frame = Frame(BiologyChapterId, 3);
                // Made first, so its Awake hides the sections' objects before they wake.
                var sequence = new GameObject("BiologySequenceController").AddComponent<BiologySequenceController>();
                var cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
                var sections = new List<BiologySectionData>();
                for (int i = 1; i <= 3; i++)
                {
                    var model = Model("Model" + i, new Vector3(i * 20f, 0f, 0f));
                    var panner = Panner("Camera" + i, model);
                    var data = new BiologySectionData { m_CameraIndex = i - 1, cameraPanner = panner };
                    Wiring.Set(data, "m_LabelControllers", new List<LabelController> { Labels("Labels" + i, model) });
                    Wiring.Set(data, "m_MaterialControllers", new List<MaterialController> { model.gameObject.AddComponent<MaterialController>() });
                    Renderers(model, data.MaterialControllers.First(), "m_MeshRenders", "m_LineRenders");
                    sections.Add(data);
                    Wiring.Get<List<CinemachineCamera>>(cameras, "m_CinemachineCameras").Add(panner.cam);
                }
                var hint = new GameObject("UIItemActivator").AddComponent<UIItemActivator>();
                hint.CamPriority = sections[0].cameraPanner.cam;
                hint.itemObject = new[] { Ui("Hint", frame.Canvas) };
                sections[0].m_Transforms.Add(Ui("AnimationSliderControl", frame.Canvas).AddComponent<AnimationSliderControl>().transform);
                sections[1].m_Transforms.Add(ToggledSubsections(frame.Canvas, new Vector3(40f, 0f, 0f)).transform);
                sections[1].m_Transforms.Add(Dropdown(frame.Canvas).transform);
                sections[2].m_Transforms.Add(Neuron(frame.Canvas, new Vector3(60f, 0f, 0f)).transform);
                sections[2].m_Transforms.Add(Sequence(frame.Canvas).transform);
                Wiring.Set(sequence, "m_SectionData", sections);
            });
            Add("ToggleSubsections", () => ToggledSubsections(Basics(), Vector3.zero));
            Add("NuronSubSections", () => Neuron(Basics(), Vector3.zero));
            Add("SubSectionBIO", () =>
            {
                var canvas = Basics();
                var sub = new GameObject("SubSectionBIO").AddComponent<SubSectionBIO>();
                Wiring.Set(sub, "m_SubsectionsTransforms", Parts(sub.transform, 2));
                SubMenu<Submenu>(sub, canvas, "SubButton");
            });
            Add("DropdownBehavior", () => Dropdown(Basics()));
            Add("SequentialObjectDisplayer", () => Sequence(Basics()));
            Add("CameraPanner", () =>
            {
                Basics();
                Panner("CameraPanner", Model("Model", Vector3.zero));
            });
            Add("MatarialTransparentController", () =>
            {
                var canvas = Basics();
                var model = Model("Model", new Vector3(0f, 0f, 5f));
                var fader = model.gameObject.AddComponent<MatarialTransparentController>();
                Wiring.Set(fader, "materialController", model.gameObject.AddComponent<MaterialController>());
                Wiring.Set(fader, "m_MeshRenders", new List<Renderer> { model.GetComponent<MeshRenderer>() });
                Part<Button>(null, "ActivatedMeshRenderer", canvas).onClick.AddListener(fader.ActivatedMeshRenderer);
                Part<Button>(null, "DeactivatedMeshRenderer", canvas).onClick.AddListener(fader.DeactivatedMeshRenderer);
            });
            Add("MaterialFade", () =>
            {
                var canvas = Basics();
                var fader = new GameObject("MaterialFade").AddComponent<MaterialFade>();
                var model = Model("Model", new Vector3(0f, 0f, 5f)).gameObject;
                var material = model.GetComponent<MeshRenderer>().material;
                Part<Button>(null, "FadeOut", canvas).onClick.AddListener(() => fader.FadeOut(model, material, 1f));
                Part<Button>(null, "FadeIn", canvas).onClick.AddListener(() => fader.FadeIn(model, material, 1f));
            });
            Add("TargetDNASelection", () =>
            {
                Basics();
                var dna = Model("DNA", new Vector3(0f, 0f, 5f)).gameObject;
                dna.AddComponent<BoxCollider>();
                var prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                var particles = new GameObject("Highlight", typeof(ParticleSystem));
                particles.transform.SetParent(prefabs.transform);
                dna.AddComponent<TargetDNASelection>().highlightParticlesPrefab = particles;
            });
            Add("BIO_CHA_2.DrawLine", () =>
            {
                Basics();
                var lines = new GameObject("DrawLine").AddComponent<BIO_CHA_2.DrawLine>();
                lines.startPoint = Spot("Start", Vector3.zero);
                lines.endPoints = new[] { Spot("End1", new Vector3(4f, 0f, 0f)), Spot("End2", new Vector3(0f, 4f, 0f)) };
                lines.directionSignSprite = new Sprite { name = "arrow" };
            });
            Add("DragZoomBehavior", () =>
            {
                Basics();
                new GameObject("DragZoomBehavior").AddComponent<DragZoomBehavior>().virtualCamera = VirtualCamera("virtualCamera", new Vector3(0f, 0f, -10f));
            });
        }

        /// <summary>A model at the point: a mesh with its own material, and an outline line as its child.</summary>
        static Transform Model(string name, Vector3 at)
        {
            var model = new GameObject(name, typeof(MeshFilter));
            model.transform.position = at;
            model.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            new GameObject("Outline", typeof(LineRenderer)).transform.SetParent(model.transform, false);
            return model.transform;
        }

        /// <summary>Lists the model's mesh and line renderers in a fading controller, as its context menu would.</summary>
        static void Renderers(Transform model, MonoBehaviour controller, string meshes, string lines)
        {
            Wiring.Set(controller, meshes, new List<Renderer> { model.GetComponent<MeshRenderer>() });
            Wiring.Set(controller, lines, new List<LineRenderer> { model.GetComponentInChildren<LineRenderer>() });
        }

        /// <summary>A Cinemachine camera 10 units in front of the model (with its composer), orbiting it with a CameraPanner.</summary>
        static CameraPanner Panner(string name, Transform model)
        {
            var cam = VirtualCamera(name, model.position + new Vector3(0f, 0f, -10f));
            cam.gameObject.AddComponent<CinemachinePositionComposer>();
            var panner = cam.gameObject.AddComponent<CameraPanner>();
            panner.cam = cam;
            panner.target = model;
            return panner;
        }

        /// <summary>A LabelController over one 3D label on the model, its text a placeholder named after the list it is in.</summary>
        static LabelController Labels(string name, Transform model)
        {
            var labels = new GameObject(name).AddComponent<LabelController>();
            labels.transform.SetParent(model, false);
            var label = new GameObject("Label").AddComponent<TextMeshPro>();
            label.text = "m_Labels";
            label.transform.SetParent(labels.transform, false);
            Wiring.Set(labels, "m_Labels", new List<TMP_Text> { label });
            return labels;
        }

        /// <summary>That many part objects (Part1, Part2, ...) under the holder, the first shown.</summary>
        static List<Transform> Parts(Transform holder, int count) =>
            Enumerable.Range(1, count).Select(i =>
            {
                var part = new GameObject("Part" + i);
                part.transform.SetParent(holder, false);
                part.SetActive(i == 1);
                return part.transform;
            }).ToList();

        /// <summary>A sub-menu on the canvas, its panel hidden until shown, with two buttons named prefix1 and prefix2; set in
        /// the owner's m_Submenu.</summary>
        static void SubMenu<T>(MonoBehaviour owner, Transform canvas, string prefix) where T : ALRIRIO.UI.UIPanelBase
        {
            var menu = Ui(typeof(T).Name, canvas).AddComponent<T>();
            var panel = Panel(menu, "m_Panel", menu.transform);
            Wiring.Set(menu, "m_Buttons", new List<Button> { Part<Button>(null, prefix + 1, panel), Part<Button>(null, prefix + 2, panel) });
            panel.gameObject.SetActive(false);
            Wiring.Set(owner, "m_Submenu", menu);
        }

        /// <summary>ToggleSubsections over two sub-sections, each a model with its renderers' controller, its labels and a part
        /// object, switched by the toggle sub-menu's buttons SubButton1 and SubButton2.</summary>
        static ToggleSubsections ToggledSubsections(Transform canvas, Vector3 at)
        {
            var toggle = new GameObject("ToggleSubsections").AddComponent<ToggleSubsections>();
            var parts = Parts(toggle.transform, 2);
            var entries = new List<BiologySubSectionData>();
            for (int i = 1; i <= 2; i++)
            {
                var model = Model("SubModel" + i, at + new Vector3(i * 3f - 4.5f, 0f, 0f));
                var renderers = model.gameObject.AddComponent<SubSectionMatarialController>();
                Renderers(model, renderers, "m_MeshRenders", "m_LineRenderers");
                var entry = new BiologySubSectionData { m_Transforms = { parts[i - 1] } };
                Wiring.Set(entry, "m_LabelControllers", new List<LabelController> { Labels("SubLabels" + i, model) });
                Wiring.Set(entry, "m_SubSectionMatarialControllers", new List<SubSectionMatarialController> { renderers });
                Wiring.Set(entry, "m_ActivationTime", 0.5f);
                Wiring.Set(entry, "m_DeactivationTime", 0.5f);
                entries.Add(entry);
            }
            Wiring.Set(toggle, "m_subsectionDataList", entries);
            SubMenu<SubMenuToggleControll>(toggle, canvas, "SubButton");
            return toggle;
        }

        /// <summary>The neuron: NuronSubSections with its 5 s timeline over two parts, switched by NeuronButton1 and 2.</summary>
        static NuronSubSections Neuron(Transform canvas, Vector3 at)
        {
            var neuron = new GameObject("Neuron").AddComponent<NuronSubSections>();
            neuron.transform.position = at;
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            timeline.fixedDuration = 5;
            neuron.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>().playableAsset = timeline;
            Wiring.Set(neuron, "m_SubsectionsTransforms", Parts(neuron.transform, 2));
            SubMenu<Submenu>(neuron, canvas, "NeuronButton");
            return neuron;
        }

        /// <summary>The drop-down with its placeholder entry "Select" and two entries, each showing its own group.</summary>
        static DropdownBehavior Dropdown(Transform canvas)
        {
            var behavior = Ui("DropdownBehavior", canvas).AddComponent<DropdownBehavior>();
            behavior.dropdown = Part<TMP_Dropdown>(null, "dropdown", behavior.transform);
            behavior.data = new[] { "Select", "A", "B" };
            behavior.itemHandler = new[] { "A", "B" }.Select((g, i) => new DropdownBehavior.ItemHandler
                { dropDownIndex = i + 1, itemObject = new[] { Ui("Group" + g, canvas) } }).ToArray();
            return behavior;
        }

        /// <summary>The step sequence: three steps shown one by one, its progress slider and its pause button, whose first child
        /// shows while paused and second while playing.</summary>
        static SequentialObjectDisplayer Sequence(Transform canvas)
        {
            var sequence = Ui("SequentialObjectDisplayer", canvas).AddComponent<SequentialObjectDisplayer>();
            sequence.objectsToDisplay = Enumerable.Range(1, 3).Select(i => Ui("Step" + i, sequence.transform)).ToArray();
            sequence.progressSlider = Part<Slider>(null, "progressSlider", sequence.transform);
            sequence.pauseResumeButton = Part<Button>(null, "pauseResumeButton", sequence.transform);
            Ui("resumeImage", sequence.pauseResumeButton.transform, typeof(Image));
            Ui("pauseImage", sequence.pauseResumeButton.transform, typeof(Image));
            return sequence;
        }
    }
}
