/*
 * Read-only accessors for the chapter screen, located afresh on every use through the open
 * ChapterUIDocManagerParent. They expose its UI Toolkit root, elements queried by name, the nav
 * bar buttons, the content section objects and the name of the asset the contents area shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using static Game.Tests.Play;
using Button = UnityEngine.UIElements.Button;

namespace Game.Tests
{
    /// <summary>The UI Toolkit chapter screen now open: its document's elements, its nav bar, its content sections and the
    /// view its contents area shows.</summary>
    public static class ChapterScreen
    {
        /// <summary>
        /// Find is called on every access, so the values always describe the chapter screen that is
        /// open at that moment.
        /// </summary>
        static ChapterUIDocManagerParent Open => Find<ChapterUIDocManagerParent>();
        public static VisualElement Root => Open.GetComponent<UIDocument>().rootVisualElement;
        public static T El<T>(string name) where T : VisualElement => Root.Q<T>(name);
        /// <summary>
        /// Every child of the nav scroll view is cast to Button, so any child that is not a Button
        /// throws.
        /// </summary>
        public static List<Button> Nav => El<ScrollView>("navScrollView").Children().Cast<Button>().ToList();
        public static T Sim<T>(int section) where T : Component => Open.contentSections[section].GetComponent<T>();
        /// <summary>
        /// Returns the indices of active content sections in ascending order, for example [0, 2]
        /// when only the first and third are active.
        /// </summary>
        public static int[] ActiveSections => Open.contentSections.Select((s, i) => (s, i)).Where(x => x.s.activeSelf).Select(x => x.i).ToArray();
        /// <summary>
        /// Reads the private contentsAreaAsset field through Get and returns the asset's name.
        /// </summary>
        public static string View => ((VisualTreeAsset)Get(Open, "contentsAreaAsset")).name;
        public static Label Definition => El<Label>("definitionLabel");
        /// <summary>
        /// Compares only the element's inline style visibility, not its resolved style.
        /// </summary>
        public static bool Shown(VisualElement e) => e.style.visibility == Visibility.Visible;
    }
}
