/*
 * Exercises the TextMesh Pro, dropdown, input-validator and tweened-UI scripts through the shared
 * Play harness. Each test starts a named host object and may adjust its components in a setup
 * callback. It then acts through User (click, pick, type) or moves time with Player.Run and
 * Player.Step, and checks the resulting text, colours, scales or log. Changes is a static list
 * filled by a single TextChanged subscription, so it keeps entries from every earlier test in the
 * class. A test that reads it must clear it first.
 */
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The jobs of the text, dropdown, validator and tweened-UI scripts, started as the host starts them.</summary>
    public class TextJobsTests
    {
        static string Text(string name) => Go(name).GetComponent<TMP_Text>().text;
        /// <summary>
        /// Keeps every (object name, new text) pair raised by Player.TextChanged, in the order
        /// raised; only the looping-reveal test reads it.
        /// </summary>
        static readonly System.Collections.Generic.List<(string, string)> Changes = new System.Collections.Generic.List<(string, string)>();
        /// <summary>
        /// A static constructor runs once per type, so the handler is attached exactly once however
        /// many tests run.
        /// </summary>
        static TextJobsTests() => Player.TextChanged += (go, text) => Changes.Add((go.name, text));

        /// <summary>
        /// Pressing the button before either dropdown has a pick must produce the error text. After
        /// picks 2 and 1, the expected "1 - 2" pins both the order of the two values and the
        /// numbers the script reports for those picks.
        /// </summary>
        [Fact] // J-B2b-26
        public void DropdownSampleReportsThePicksOrAsksForOne()
        {
            Start("DropdownSample");
            User.Click("Button");
            Assert.Equal("Error: Please make a selection", Text("text"));
            User.Pick("dropdownWithPlaceholder", 2);
            User.Pick("dropdownWithoutPlaceholder", 1);
            User.Click("Button");
            Assert.Equal("Selected values:\n1 - 2", Text("text"));
        }

        [Fact] // J-B2b-28
        public void PhoneNumberValidatorFormatsTypedDigits()
        {
            Start("TMP_PhoneNumberValidator");
            // Ten typed digits become "(012) 345-6789": the validator inserts the brackets, the
            // space and the dash itself.
            User.Type("InputField", "0123456789");
            Assert.Equal("(012) 345-6789", Go("InputField").GetComponent<TMP_InputField>().text);
            // The validator also writes this line to the log each time it checks a character, so
            // the log assertion shows it was called.
            Assert.Contains("Trying to validate...", Player.Log);
        }

        [Fact] // J-B2b-28
        public void PhoneNumberValidatorRefusesLettersAndStopsAtFourteenCharacters()
        {
            Start("TMP_PhoneNumberValidator");
            // The "a" is refused, and digits after the tenth are dropped because the formatted
            // text is already fourteen characters: 1 + 3 + 1 + 1 + 3 + 1 + 4.
            User.Type("InputField", "01a2345678901234");
            Assert.Equal("(012) 345-6789", Go("InputField").GetComponent<TMP_InputField>().text);
        }

        [Fact] // J-B2b-27
        public void DigitValidatorLetsOnlyDigitsIn()
        {
            Start("TMP_DigitValidator");
            User.Type("InputField", "4a2-7");
            Assert.Equal("427", Go("InputField").GetComponent<TMP_InputField>().text);
            Assert.Equal("427", Text("Text"));
        }

        [Fact] // J-B2b-23
        public void SubSectionButtonsHighlightOnlyTheClickedOneAndFitTheirText()
        {
            // A 40-pixel-high button gets text long enough to wrap, then is duplicated as a
            // sibling named "second", so two controllers share one parent.
            Start("SubSectionButtonController", () =>
            {
                var first = Find<SubSectionButtonController>();
                ((RectTransform)first.transform).sizeDelta = new Vector2(200, 40);
                first.buttonText.text = "a very long sub-section name that wraps over several lines";
                var second = Object.Instantiate(first.gameObject, first.transform.parent);
                second.name = "second";
            });
            var a = Find<SubSectionButtonController>();
            var b = Go("second").GetComponent<SubSectionButtonController>();
            // Clicking one button must give it the active colour and return the other to the
            // inactive colour, in either order.
            User.Click("second");
            Assert.Equal(b.activeColor, b.buttonImage.color);
            Assert.Equal(a.inActiveColor, a.buttonImage.color);
            User.Click("SubSectionButtonController");
            Assert.Equal(a.activeColor, a.buttonImage.color);
            Assert.Equal(b.inActiveColor, b.buttonImage.color);
            // The height grew from the 40 set above to 80, so the controller resized the button to
            // fit its wrapped text.
            Assert.Equal(80f, ((RectTransform)a.transform).rect.height);
        }

        [Fact] // J-B2b-29
        public void TheTextAnimatorFadesTheScenesTextInCharacterByCharacter()
        {
            Start("TMPTextAnimator");
            // After half a second each character's alpha follows PingPong(time × 255, 255); at t =
            // 0.5 that is 127.5, stored as byte 127.
            Player.Run(0.5f);
            var colours = Find<TMPTextAnimator>().tmpText.textInfo.meshInfo[0].mesh.colors32;
            Assert.Equal("tmpText", Text("tmpText"));
            Assert.Equal((byte)Mathf.PingPong(Time.time * 255f, 255f), colours[0].a);
            // Each TMP character quad uses four vertices, so vertex 4 belongs to the second
            // character, whose fade starts 0.1 s after the first.
            Assert.Equal((byte)Mathf.PingPong((Time.time - 0.1f) * 255f, 255f), colours[4].a);
        }

        [Fact] // J-E-44
        public void OffsetTextShowsTheOffsetBetweenTwoPoints()
        {
            // The setup moves the private point "a" to (1, 2, 3) before the script first writes
            // its text. The expected string shows that position at two decimals after the label.
            Start("OffsetText", () => ((Transform)Get(Find<OffsetText>(), "a")).position = new Vector3(1, 2, 3));
            Assert.Equal("miY - (1.00, 2.00, 3.00)", Text("offsetText"));
        }

        [Fact] // J-E-46
        public void SectionScaleControllerPopsItsTransformsInOneASecond()
        {
            Transform first = null, second = null;
            Start("SectionScaleController", () =>
            {
                first = new GameObject("first").transform;
                second = new GameObject("second").transform;
                second.localScale = new Vector3(2, 2, 2);
                Set(Find<SectionScaleController>(), "m_Transforms", new System.Collections.Generic.List<Transform> { first, second });
            });
            // Popping starts hidden at zero scale, and each transform's own scale is restored
            // later, so "second" returns to 2 rather than 1.
            Assert.Equal(Vector3.zero, second.localScale);
            // By 0.7 s only the first transform has popped; the second, one second behind it, is
            // still at zero until the next run.
            Player.Run(0.7f);
            Assert.Equal(Vector3.one, first.localScale);
            Assert.Equal(Vector3.zero, second.localScale);
            Player.Run(1f);
            Assert.Equal(new Vector3(2, 2, 2), second.localScale);
        }

        [Fact] // J-E-46
        public void SectionScaleControllerWithoutPopOnEnableWaitsForAPopByIndex()
        {
            Transform only = null;
            Start("SectionScaleController", () =>
            {
                only = new GameObject("only").transform;
                Set(Find<SectionScaleController>(), "m_Transforms", new System.Collections.Generic.List<Transform> { only });
                // With pop-on-enable off, nothing grows by itself; only PopTransformByIndex starts
                // the tween for that index.
                Set(Find<SectionScaleController>(), "m_PopTransformsOnEnable", false);
            });
            Player.Run(1f);
            Assert.Equal(Vector3.zero, only.localScale);
            Find<SectionScaleController>().PopTransformByIndex(0);
            Player.Run(0.7f);
            Assert.Equal(Vector3.one, only.localScale);
        }

        [Fact] // J-E-57
        public void ResponsiveLayoutSwitcherShowsTheLayoutForTheAspectAndFadesItIn()
        {
            // The CanvasGroup is added in setup because the fade works on it and the scene's
            // landscape layout has none.
            Start("ResponsiveLayoutSwitcher", () => Find<ResponsiveLayoutSwitcher>().landscapeLayout.AddComponent<CanvasGroup>());
            var s = Find<ResponsiveLayoutSwitcher>();
            Assert.True(s.landscapeLayout.activeSelf);
            Assert.False(s.portraitLayout.activeSelf);
            var fade = s.landscapeLayout.GetComponent<CanvasGroup>();
            // Right after start the shown layout's alpha is still low; within 0.3 s it has faded
            // fully in.
            Assert.InRange(fade.alpha, 0f, 0.5f);
            Player.Run(0.3f);
            Assert.Equal(1f, fade.alpha);
            // Switching the screen to portrait and letting one frame pass must swap which layout
            // is active.
            Screen.orientation = ScreenOrientation.Portrait;
            Player.Step();
            Assert.True(s.portraitLayout.activeSelf);
            Assert.False(s.landscapeLayout.activeSelf);
        }

        [Fact] // J-E-58
        public void TMPDynamicTextViewingTypesLetterByLetterOrWordByWord()
        {
            Start("TMPDynamicTextViewing", () =>
            {
                Go("TMPDynamicTextViewing").GetComponent<TextMeshProUGUI>().text = "Hi there";
                Find<TMPDynamicTextViewing>().typingSpeed = 0.1f;
            });
            // At 0.1 s per letter the first letter shows at once, and after 0.35 s three more have
            // appeared: "Hi t".
            Assert.Equal("H", Text("TMPDynamicTextViewing"));
            Player.Run(0.35f);
            Assert.Equal("Hi t", Text("TMPDynamicTextViewing"));
            Player.Run(1f);
            Assert.Equal("Hi there", Text("TMPDynamicTextViewing"));

            // A second Start in the same test begins again with word-by-word typing at 0.5 s a
            // word.
            Start("TMPDynamicTextViewing", () =>
            {
                Go("TMPDynamicTextViewing").GetComponent<TextMeshProUGUI>().text = "one two three";
                Find<TMPDynamicTextViewing>().typingMode = TMPDynamicTextViewing.TypingMode.WordByWord;
                Find<TMPDynamicTextViewing>().typingSpeed = 0.5f;
            });
            Assert.Equal("one", Text("TMPDynamicTextViewing"));
            Player.Run(0.5f);
            Assert.Equal("one two", Text("TMPDynamicTextViewing"));
        }

        [Fact] // J-E-58
        public void TMPDynamicTextViewingShowsAllAtOnceAndLoopsAfterAPause()
        {
            Start("TMPDynamicTextViewing", () =>
            {
                Go("TMPDynamicTextViewing").GetComponent<TextMeshProUGUI>().text = "Hi";
                Find<TMPDynamicTextViewing>().typingMode = TMPDynamicTextViewing.TypingMode.Instant;
                Find<TMPDynamicTextViewing>().loop = true;
            });
            Assert.Equal("Hi", Text("TMPDynamicTextViewing"));
            // Clearing drops the text changes made while starting, so only the loop's
            // clear-and-refill within 1.05 s is counted.
            Changes.Clear();
            Player.Run(1.05f);
            Assert.Equal(new[] { ("TMPDynamicTextViewing", ""), ("TMPDynamicTextViewing", "Hi") }, Changes);
        }

        [Fact] // J-E-50
        public void TMPDynamicTextViewingDisabledMidRevealRevealsAllOfItWhenEnabled()
        {
            Start("TMPDynamicTextViewing", () =>
            {
                Go("TMPDynamicTextViewing").GetComponent<TextMeshProUGUI>().text = "Hi there";
                Find<TMPDynamicTextViewing>().typingSpeed = 0.1f;
            });
            Player.Run(0.2f);
            var go = Go("TMPDynamicTextViewing");
            // Disabling at 0.2 s interrupts the reveal partway; after re-enabling and one more
            // second the whole text must show.
            go.SetActive(false);
            go.SetActive(true);
            Player.Run(1f);
            Assert.Equal("Hi there", Text("TMPDynamicTextViewing"));
        }
    }
}
