/*
 * Drives the menu scene and the subject scenes with simulated clicks, slides, key presses and
 * frame steps, then checks what results: which panels are active, image colours, the active scene
 * name, screen orientation, audio source state, and the OpenURL lines and quit requests the player
 * records. Most tests start their scene through the shared Start helper. The tests that depend on
 * saved preferences call Fresh, write PlayerPrefs, start the scene through Host.Scenes and step
 * one frame, so the scene's start-up code sees the stored values. Private fields are read by name
 * through Get and Hidden, so renaming such a field in the game makes these tests fail.
 */
using System.Linq;
using Script.Audio;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The menu's jobs: subjects and their purchase check, the demo books, the profile, the sound controls and the
    /// quit popup, and the subjects' scenes' way back.</summary>
    public class MenuJobsTests
    {
        /// <summary>
        /// Reads a private field by name and casts it to GameObject; if the field holds some other
        /// type, the cast throws and the test fails at once.
        /// </summary>
        static GameObject Hidden(object owner, string field) => (GameObject)Get(owner, field);

        [Fact] // J-A-8, J-A-9
        public void ALockedSubjectShowsThePurchasePanelWhoseBuyButtonOpensTheShop()
        {
            Start("menuScene");
            // A subject that has not been bought is drawn gray, and clicking it opens the purchase
            // panel while the menu scene stays active.
            Assert.Equal(Color.gray, Go("PhysicsScene").GetComponent<Image>().color);
            var panel = Hidden(Find<CourseManager>(), "purchasePanner");
            User.Click("PhysicsScene");
            Assert.True(panel.activeSelf);
            Assert.Equal("menuScene", Active);
            // Waits 0.6 seconds of play time before checking the scale, so the panel has reached
            // its full size of one.
            Player.Run(0.6f);
            Assert.Equal(Vector3.one, Go("purchaseGameObject").transform.localScale);
            // Buying logs an OpenURL line for the shop and closes the panel.
            User.Click("purchaseButton");
            Assert.Contains("OpenURL: https://coursehub.example/all-courses/24", Player.Log);
            Assert.False(panel.activeSelf);
            // Clicking a second locked subject reopens the panel, so the following assertion shows
            // that the hide button closes it rather than it simply staying closed.
            User.Click("ChemistryScene");
            User.Click("purchasePannerHideButton");
            Assert.False(panel.activeSelf);
        }

        [Fact] // J-A-8
        public void ABoughtSubjectOpensItsSceneInPortrait()
        {
            Fresh();
            // The stored list is comma separated; the non-numeric entry x must not prevent entry 2
            // from unlocking ChemistryScene, and PhysicsScene stays gray.
            PlayerPrefs.SetString("PurchasedSubjects", "x,2");
            Host.Scenes.Start("menuScene");
            // One step runs the scene's start-up, which colours the subject buttons before they
            // are read.
            Player.Step();
            Assert.Equal(Color.white, Go("ChemistryScene").GetComponent<Image>().color);
            Assert.Equal(Color.gray, Go("PhysicsScene").GetComponent<Image>().color);
            User.Click("ChemistryScene");
            // The scene load finishes on the next step; the subject then switches the screen to
            // portrait.
            Player.Step();
            Assert.Equal("ChemistryScene", Active);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact] // J-A-43, J-A-10
        public void TheDemoBooksPanelLoadsADemoSubjectWithAProgressBar()
        {
            Start("menuScene");
            var panel = Hidden(Find<Script.MenuSceneLoad.BookDemoControll>(), "panel");
            User.Click("bookDemoBtn");
            Assert.True(panel.activeSelf);
            // Opening the demo panel records the demo scene type and the menu scene as the way
            // back in MyBack's static fields.
            Assert.Equal("Demo", MyBack.sceneTypeMyBack);
            Assert.Equal("menuScene", MyBack.demoSceneMyBack);
            User.Click("panel/content/exitBtn");
            Assert.False(panel.activeSelf);
            User.Click("bookDemoBtn");
            // The loading text cannot be found until a subject has been picked.
            Assert.Null(Go("loadingText"));
            User.Click("physic1StSubjectBtnClick");
            Assert.True(Go("loadingUI").activeSelf);
            // After only 0.05 seconds the progress bar is expected to be full and the label to
            // read 100%. The scene change follows within another 0.5 seconds.
            Player.Run(0.05f);
            Assert.Equal("100%", Go("loadingText").GetComponent<TMP_Text>().text);
            Assert.Equal(1f, Go("progressBar").GetComponent<Slider>().value);
            Player.Run(0.5f);
            Assert.Equal("PhysicsScene", Active);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact] // J-A-40, J-A-41, J-A-42
        public void TheProfileShowsTheUserAndLeadsToTheDeleteConfirmation()
        {
            Fresh();
            // The saved username is written before the scene starts, so the profile panel can show
            // it.
            PlayerPrefs.SetString("SavedUsername", "01711111111");
            Host.Scenes.Start("menuScene");
            Player.Step();
            User.Click("profileBtn");
            Player.Run(0.6f);
            Assert.Equal("01711111111", Go("usernameTxt").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(Vector3.one, Go("profilePanel/content").transform.localScale);
            // A second click on profileBtn closes the open panel, so the button toggles it.
            User.Click("profileBtn");
            Assert.Null(Go("profilePanel"));
            User.Click("profileBtn");
            User.Click("panelDeActiveBtn");
            Assert.Null(Go("profilePanel"));
            User.Click("profileBtn");
            // Delete replaces the profile panel with the confirmation panel.
            User.Click("deleteBtn");
            Assert.Null(Go("profilePanel"));
            Assert.NotNull(Go("deletePanel"));
            // Yes logs the account-delete address built from Server.Url and leaves the
            // confirmation in place, since No is clicked on it next.
            User.Click("yesBtn");
            Assert.Equal("OpenURL: " + Server.Url + "/account/delete", Player.Log.Last());
            User.Click("noBtn");
            Assert.Null(Go("deletePanel"));
        }

        [Fact] // J-A-44
        public void TheBuyTextPanelStartsHiddenAndItsExitHidesIt()
        {
            Start("menuScene");
            var panel = Hidden(Find<BuyTextPanel>(), "panel");
            Assert.False(panel.activeSelf);
            // The panel is switched on directly so that its exit button can be reached.
            panel.SetActive(true);
            User.Click("panel/content/exitBtn");
            Assert.False(panel.activeSelf);
        }

        [Fact] // J-A-25, J-A-24
        public void TheFirstSceneLoopsTheMusicAndTheMenuControlsVolumeAndMutes()
        {
            // Logging in loads the first scene, where the looping bgm clip is expected to be
            // playing already.
            LogIn(NewUser());
            var audio = AudioManager.Instance;
            var music = (AudioSource)Get(audio, "bgmSource");
            var effects = (AudioSource)Get(audio, "sfxSource");
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("bgm", music.clip.name);
            var icon = Go("sfxButton").GetComponent<Image>();
            // The slider value is written straight into the music source's volume.
            User.Slide("slider", 0.25f);
            Assert.Equal(0.25f, music.volume);
            // Moving the slider to zero switches the sfxButton icon to the sprite named off.
            User.Slide("slider", 0f);
            Assert.Equal("off", icon.sprite.name);
            // The click is expected to leave exactly this state: the on sprite, effects volume
            // one, and the effects source muted.
            User.Click("sfxButton");
            Assert.Equal("on", icon.sprite.name);
            Assert.Equal(1f, effects.volume);
            Assert.True(effects.mute);
            // The music button mutes the music source and greys its icon.
            User.Click("bgmButton");
            Assert.True(music.mute);
            Assert.Equal(Color.gray, Go("bgmButton/icon").GetComponent<Image>().color);
        }

        [Fact] // J-A-25
        public void AConfigGivesTheFirstClipOfATypeOrNone()
        {
            var config = ScriptableObject.CreateInstance<AudioConfig>();
            AudioClip first = new AudioClip(), second = new AudioClip();
            // Both entries use the Click type, so GetClip must return the first entry's clip and
            // not the last one's. A type with no entry gives null.
            config.soundEntries = new System.Collections.Generic.List<AudioConfig.SoundEntry>
            {
                new AudioConfig.SoundEntry { type = SoundType.Click, clip = first },
                new AudioConfig.SoundEntry { type = SoundType.Click, clip = second },
            };
            Assert.Same(first, config.GetClip(SoundType.Click));
            Assert.Null(config.GetClip(SoundType.Rain));
        }

        [Fact] // J-E-53, J-E-54
        public void TheExitButtonAsksBeforeQuitting()
        {
            // Reads the handler's private noticePopUP field every time it is called.
            static Utilities.NoticePopUP Popup() => (Utilities.NoticePopUP)Get(Find<Utilities.BackButtonPopupHandler>(), "noticePopUP");
            // The setup callback turns off showMiddleButton, so the middle button is expected to
            // be absent when the popup shows.
            Start("menuScene", () => Set(Popup(), "showMiddleButton", false));
            var popup = Popup();
            User.Click("exitButton");
            Assert.True(popup.gameObject.activeSelf);
            // The title and info are expected to read exactly titleField and infoField.
            Assert.Equal(("titleField", "infoField"), (Go("NoticePopUP/title").GetComponent<TMP_Text>().text, Go("NoticePopUP/info").GetComponent<TMP_Text>().text));
            Assert.False(Go("middleButton") != null);
            Player.Run(0.6f);
            Assert.Equal(Vector3.one, Go("NoticePopUP/panel").transform.localScale);
            // The right button closes the popup without quitting. Only the left button, after a
            // second exitButton click, requests the quit.
            User.Click("rightButton");
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(Player.QuitRequested);
            User.Click("exitButton");
            User.Click("leftButton");
            Assert.True(Player.QuitRequested);
        }

        [Fact] // J-A-47, J-A-48
        public void ASubjectSceneGoesBackToTheMenuByButtonOrEscapeAndItsExitQuits()
        {
            Start("PhysicsScene");
            // In a subject scene, the menu button and Escape both lead back to menuScene.
            User.Click("menuButton");
            Player.Step();
            Assert.Equal("menuScene", Active);
            Host.Scenes.Start("BiologyScene");
            User.Key(KeyCode.Escape);
            Player.Step();
            Assert.Equal("menuScene", Active);
            Host.Scenes.Start("ChemistryScene");
            // Calling LoadScene directly on SceneManage to load PhysicsScene leaves the screen in
            // LandscapeLeft.
            Find<Script.MenuSceneLoad.SceneManage>().LoadScene("PhysicsScene");
            Player.Step();
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            // In a subject scene, exitButton requests the quit at once, with no popup in between.
            User.Click("exitButton");
            Assert.True(Player.QuitRequested);
        }

        [Fact] // J-A-54
        public void TheFpsCounterSettlesAtTheFrameRate()
        {
            Start("FPSDISPLAY");
            Player.Run(2f);
            // After two seconds the label must read FPS 60 or FPS 61, so rounding of the measured
            // rate in either direction passes.
            Assert.Matches("^FPS: 6[01]$", Go("fpsText").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact] // J-A-55
        public void TheKidneySceneHidesItsMenuButton()
        {
            Start("ResetButtonClick");
            // The menu button is not found once this scene has started.
            Assert.Null(Go("menuButton"));
        }

        [Fact] // J-A-47
        public void EscapeInASubjectSceneLoadsTheMenuSceneSetOnItInPortrait()
        {
            // Pointing MenuManager's private menuScene field at BiologyScene shows that Escape
            // loads whatever scene that field names, not a fixed one.
            Start("PhysicsScene", () => Set(Find<MenuManager>(), "menuScene", "BiologyScene"));
            // The screen is set to landscape first so that the switch to portrait can be seen.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            User.Key(KeyCode.Escape);
            Player.Run(0.1f);
            Assert.Equal("BiologyScene", Active);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }
    }
}
