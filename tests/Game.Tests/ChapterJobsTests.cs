/*
 * Tests for opening a chapter: signing in, picking a chapter from a list, watching the loading
 * text and orientation, and checking what the chapter scene and its menu bar do afterwards. The
 * in-process tests drive the scene through Play's Player and User helpers, mostly after SignedInAt
 * or Start has set the scene up. The deep-link tests instead launch the host executable through
 * Viewer. They script it over standard input with lines such as "wait 4" and "click MenuBtn", then
 * read its standard output and the preferences file it writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Opening a chapter: the chapter lists (the Android one with its download check), the chapter scene's menu bar,
    /// and the desktop viewer started by a deep link, which runs only as the host's own executable.</summary>
    public class ChapterJobsTests
    {
        /// <summary>
        /// Scene key of the chapter that the deep-link tests expect the viewer to report as its
        /// asset key.
        /// </summary>
        const string Chapter = "Assets/Scenes/Physics/PhysHscPart1Ch8.unity";
        /// <summary>
        /// Address that NotInCatalog puts into a list slot, so that loading that slot fails with
        /// InvalidKeyException.
        /// </summary>
        const string Missing = "Assets/Scenes/Physics/PhysHscPart1Ch9.unity";
        static string LoadingText => Go("loadingText").GetComponent<TextMeshProUGUI>().text;

        /// <summary>Points the first book's third chapter (PhysHscPart1Ch10) at a scene the catalog does not hold, as a list
        /// saved before its chapter was published would.</summary>
        static void NotInCatalog<T>(Func<T, System.Collections.Generic.List<UnityEngine.AddressableAssets.AssetReference>> scenes) where T : MonoBehaviour =>
            scenes(Go("Book1").GetComponent<T>())[2] = new UnityEngine.AddressableAssets.AssetReference(Missing);

        /// <summary>
        /// Starts a scene from a clean state with a saved sign-in token, so that chapter clicks
        /// copy that token into UserPreferences.
        /// </summary>
        static void SignedInAt(string scene)
        {
            Fresh();
            // The token is saved before the scene starts, so the first test can expect
            // GetAuthToken to return "token-1" after the chapter loads.
            PlayerPrefs.SetString("SavedAuthToken", "token-1");
            Host.Scenes.Start(scene);
            // One frame runs the scene's start-up before any click is sent.
            Player.Step();
        }

        [Fact] // J-A-11
        public void AChapterSavesItsIdsAndTokenAndLoadsItsSceneWithProgress()
        {
            SignedInAt("PhysicsScene");
            User.Click("PhysHscPart1Ch8");
            // The orientation is checked right after the click with no frame run, so the switch to
            // landscape must happen in the click handler itself.
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Player.Run(1f);
            Assert.StartsWith("Downloading: ", LoadingText);
            // A total of 3.5 seconds covers the simulated download and the scene switch, after
            // which the chapter's ids and endpoint must be stored.
            Player.Run(2.5f);
            Assert.Equal("PhysHscPart1Ch8", Active);
            Assert.Equal(108, UserPreferences.GetChapterId());
            Assert.Equal(1, UserPreferences.GetBookId());
            Assert.Equal("token-1", UserPreferences.GetAuthToken());
            Assert.Equal(Server.Url + "/chaptertopics/list/withindex/by/chapterId?chapterId", UserPreferences.GetApiEndPoint());
        }

        [Fact] // J-A-11
        public void OfflineTheListWaitsAndAChapterNotInTheCatalogFailsBackToPortrait()
        {
            SignedInAt("PhysicsScene");
            // The list entry is replaced after the scene has started, so the click reads the
            // missing address rather than the catalog one.
            NotInCatalog<Script.MenuSceneLoad.AddressableSceneManage>(l => l.sceneList);
            Player.Online = false;
            User.Click("PhysHscPart1Ch10");
            Player.Run(1f);
            // While offline the list only waits and shows this message; the failure comes after
            // the connection returns.
            Assert.Equal("No Internet Connection.\nWaiting to reconnect...", LoadingText);
            Player.Online = true;
            Player.Run(1.5f);
            Assert.Contains(Player.Log, l => l.StartsWith("InvalidKeyException: No Location found for Key=" + Missing));
            // On failure the loading UI is removed, the orientation goes back to portrait and the
            // menu scene stays active.
            Assert.Null(Go("loadingUI"));
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Assert.Equal("PhysicsScene", Active);
        }

        [Fact] // J-A-12
        public void TheAndroidListDownloadsThenLoadsAndGivesUpAfterThreeFailures()
        {
            SignedInAt("AddressableAndroidSceneManager");
            User.Click("PhysHscPart1Ch8");
            // The Android list records "Scene" as the back target at click time, before any
            // loading has run.
            Assert.Equal("Scene", MyBack.sceneTypeMyBack);
            Player.Run(1f);
            Assert.StartsWith("Downloading: ", LoadingText);
            Player.Run(2.5f);
            Assert.Equal("PhysHscPart1Ch8", Active);

            SignedInAt("AddressableAndroidSceneManager");
            NotInCatalog<AddressableAndroidSceneManager>(l => l.sceneList);
            User.Click("PhysHscPart1Ch10");
            Player.Run(0.5f);
            var text = Go("loadingText").GetComponent<TextMeshProUGUI>();
            Assert.Equal("Download Failed! Retrying (1/3)...", text.text);
            // At 6.5 seconds in total all three attempts have been used, and the final message is
            // left on a text that is no longer shown.
            Player.Run(6f);
            Assert.Equal("Failed after retries. Please try again later.", text.text);
            Assert.False(text.gameObject.activeInHierarchy);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact] // J-A-32
        public void TheBookButtonSlidesTheSmallPdfPanelsInAndOut()
        {
            Start("PhysHscPart1Ch8");
            // The panel is read through Get from the controller's private array, and its first
            // entry is taken.
            var panel = (RectTransform)((GameObject[])Get(Find<BookButtonController>(), "_smallPdfViewerScreen"))[0].transform;
            Player.Run(0.6f);
            // The panel starts inactive, so it is hidden before the first click.
            Assert.False(panel.gameObject.activeSelf);
            User.Click("MenuBar/bookBtn");
            Assert.True(panel.gameObject.activeSelf);
            Player.Run(0.6f);
            // Each slide finishes within 0.6 seconds: opening ends at x 0, and closing ends at x
            // equal to Screen.width, after which the panel is deactivated.
            Assert.Equal(0f, panel.anchoredPosition.x);
            User.Click("MenuBar/bookBtn");
            Player.Run(0.6f);
            Assert.Equal(Screen.width, panel.anchoredPosition.x);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Null(Go("BigPdfViewer"));
        }

        [Fact] // J-A-46
        public void TheMenuButtonGoesBackToTheMenuInPortrait()
        {
            Start("PhysHscPart1Ch8");
            User.Click("MenuBtn");
            // One frame is enough for the menu button's scene switch to take effect.
            Player.Step();
            Assert.Equal("menuScene", Active);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact] // J-A-13
        public void ADeepLinkOpensItsChapterAndASecondViewerEndsTheFirst()
        {
            var first = Viewer("wellalio3dv:/Physics?scene=PhysHscPart1Ch8");
            // The first output line already names the chapter's asset key, so the link is parsed
            // at start-up.
            Assert.Contains("urlDebugText: assetKey: " + Chapter, first.StandardOutput.ReadLine());
            var second = Viewer("wellalio3dv:/Physics?scene=PhysHscPart1Ch8");
            // Starting a second viewer must make the first one exit with a nonzero code within 20
            // seconds.
            Assert.True(first.WaitForExit(20000));
            Assert.NotEqual(0, first.ExitCode);
            second.StandardInput.WriteLine("wait 4");
            second.StandardInput.WriteLine("click MenuBtn");
            // Closing standard input ends the script, so the host can quit after running the
            // commands.
            second.StandardInput.Close();
            // The output is read to the end before waiting, so the child never blocks on a full
            // output pipe while the test waits for it to exit.
            string output = second.StandardOutput.ReadToEnd();
            Assert.True(second.WaitForExit(20000));
            Assert.Contains("urlDebugText: assetKey: " + Chapter, output);
            Assert.Contains("MenuSceneClick Called", output);
        }

        [Fact] // J-A-14
        public void TheViewerChecksTheLinksVersionAndStoresItsChapter()
        {
            // A token of 28 repeated characters, which the stored preferences must hold unchanged.
            string token = new string('t', 28);
            string Link(string version) =>
                $"wellalio3dv:/Physics?file=PhysHscPart1Ch8&endpoint=http://localhost/x?chapterId&chapterId=108&app=viewer&version={version}&bookId=2&token={token}";
            // Version 0.9 in the link makes the viewer open the installer download page; QuitApp
            // then closes it.
            var old = Viewer("TestAddrassable", Link("0.9"));
            old.StandardInput.WriteLine("click QuitApp");
            string output = old.StandardOutput.ReadToEnd();
            Assert.True(old.WaitForExit(20000));
            Assert.Contains("OpenURL: https://downloads.example/desktop/3d-exe/WellaLio3DViewerInstaller.exe", output);

            var current = Viewer("TestAddrassable", Link(UnityEngine.Application.version));
            current.StandardInput.WriteLine("wait 4");
            current.StandardInput.WriteLine("click MenuBtn");
            current.StandardInput.Close();
            output = current.StandardOutput.ReadToEnd();
            Assert.True(current.WaitForExit(20000));
            Assert.Contains("MenuSceneClick Called", output);
            // The preferences file sits under the fresh XDG_DATA_HOME folder that Viewer gave this
            // process.
            string prefs = File.ReadAllText(Path.Combine(current.StartInfo.Environment["XDG_DATA_HOME"], "standin-game", "PlayerPrefs.json"));
            Assert.Contains("\"token\":\"" + token + "\"", prefs);
            // The chapter id from the link, 108, is stored under the key "34".
            Assert.Contains("\"34\":108", prefs);
        }

        /// <summary>The host's own executable, with its preferences in a fresh folder.</summary>
        static Process Viewer(params string[] args)
        {
            // The executable is taken from the test output folder.
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Host"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // ArgumentList passes each argument whole, so a link containing ? and & reaches the
            // host as a single argument.
            foreach (var arg in args) start.ArgumentList.Add(arg);
            // Each process gets a new GUID-named folder, so viewers in one test do not read each
            // other's saved preferences.
            start.Environment["XDG_DATA_HOME"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"))).FullName;
            var process = Process.Start(start);
            // AutoFlush sends each written command line to the host at once instead of holding it
            // in a buffer.
            process.StandardInput.AutoFlush = true;
            return process;
        }

        [Fact] // J-A-32
        public void TheBookButtonStillOpensThePanelsAfterItsBarIsDisabledAndEnabled()
        {
            Start("PhysHscPart1Ch8");
            var book = Find<BookButtonController>();
            // Disabling and re-enabling the controller runs its disable and enable handlers; a
            // click afterwards must still open the panels.
            book.enabled = false;
            book.enabled = true;
            User.Click("MenuBar/bookBtn");
            Player.Run(0.6f);
            Assert.True(((GameObject[])Get(book, "_smallPdfViewerScreen"))[0].activeSelf);
        }

        [Fact] // J-A-46
        public void ALeftChapterScreenNoLongerHearsTheDrawingTab()
        {
            Start("PhysHscPart1Ch8");
            var screen = Find<ChapterUIDocManagerParent>();
            User.Click("MenuBtn");
            Player.Step();
            // An event with no handlers is null, so an empty array stands in for it before the
            // handler targets are checked.
            Assert.DoesNotContain(UI.UIManager.OnDrawingSelected?.GetInvocationList() ?? new Delegate[0], d => d.Target == (object)screen);
        }
    }
}
