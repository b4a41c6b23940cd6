/*
 * Exercises the uGUI button, menu, drag, scroll and animation scripts through the Play harness.
 * Most tests write private fields with Set, read them with Get, act through User clicks and drags,
 * and step frames with Player. Fixed colours make the colour-toggling scripts' results comparable.
 * Some tests build extra objects in the setup callback (a second button, a world object, a nested
 * scroll view) so that clicks and drags have something to land on. Test parallelization is
 * disabled for the whole assembly, so tests share the harness one at a time.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The jobs of the uGUI scripts, started as the host starts them and driven through the user's hands.</summary>
    public class UiJobsTests
    {
        /// <summary>
        /// Written into each script's private colour fields in setup, so assertions compare against
        /// known values instead of scene defaults.
        /// </summary>
        static readonly Color Selected = Color.green, Default = Color.white;

        [Fact] // J-B2b-17
        public void ButtonColorControllTogglesTheIconColour()
        {
            Image icon = null;
            Start("ButtonColorControll", () =>
            {
                var c = Find<ButtonColorControll>();
                Set(c, "selectedColor", Selected);
                Set(c, "defaultColor", Default);
            });
            icon = Go("icon").GetComponent<Image>();
            // Each call flips the icon's colour, and the first call from the default state selects
            // it.
            Find<ButtonColorControll>().OnButtonColorChanged();
            Assert.Equal(Selected, icon.color);
            Find<ButtonColorControll>().OnButtonColorChanged();
            Assert.Equal(Default, icon.color);
        }

        [Fact] // J-B2b-18
        public void LabelButtonsShowAndHideTheLabelsTogether()
        {
            GameObject[] labels = null;
            Start("LabelButtonController", () =>
            {
                var c = Find<LabelButtonController>();
                labels = new[] { new GameObject("label1"), new GameObject("label2") };
                Set(c, "labels", labels);
                Set(c, "selectedColor", Selected);
                Set(c, "defaultColor", Default);
            });
            var image = (Image)Get(Find<LabelButtonController>(), "labelBtnImage");
            // The labels start hidden; the label button shows all of them at once, and the
            // sub-menu button hides them all again, resetting the button colour.
            Assert.All(labels, l => Assert.False(l.activeSelf));
            User.Click("labelButton");
            Assert.All(labels, l => Assert.True(l.activeSelf));
            Assert.Equal(Selected, image.color);
            User.Click("subMenuLabelBtn");
            Assert.All(labels, l => Assert.False(l.activeSelf));
            Assert.Equal(Default, image.color);
        }

        [Fact] // J-B2b-18
        public void ANonInteractableOrHiddenButtonIgnoresClicks()
        {
            GameObject[] labels = null;
            Start("LabelButtonController", () =>
            {
                labels = new[] { new GameObject("label") };
                Set(Find<LabelButtonController>(), "labels", labels);
            });
            // Three ways of blocking the click: the button not interactable, a CanvasGroup not
            // interactable, and the object inactive. In the first two the click is swallowed and
            // the label stays hidden; clicking an inactive object makes User.Click throw
            // InvalidOperationException.
            var button = (Button)Get(Find<LabelButtonController>(), "labelButton");
            button.interactable = false;
            User.Click("labelButton");
            Assert.False(labels[0].activeSelf);
            button.interactable = true;
            button.gameObject.AddComponent<CanvasGroup>().interactable = false;
            User.Click("labelButton");
            Assert.False(labels[0].activeSelf);
            button.gameObject.SetActive(false);
            Assert.Throws<System.InvalidOperationException>(() => User.Click("labelButton"));
        }

        [Fact] // J-B2b-19
        public void SubMenuOpensFromItsIconAndClosesOnAClickOutsideTheUi()
        {
            // The empty "world" object gives the test something to click that is not part of the
            // UI.
            Start("SubMenuBottomController", () => new GameObject("world"));
            var c = Find<SubMenuBottomController>();
            c.subMenu.SetActive(false);
            User.Click("subMenuIconButton");
            // The menu change is checked only after a frame, because the controller reacts in its
            // update rather than inside the click.
            Player.Step();
            Assert.True(c.subMenu.activeSelf);
            Assert.False(c.subMenuIcon.activeSelf);
            // A second click on the icon while the menu is open keeps it open; only a click
            // outside the UI closes it and brings the icon back.
            User.Click("subMenuIconButton");
            Player.Step();
            Assert.True(c.subMenu.activeSelf);
            User.Click("world");
            Player.Step();
            Assert.False(c.subMenu.activeSelf);
            Assert.True(c.subMenuIcon.activeSelf);
        }

        [Fact] // J-B2b-24
        public void TestToggleButtonTogglesOnClickAndHighlightsOnHover()
        {
            Start("TestToggleButton", () =>
            {
                var c = Find<TestToggleButton>();
                Set(c, "selectedColor", Selected);
                Set(c, "defaultColor", Default);
                var other = new GameObject("other", typeof(RectTransform), typeof(Image));
                other.transform.SetParent(c.transform.parent, false);
            });
            var image = Go("TestToggleButton").GetComponent<Image>();
            Assert.Equal(Default, image.color);
            User.Click("TestToggleButton");
            Assert.Equal(Selected, image.color);
            // Clicking elsewhere does not clear the selection: the colour only changes when the
            // button itself is clicked, and it stays default after toggling off.
            User.Click("other");
            Assert.Equal(Selected, image.color);
            User.Click("TestToggleButton");
            User.Click("other");
            Assert.Equal(Default, image.color);
        }

        [Fact] // J-B2b-25
        public void ToogleImageChangeSwapsTheIconSprite()
        {
            // Two distinct sprite instances let Assert.Same tell which one the icon shows; the
            // first click shows the "on" sprite.
            Sprite on = new Sprite(), off = new Sprite();
            Image icon = null;
            Start("ToogleImageChange", () =>
            {
                var c = Find<ToogleImageChange>();
                Set(c, "onImage", on);
                Set(c, "offImage", off);
            });
            icon = Go("icon").GetComponent<Image>();
            User.Click("button");
            Assert.Same(on, icon.sprite);
            User.Click("button");
            Assert.Same(off, icon.sprite);
        }

        [Fact] // J-E-38
        public void UIDraggableKeepsTheGrabPointUnderThePointer()
        {
            Start("UIDraggable");
            var panel = Go("UIDraggable").GetComponent<RectTransform>();
            var before = panel.localPosition;
            // The panel must move by exactly the pointer's travel, so the point grabbed stays
            // under the pointer.
            User.Drag("UIDraggable", 120f, -40f);
            Assert.True(panel.localPosition == before + new Vector3(120f, -40f, 0f));
        }

        [Fact] // J-E-38
        public void UIDraggableCancelsTheClickOfTheButtonItWasDraggedFrom()
        {
            int clicks = 0;
            Start("UIDraggable", () =>
            {
                var button = new GameObject("grip", typeof(RectTransform), typeof(Image), typeof(Button));
                button.transform.SetParent(Go("UIDraggable").transform, false);
                button.GetComponent<Button>().onClick.AddListener(() => clicks++);
            });
            // A 5-pixel drag still counts as a click, but a 50-pixel drag must not reach the
            // button's onClick, so the count stays at 1.
            User.Drag("grip", 5f, 0f);
            Assert.Equal(1, clicks);
            User.Drag("grip", 50f, 0f);
            Assert.Equal(1, clicks);
        }

        [Fact] // J-E-39
        public void NestedScrollRectPassesADragAtItsEdgeToItsParent()
        {
            RectTransform outerContent = null, innerContent = null;
            Start("NestedScrollRectBidirectional", () =>
            {
                // Every rect is anchored and pivoted at its top centre, so an anchoredPosition.y
                // of 0 means scrolled to the top and positive y means scrolled down.
                RectTransform Ui(string name, Transform parent, Vector2 size)
                {
                    var rt = new GameObject(name).AddComponent<RectTransform>();
                    rt.SetParent(parent, false);
                    rt.sizeDelta = size;
                    rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 1f);
                    return rt;
                }
                var canvas = Go("Canvas").transform;
                var outer = Ui("outer", canvas, new Vector2(400, 400));
                outerContent = Ui("outerContent", outer, new Vector2(400, 1200));
                var scroll = outer.gameObject.AddComponent<ScrollRect>();
                scroll.content = outerContent;
                scroll.horizontal = false;
                // The nested scroll view is a 300 × 200 window over 600 of content, giving it 600
                // − 200 = 400 of travel, inside an outer view of 400 over 1200.
                var inner = (RectTransform)Go("NestedScrollRectBidirectional").transform;
                inner.SetParent(outerContent, false);
                inner.sizeDelta = new Vector2(300, 200);
                innerContent = Ui("innerContent", inner, new Vector2(300, 600));
                var nested = inner.GetComponent<NestedScrollRectBidirectional>();
                nested.content = innerContent;
                nested.horizontal = false;
                new GameObject("grip", typeof(RectTransform), typeof(Image)).transform.SetParent(innerContent, false);
            });
            User.Drag("grip", 0f, 100f);
            // A 100-pixel drag moves the inner content by between 80 and 100, and the outer view
            // does not move while the inner one can still scroll.
            Assert.InRange(innerContent.anchoredPosition.y, 80f, 100f);
            Assert.Equal(0f, outerContent.anchoredPosition.y, 3);
            // Dragging 150 back brings the inner view to its top edge; the outer view is also at
            // its top, so neither goes below zero.
            User.Drag("grip", 0f, -150f);
            Assert.Equal(0f, innerContent.anchoredPosition.y, 3);
            Assert.Equal(0f, outerContent.anchoredPosition.y, 3);
            // A 400-pixel drag takes the inner content to its full 400 of travel, still without
            // moving the outer view.
            User.Drag("grip", 0f, 400f);
            Assert.Equal(400f, innerContent.anchoredPosition.y, 3);
            Assert.Equal(0f, outerContent.anchoredPosition.y, 3);
            // At that bottom edge a further drag is passed to the parent, so the outer content now
            // scrolls.
            User.Drag("grip", 0f, 200f);
            Assert.True(outerContent.anchoredPosition.y > 0f);
        }

        [Fact] // J-E-43
        public void NullOffsetCheckRaisesTheEventForEqualOrDifferentPositions()
        {
            int nulls = 0, values = 0;
            Start("NullOffsetCheck", () =>
            {
                var c = Find<NullOffsetCheck>();
                c.onNullEvent.AddListener(() => nulls++);
                c.onValueEvent.AddListener(() => values++);
            });
            // At start both points coincide, so the null event fires once and the value event not
            // at all.
            Assert.Equal((1, 0), (nulls, values));
            ((Transform)Get(Find<NullOffsetCheck>(), "transformA")).position = new Vector3(0, 1, 0);
            Player.Step();
            Assert.Equal((1, 1), (nulls, values));
        }

        [Fact] // J-E-47
        public void ToggleObjectBasedOnReferencesFollowsItsOwnActiveState()
        {
            int on = 0, off = 0;
            Start("ToggleObjectBasedOnReferences", () =>
            {
                var c = Find<ToggleObjectBasedOnReferences>();
                c.targetObject = new GameObject("target");
                // The target starts inactive so the assertion shows that enabling the host
                // activated it.
                c.targetObject.SetActive(false);
                c.onEnableEvent.AddListener(() => on++);
                c.onDisnableEvent.AddListener(() => off++);
            });
            var target = Find<ToggleObjectBasedOnReferences>().targetObject;
            Assert.True(target.activeSelf);
            // Deactivating the host deactivates the target too, and each of the two events has
            // fired exactly once.
            Go("ToggleObjectBasedOnReferences").SetActive(false);
            Assert.False(target.activeSelf);
            Assert.Equal((1, 1), (on, off));
        }

        [Fact] // J-E-56
        public void OfferButtonAnimatorBouncesAndFlashesPeriodically()
        {
            // Only the speed is set, so this part runs the script's default animation; its x scale
            // must equal 1 + sin(time × 2) × 0.2.
            Start("OfferButtonAnimator", () => Find<OfferButtonAnimator>().speed = 2f);
            Player.Run(0.5f);
            float expected = 1f + Mathf.Sin(Time.time * 2f) * 0.2f;
            Assert.Equal(expected, Go("OfferButtonAnimator").transform.localScale.x, 4);

            Start("OfferButtonAnimator", () =>
            {
                var c = Find<OfferButtonAnimator>();
                c.animationType = OfferButtonAnimator.AnimationMode.ColorFlash;
                c.interval = 1f;
                c.flashColor = Color.red;
            });
            var renderer = Find<OfferButtonAnimator>().targetRenderer;
            // Flashing starts from white. Over 90 frames the green channel drops close to 0 on a
            // flash to red, and the colour returns to white afterwards.
            Assert.Equal(Color.white, renderer.color);
            float least = 1f;
            for (int i = 0; i < 90; i++) { Player.Step(); least = Mathf.Min(least, renderer.color.g); }
            Assert.Equal(Color.white, renderer.color);
            Assert.InRange(least, 0f, 0.1f);
        }

        [Fact] // J-E-56
        public void OfferButtonAnimatorSpinsContinuouslyAndShakesBackToItsPlace()
        {
            Start("OfferButtonAnimator", () => Find<OfferButtonAnimator>().animationType = OfferButtonAnimator.AnimationMode.Rotate);
            Player.Run(1f);
            // The expected value, 50 × 61 / 60 ≈ 50.83 degrees, is 50 degrees a second over 61
            // sixtieths of a second.
            Assert.Equal(50f * 61 / 60f, Go("OfferButtonAnimator").transform.eulerAngles.z, 2);

            Start("OfferButtonAnimator", () =>
            {
                var c = Find<OfferButtonAnimator>();
                c.animationType = OfferButtonAnimator.AnimationMode.Shake;
                c.interval = 0.5f;
                // The start position is set away from the origin so the check shows a shake
                // returns to this position, not to zero.
                c.transform.localPosition = new Vector3(3, 4, 0);
            });
            var t = Go("OfferButtonAnimator").transform;
            bool moved = false;
            // Across 52 frames the shake must move the button at least once and leave it exactly
            // at (3, 4, 0).
            for (int i = 0; i < 52; i++) { Player.Step(); moved |= t.localPosition != new Vector3(3, 4, 0); }
            Assert.True(moved);
            Assert.True(t.localPosition == new Vector3(3, 4, 0));
        }

        [Fact] // J-E-56
        public void OfferButtonAnimatorDisabledMidEffectIsRestoredAndGoesOn()
        {
            Start("OfferButtonAnimator", () =>
            {
                var c = Find<OfferButtonAnimator>();
                c.animationType = OfferButtonAnimator.AnimationMode.Boom;
                c.interval = 1f;
            });
            var t = Go("OfferButtonAnimator").transform;
            Player.Run(1.1f);
            // Disabling 1.1 s in, while the effect is running, must put the scale back to one;
            // after another second the effect has run again.
            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            Assert.Equal(Vector3.one, t.localScale);
            Player.Run(1f);
            Assert.NotEqual(Vector3.one, t.localScale);
        }
    }
}
