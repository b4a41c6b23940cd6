/*
 * Registers scene builders for the panel scripts on the canvas from Basics. Book and text toggles
 * get their texts, button and colours. The two submenu scenes share Submenu<T>, which builds a
 * panel of three labelled buttons with green as active and white as inactive colour. The Submenu
 * scene also adds a KeplerSubsectionController holding the menu and three subsections. TwoTabs
 * pairs two buttons with two tab objects for a UIManager.
 */
using System.Linq;
using ALRIRIO.UI;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Scenes for the standalone panels: the book buttons with their texts, the text that fades in, the submenus with
    /// their labelled buttons (the plain one shown by a subsection controller), and the two-tab switcher.</summary>
    public static partial class Scenes
    {
        static partial void AddPanels()
        {
            Add("BookToggleTextVisibility", () =>
            {
                var canvas = Basics();
                var book = Ui("BookToggleTextVisibility", canvas).AddComponent<BookToggleTextVisibility>();
                // Two book texts go into bookTexts by name, and the book button's Image into
                // buttonImage.
                Wiring.Set(book, "bookTexts", new[] { Ui("bookText1", canvas), Ui("bookText2", canvas) });
                Wiring.Set(book, "buttonImage", Part<Button>(book, "bookBtn", book.transform).GetComponent<Image>());
                // Active is green and inactive white; this script's inactive field is named
                // deActiveColor.
                Colours(book, Color.green, "deActiveColor", Color.white);
            });
            Add("ToggleTextVisibility", () =>
            {
                var canvas = Basics();
                // The toggle's own object carries an Image beside the button made under it.
                var toggle = Ui("ToggleTextVisibility", canvas, typeof(Image)).AddComponent<ToggleTextVisibility>();
                toggle.textObject = Ui("textObject", canvas);
                Part<Button>(toggle, "bookButton", toggle.transform);
                // Same colours, but this script's inactive field is named inactiveColor.
                Colours(toggle, Color.green, "inactiveColor", Color.white);
            });
            Add("Submenu", () =>
            {
                var menu = Submenu<Submenu>(Basics());
                var subsections = new GameObject("KeplerSubsectionController");
                var shown = Enumerable.Range(1, 3).Select(i => new GameObject("Subsection" + i).transform).ToList();
                // The subsections are parented to the controller's object, and only the first
                // stays active. The controller is added afterwards and given the menu and the
                // three transforms.
                shown.ForEach(s => { s.SetParent(subsections.transform); s.gameObject.SetActive(s == shown[0]); });
                var controller = subsections.AddComponent<KeplerSubsectionController>();
                Wiring.Set(controller, "m_Submenu", menu);
                Wiring.Set(controller, "m_SubsectionsTransforms", shown);
            });
            Add("SubMenuToggleControll", () => Submenu<SubMenuToggleControll>(Basics()));
            Add("UIManager", () =>
            {
                var canvas = Basics();
                TwoTabs(canvas, Ui("uiObject1", canvas));
            });
        }

        /// <summary>The two-tab switcher's buttons, the first tab's object and the second tab's given one.</summary>
        static void TwoTabs(Transform canvas, GameObject second)
        {
            var tabs = Ui("UIManager", canvas).AddComponent<UIManager>();
            // Buttons and objects pair by index: uiButton0 with uiObject0, and uiButton1 with the
            // object the caller passes.
            tabs.uiButtons = new[] { Part<Button>(null, "uiButton0", tabs.transform), Part<Button>(null, "uiButton1", tabs.transform) };
            tabs.uiGameObjects = new[] { Ui("uiObject0", canvas), second };
        }

        /// <summary>The submenu's panel with three buttons, each with a text label for the colours the submenu gives it.</summary>
        static T Submenu<T>(Transform canvas) where T : UIPanelBase
        {
            // The menu object takes the type's name, such as Submenu or SubMenuToggleControll.
            var menu = Ui(typeof(T).Name, canvas).AddComponent<T>();
            var panel = Panel(menu, "m_Panel", menu.transform);
            Wiring.Set(menu, "m_Buttons", Enumerable.Range(1, 3).Select(i =>
            {
                var button = Part<Button>(null, "Button" + i, panel);
                Ui("Text", button.transform, typeof(TextMeshProUGUI));
                return button;
            }).ToList());
            Colours(menu, Color.green, "deActiveColor", Color.white);
            return menu;
        }

        /// <summary>
        /// Sets activeColor by its fixed name, and the inactive colour under the name the caller
        /// passes, because scripts name that field differently.
        /// </summary>
        static void Colours(object owner, Color active, string inactiveField, Color inactive)
        {
            Wiring.Set(owner, "activeColor", active);
            Wiring.Set(owner, inactiveField, inactive);
        }
    }
}
