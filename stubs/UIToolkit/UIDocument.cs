// Stand-in of Unity's UI Toolkit UIDocument and VisualTreeAsset (UnityEngine.UIElements), with a reader of .uxml views, for
// running this project without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    /// <summary>
    /// Shows a view: rootVisualElement holds a clone of visualTreeAsset, made as soon as anything asks for it (so it is there in
    /// every component's Awake and OnEnable) or when the document is enabled. Disabling the document takes its tree off the panel;
    /// enabling it again clones the view anew, as Unity does, so elements found before are no longer shown.
    /// </summary>
    public class UIDocument : MonoBehaviour
    {
        [SerializeField] VisualTreeAsset sourceAsset;
        [NonSerialized] TemplateContainer root;
        [NonSerialized] bool offPanel;

        public VisualTreeAsset visualTreeAsset
        {
            get => sourceAsset;
            set
            {
                if (ReferenceEquals(sourceAsset, value)) return;
                sourceAsset = value;
                if (root != null) Rebuild();
            }
        }

        public VisualElement rootVisualElement
        {
            get
            {
                if (root == null || (offPanel && isActiveAndEnabled)) Rebuild();
                return root;
            }
        }

        void OnEnable()
        {
            if (root == null || offPanel) Rebuild();
        }

        void OnDisable() => offPanel = true;

        void Rebuild()
        {
            if (root != null) root.document = null;
            root = new TemplateContainer { name = gameObject != null ? gameObject.name + "-container" : "" };
            root.document = this;
            offPanel = false;
            if (sourceAsset != null) sourceAsset.CloneInto(root);
        }

        /// <summary>Whether the tree is this document's current root and the document is active and enabled.</summary>
        internal bool Shows(VisualElement top) => ReferenceEquals(top, root) && !offPanel && !destroyed && isActiveAndEnabled;
        /// <summary>The current root if one was made, without making one.</summary>
        internal VisualElement BuiltRoot => root;
    }

    /// <summary>
    /// A view read from a .uxml file. Each CloneTree makes new elements. The reader knows VisualElement, Button, Label,
    /// ScrollView, Slider, Toggle and FloatField (any other tag gives a plain VisualElement with its name, classes and children),
    /// the attributes name, class, text, value, low-value, high-value, page-size, picking-mode, and display and visibility in an
    /// inline style; Template/Instance (with AttributeOverrides) clone other .uxml files; Style sheets are not read.
    /// </summary>
    public class VisualTreeAsset : ScriptableObject
    {
        [NonSerialized] XElement view;
        [NonSerialized] string file;
        const int MaxTemplateDepth = 16;

        public TemplateContainer CloneTree()
        {
            var container = new TemplateContainer();
            CloneInto(container);
            return container;
        }

        internal void CloneInto(VisualElement target) => CloneInto(target, 0);

        void CloneInto(VisualElement target, int depth)
        {
            if (view == null) return;
            var templates = new Dictionary<string, VisualTreeAsset>();
            foreach (var t in view.Elements().Where(e => e.Name.LocalName == "Template"))
            {
                var name = (string)t.Attribute("name");
                var src = (string)t.Attribute("src") ?? (string)t.Attribute("path");
                var asset = src == null ? null : Read(Locate(src));
                if (name != null && asset != null) templates[name] = asset;
                else Debug.LogError("Template '" + name + "' of " + Path.GetFileName(file) + " could not be found: " + src);
            }
            foreach (var node in view.Elements()) Make(node, target, templates, depth);
        }

        void Make(XElement node, VisualElement parent, Dictionary<string, VisualTreeAsset> templates, int depth)
        {
            var tag = Tag(node);
            if (tag == "Template" || tag == "Style" || tag == "AttributeOverrides") return;
            VisualElement e;
            if (tag == "Instance" || tag == "TemplateContainer")
            {
                var container = new TemplateContainer();
                var key = (string)node.Attribute("template");
                if (key != null && templates.TryGetValue(key, out var asset))
                {
                    if (depth < MaxTemplateDepth) asset.CloneInto(container, depth + 1);
                    else Debug.LogError("Templates of " + Path.GetFileName(file) + " nest too deeply");
                }
                else if (key != null) Debug.LogError("Template '" + key + "' is not defined in " + Path.GetFileName(file));
                foreach (var o in node.Elements().Where(x => Tag(x) == "AttributeOverrides"))
                {
                    var target = (string)o.Attribute("element-name");
                    foreach (var hit in container.Tree().Where(x => x.name == target).ToList())
                        Apply(hit, o.Attributes().Where(a => a.Name.LocalName != "element-name"));
                }
                e = container;
            }
            else e = Create(tag);
            Apply(e, node.Attributes());
            parent.Add(e);
            foreach (var child in node.Elements()) Make(child, e, templates, depth);
        }

        static string Tag(XElement node)
        {
            var n = node.Name.LocalName;
            int dot = n.LastIndexOf('.');
            return dot >= 0 ? n.Substring(dot + 1) : n;
        }

        static VisualElement Create(string tag)
        {
            switch (tag)
            {
                case "Button": return new Button();
                case "Label": return new Label();
                case "ScrollView": return new ScrollView();
                case "Slider": return new Slider();
                case "Toggle": return new Toggle();
                case "FloatField": return new FloatField();
                default: return new VisualElement();
            }
        }

        static void Apply(VisualElement e, IEnumerable<XAttribute> attributes)
        {
            var list = attributes.Where(a => !a.IsNamespaceDeclaration).ToDictionary(a => a.Name.LocalName, a => a.Value);
            string v;
            if (list.TryGetValue("name", out v)) e.name = v;
            if (list.TryGetValue("class", out v))
                foreach (var c in v.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)) e.AddToClassList(c);
            if (list.TryGetValue("picking-mode", out v) && Enum.TryParse(v, true, out PickingMode mode)) e.pickingMode = mode;
            if (list.TryGetValue("style", out v)) InlineStyle(e, v);
            if (e is TextElement t && list.TryGetValue("text", out v)) t.text = v;
            switch (e)
            {
                case Slider s:
                    if (list.TryGetValue("low-value", out v) && Number(v, out var lo)) s.lowValue = lo;
                    if (list.TryGetValue("high-value", out v) && Number(v, out var hi)) s.highValue = hi;
                    if (list.TryGetValue("page-size", out v) && Number(v, out var page)) s.pageSize = page;
                    if (list.TryGetValue("value", out v) && Number(v, out var sv)) s.SetQuietly(sv);
                    break;
                case FloatField f:
                    if (list.TryGetValue("value", out v) && Number(v, out var fv)) f.SetQuietly(fv);
                    break;
                case Toggle g:
                    if (list.TryGetValue("value", out v) && bool.TryParse(v, out var on)) g.SetQuietly(on);
                    break;
            }
        }

        static bool Number(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

        /// <summary>The inline style's display and visibility; other properties only draw.</summary>
        static void InlineStyle(VisualElement e, string css)
        {
            foreach (var rule in css.Split(';'))
            {
                int colon = rule.IndexOf(':');
                if (colon < 0) continue;
                string prop = rule.Substring(0, colon).Trim().ToLowerInvariant(), value = rule.Substring(colon + 1).Trim().ToLowerInvariant();
                if (prop == "display") e.style.display = value == "none" ? DisplayStyle.None : DisplayStyle.Flex;
                else if (prop == "visibility") e.style.visibility = value == "hidden" ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>A template's file: a project path (project://database/Assets/...) or a path relative to this view's file.</summary>
        string Locate(string src)
        {
            var s = src;
            int cut = s.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0) s = s.Substring(0, cut);
            s = Uri.UnescapeDataString(s);
            const string project = "project://database/";
            if (s.StartsWith(project, StringComparison.Ordinal)) s = s.Substring(project.Length);
            int res = s.LastIndexOf("Resources/", StringComparison.Ordinal);
            var candidates = new List<string>();
            if (res >= 0) candidates.Add(Path.Combine(Resources.Root, s.Substring(res + "Resources/".Length)));
            candidates.Add(Path.Combine(Path.GetDirectoryName(file) ?? "", s));
            var found = candidates.FirstOrDefault(File.Exists);
            if (found != null) return found;
            return Directory.Exists(Resources.Root)
                ? Directory.GetFiles(Resources.Root, Path.GetFileName(s), SearchOption.AllDirectories).FirstOrDefault()
                : null;
        }

        static readonly Dictionary<string, VisualTreeAsset> read = new Dictionary<string, VisualTreeAsset>();

        /// <summary>Reads a .uxml file once; a file that is not well-formed logs an error and gives no asset, as Unity's import fails.</summary>
        internal static VisualTreeAsset Read(string path)
        {
            if (path == null || !File.Exists(path)) return null;
            var full = Path.GetFullPath(path);
            if (read.TryGetValue(full, out var known)) return known;
            try
            {
                var doc = XDocument.Load(full);
                var asset = new VisualTreeAsset { view = doc.Root, file = full, name = Path.GetFileNameWithoutExtension(full) };
                return read[full] = asset;
            }
            catch (XmlException e)
            {
                Debug.LogError(Path.GetFileName(full) + ": invalid UXML: " + e.Message);
                return null;
            }
        }
    }

    /// <summary>Lets Resources.Load read .uxml files as VisualTreeAssets.</summary>
    static class UxmlResources
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Register() =>
            Resources.loaders[".uxml"] = (path, type) => type.IsAssignableFrom(typeof(VisualTreeAsset)) ? VisualTreeAsset.Read(path) : null;
#pragma warning restore CA2255
    }
}
