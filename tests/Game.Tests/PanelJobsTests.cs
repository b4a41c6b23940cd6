/*
 * Exercises the chapter frame scene and several small panel scenes with clicks, slides and timed
 * frame runs. It checks the menu bar's UI Toolkit styles, UGUI image and label colours, which
 * objects can be found, the audio manager's sources and the addresses written to the player's log.
 * Menu bar elements are looked up by name in MenuBarController's UI document, and UGUI objects by
 * name or path. The quiz address that the tests expect after OpenChapter carries UserPreferences'
 * auth token. The Button and Image aliases select the UGUI types rather than the UI Toolkit types
 * of the same names. Static event handlers are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Script.Audio;
using StandIn;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static Game.Tests.Play;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

namespace Game.Tests
{
    /// <summary>The chapter frame's menu bar (links, video, sound), book panels, quiz link and viewer sizes, and the standalone
    /// panels: the book and text toggles, the submenus, the two-tab switcher and the opinion link.</summary>
    public class PanelJobsTests
    {
        /// <summary>
        /// Queries the bar's root visual element for the first descendant with the given name.
        /// </summary>
        static VisualElement Bar(string name) => Find<MenuBarController>()._uiDocument.rootVisualElement.Q(name);
        static Color Colour(string name) => Go(name).GetComponent<Image>().color;
        /// <summary>
        /// Reads the first TMP_Text on the button or any of its children.
        /// </summary>
        static Color Label(string button) => Go(button).GetComponentInChildren<TMP_Text>().color;
        static AudioSource Source(string field) => (AudioSource)Get(AudioManager.Instance, field);

        [Fact] // J-A-22
        public void TheMenuBarOpensItsAddressesAndItsVideoButtonFollowsTheSection()
        {
            OpenChapter();
            User.Click("mcqBtn");
            User.Click("cneBtn");
            User.Click("mslBtn");
            // The three links must be logged in click order; other log lines are filtered out
            // first. The quiz link carries the chapter id and the auth token.
            Assert.Equal(new[] {
                "OpenURL: https://learning.example/my-courses/1/exams/quick-mcq?chapterId=108&token=" + UserPreferences.GetAuthToken(),
                "OpenURL: https://learning.example/contact", "OpenURL: https://learning.example/" },
                Player.Log.Where(l => l.StartsWith("OpenURL: ")));
            Assert.Equal(Visibility.Hidden, Bar("MenuBtn").style.visibility);

            var panel = Find<VideoManager>().youtubePanel;
            // The video button toggles the YouTube panel on each click.
            User.Click("bookVideoBtn");
            Assert.True(panel.activeSelf);
            User.Click("bookVideoBtn");
            Assert.False(panel.activeSelf);
            User.Click("2");
            // In section 2 the click itself must throw, so the video button cannot be used there;
            // after 2.1 seconds and a switch to section 3 it opens the panel again.
            Assert.Throws<InvalidOperationException>(() => User.Click("bookVideoBtn"));
            Player.Run(2.1f);
            User.Click("3");
            User.Click("bookVideoBtn");
            Assert.True(panel.activeSelf);
        }

        [Fact] // J-A-23
        public void OneFrameAfterStartTheSoundIsHalfAndMutedAndTheBarDrivesTheAudioManager()
        {
            OpenChapter();
            var bgm = Source("bgmSource");
            var sfx = Source("sfxSource");
            var icons = (Sprite[])Get(Find<MenuBarController>(), "mvbSprite");
            StyleBackground Icon() => Bar("masterSoundBtn").style.backgroundImage;
            StyleColor Tint() => Bar("bgsoundBtn").style.unityBackgroundImageTintColor;
            // Right after opening, music is at half volume and both sources are muted, with the
            // first sprite as the master icon.
            Assert.Equal((0.5f, true, true), (bgm.volume, bgm.mute, sfx.mute));
            Assert.Equal(new StyleBackground(icons[0]), Icon());

            // The master button unmutes only the effects and shows the second sprite; the
            // background button's tint stays white because music is still muted.
            User.Click("masterSoundBtn");
            Assert.Equal((false, true), (sfx.mute, bgm.mute));
            Assert.Equal(new StyleBackground(icons[1]), Icon());
            Assert.Equal(Color.white, Tint());
            User.Click("bgsoundBtn");
            Assert.False(bgm.mute);
            Assert.Equal(Color.green, Tint());
            // A single slider sets the volume of both sources.
            User.Slide("soundSlider", 0.3f);
            Assert.Equal((0.3f, 0.3f), (bgm.volume, sfx.volume));
            // A second master click mutes both sources again, music included, and restores the
            // first icon.
            User.Click("masterSoundBtn");
            Assert.Equal((true, true), (sfx.mute, bgm.mute));
            Assert.Equal(new StyleBackground(icons[0]), Icon());

            var scales = new List<float>();
            // Samples 110 steps of the mslBtn scale, which must pulse between about 1 and a peak
            // of 1.07 to 1.08.
            for (int i = 0; i < 110; i++) { Player.Step(); scales.Add(Bar("mslBtn").transform.scale.x); }
            Assert.InRange(scales.Max(), 1.07f, 1.08f);
            Assert.InRange(scales.Min(), 1f, 1.01f);
        }

        [Fact] // J-A-22, J-A-39
        public void AFrameOpenedWithoutLoginOpensNoQuiz()
        {
            Start("PhysHscPart1Ch8");
            User.Click("mcqBtn");
            User.Click("questionButton");
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("OpenURL"));
            // Without a login, each of the two quiz buttons logs one empty-URL warning and opens
            // nothing.
            Assert.Equal(2, Player.Log.Count(l => l == "Warning: URL is empty or null."));
        }

        [Fact] // J-A-39
        public void TheQuestionBookOpensTheChaptersQuickQuiz()
        {
            OpenChapter();
            User.Click("questionButton");
            Assert.Equal("OpenURL: https://learning.example/my-courses/1/exams/quick-mcq?chapterId=108&token=" + UserPreferences.GetAuthToken(),
                Player.Log.Last());
        }

        [Fact] // J-A-33
        public void TheBookButtonSlidesThePanelInLockedForHalfASecondAndATabHidesItAtOnce()
        {
            Start("PhysHscPart1Ch8");
            // The 0.6-second wait lets the scene settle before the button is clicked.
            Player.Run(0.6f);
            var panel = (RectTransform)((GameObject[])Get(Find<UITransition>(), "bookTexts"))[0].transform;
            var button = Go("UITransition/bookBtn").GetComponent<Button>();
            User.Click("UITransition/bookBtn");
            // While the panel slides in, the book button is locked and coloured green.
            Assert.False(button.interactable);
            Assert.Equal(Color.green, button.GetComponent<Image>().color);
            Player.Run(0.25f);
            // At 0.25 seconds the panel must be part way in, strictly between the screen edges.
            Assert.InRange(panel.anchoredPosition.x, 1f, Screen.width - 1f);
            Player.Run(0.3f);
            // By 0.55 seconds the panel sits at x 0 and the button is clickable again.
            Assert.Equal(0f, panel.anchoredPosition.x);
            Assert.True(button.interactable);

            // Choosing tab 2 hides the panel at once with no slide, removes the large viewer and
            // turns the button back to white.
            User.Click("2");
            Assert.False(panel.gameObject.activeSelf);
            Assert.Null(Go("BigPdfViewer"));
            Assert.Equal(Color.white, button.GetComponent<Image>().color);
        }

        [Fact] // J-A-51
        public void TheSizeButtonsShowOnlyTheChosenViewer()
        {
            Start("PhysHscPart1Ch8");
            User.Click("UITransition/bookBtn");
            User.Click("BigScreenButton");
            // Only one viewer can be found at a time, the one last chosen.
            Assert.Equal((false, true), (Go("SmallPdfViewer") != null, Go("BigPdfViewer") != null));
            User.Click("SmallScreenButton");
            Assert.Equal((true, false), (Go("SmallPdfViewer") != null, Go("BigPdfViewer") != null));
        }

        [Fact] // J-A-34
        public void TheBookButtonShowsAndHidesAllItsTexts()
        {
            Start("BookToggleTextVisibility");
            Assert.Null(Go("bookText1"));
            User.Click("bookBtn");
            // One click shows every book text and turns the button green; a second click hides
            // them and turns it white.
            Assert.True(Go("bookText1") && Go("bookText2"));
            Assert.Equal(Color.green, Colour("bookBtn"));
            User.Click("bookBtn");
            Assert.Null(Go("bookText2"));
            Assert.Equal(Color.white, Colour("bookBtn"));
        }

        [Fact] // J-A-35
        public void TheTextFadesInAndOutAndTheButtonTakesItsColourWhenTheFadeEnds()
        {
            Start("ToggleTextVisibility");
            var text = Find<ToggleTextVisibility>().textObject;
            var group = text.GetComponent<CanvasGroup>();
            // The text object turns on at once, but the button stays white until the fade has
            // finished.
            User.Click("bookButton");
            Assert.True(text.activeSelf);
            Assert.Equal(Color.white, Colour("ToggleTextVisibility"));
            Player.Run(0.1f);
            // Part way through the fade, the alpha must lie strictly between its ends.
            Assert.InRange(group.alpha, 0.1f, 0.9f);
            Player.Run(0.15f);
            Assert.Equal((1f, Color.green), (group.alpha, Colour("ToggleTextVisibility")));
            // On hiding, the object stays active through the fade-out and is switched off only
            // after 0.25 seconds.
            User.Click("bookButton");
            Assert.True(text.activeSelf);
            Player.Run(0.25f);
            Assert.False(text.activeSelf);
            Assert.Equal(Color.white, Colour("ToggleTextVisibility"));
        }

        [Fact] // J-A-36
        public void SubmenuButtonsFlipTheirOwnColourAndPickTheSubsectionAndEnablingPopsThePanelIn()
        {
            Start("Submenu");
            Assert.True(Go("m_Panel"));
            User.Click("Button2");
            // Clicking Button2 greens its label and shows only Subsection2.
            Assert.Equal((Color.white, Color.green), (Label("Button1"), Label("Button2")));
            Assert.Equal((false, true), (Go("Subsection1") != null, Go("Subsection2") != null));
            // Each button flips its own colour on every click instead of acting as a radio group:
            // Button1 turns green while the second Button2 click turns Button2 white.
            User.Click("Button1");
            User.Click("Button2");
            Assert.Equal((Color.green, Color.white), (Label("Button1"), Label("Button2")));

            // The panel is captured before Hide, so it can still be checked after it has been
            // hidden.
            var panel = Go("m_Panel");
            Find<Submenu>().Hide();
            var subsections = Go("KeplerSubsectionController");
            subsections.SetActive(false);
            // Re-enabling the subsection controller reactivates the panel at scale 0.4, and within
            // 0.6 seconds it grows to 1; the comparisons are to three decimal places.
            subsections.SetActive(true);
            Assert.Equal(0.4f, panel.transform.localScale.x, 3);
            Assert.True(panel.activeSelf);
            Player.Run(0.6f);
            Assert.Equal(1f, panel.transform.localScale.x, 3);
        }

        [Fact] // J-A-37
        public void TheToggleSubmenuHighlightsOneButtonAndReportsItsIndex()
        {
            Start("SubMenuToggleControll");
            // At start only the first button is highlighted.
            Assert.Equal((Color.green, Color.white), (Label("Button1"), Label("Button3")));
            var picked = new List<int>();
            Action<int> listener = picked.Add;
            SubMenuToggleControll.OnSubmenuButtonClicked += listener;
            try
            {
                User.Click("Button3");
                User.Click("Button3");
            }
            finally { SubMenuToggleControll.OnSubmenuButtonClicked -= listener; }
            // Clicking Button3 twice reports the zero-based index 2 both times and leaves only
            // Button3 green, so unlike Submenu it does not toggle off.
            Assert.Equal(new[] { 2, 2 }, picked);
            Assert.Equal((Color.white, Color.white, Color.green), (Label("Button1"), Label("Button2"), Label("Button3")));
            // Show is expected to set the panel's scale to 0.4.
            Find<SubMenuToggleControll>().Show();
            Assert.Equal(0.4f, Go("m_Panel").transform.localScale.x, 3);
        }

        [Fact] // J-A-38
        public void TheChosenTabIsDisabledAndShowsItsObject()
        {
            var drawing = new List<bool>();
            EventHandler<bool> listener = (_, on) => drawing.Add(on);
            // The handler is added before Start, so anything raised while the scene starts is
            // recorded too.
            UIManager.OnDrawingSelected += listener;
            try
            {
                Start("UIManager");
                // The chosen tab's button is disabled and only its own object can be found.
                Assert.False(Go("uiButton0").GetComponent<Button>().interactable);
                Assert.True(Go("uiObject0") && !Go("uiObject1"));
                User.Click("uiButton0");
                User.Click("uiButton1");
                Assert.True(Go("uiButton0").GetComponent<Button>().interactable);
                Assert.True(!Go("uiObject0") && Go("uiObject1"));
            }
            finally { UIManager.OnDrawingSelected -= listener; }
            // Across start and both clicks, exactly false and then true must be recorded.
            Assert.Equal(new[] { false, true }, drawing);
        }

        [Fact] // J-B2b-7, J-A-38
        public void TheFramesDrawingTabShowsTheBoardAndHidesTheChaptersNavBarUntilTheFirstTab()
        {
            Start("PhysHscPart1Ch8");
            StyleEnum<DisplayStyle> Nav() => ChapterScreen.El<ScrollView>("navScrollView").style.display;
            // The drawing tab hides the chapter's navigation scroll view and shows DrawingCanvas;
            // the first tab shows the navigation again and removes the canvas.
            User.Click("uiButton1");
            Assert.Equal(DisplayStyle.None, Nav());
            Assert.True(Go("DrawingCanvas"));
            User.Click("uiButton0");
            Assert.Equal(DisplayStyle.Flex, Nav());
            Assert.Null(Go("DrawingCanvas"));
        }

        [Fact] // J-A-45
        public void TheChaptersOpinionButtonOpensItsAddress()
        {
            Start("PhysHscPart1Ch8");
            User.Click("opnionBtn");
            // The opinion button logs Server.Url followed by the opinion path.
            Assert.Equal("OpenURL: " + Server.Url + "/opinion", Player.Log.Last());
        }
    }
}
