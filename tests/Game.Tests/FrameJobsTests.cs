/*
 * Drives the chapter frame scene through simulated clicks, restarts and online or offline backend
 * responses, then reads the PDF viewers, note renderers and tab colors. OpenChapter, Reopen and
 * OpenBook move the scene into the state each test needs. Tap turns the static OnSectionSet event
 * into a return value, where −1 means no section was announced. One test points the backend at a
 * changed chapter and afterwards reloads backend.json, so later tests see the original data.
 */
using System;
using System.IO;
using LightShaft.Scripts;
using Paroxe.PdfRenderer;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The chapter frame's jobs: the chapter's data and PDF from the backend and its cache, the note pages of the
    /// small and big viewers, and the bottom section tabs, the free ones and the locked ones.</summary>
    public class FrameJobsTests
    {
        const string Scene = "PhysHscPart1Ch8";
        static PDFViewer Viewer => Find<ChapterDownloader>().pdfViewerGO.GetComponent<PDFViewer>();
        static string Cached => PdfPreferences.GetChapterPath(108);
        /// <summary>
        /// The small renderer is read from a private field of the API manager through Get.
        /// </summary>
        static SectionNoteRenderer Small => (SectionNoteRenderer)Get(Find<ChapterAPIManager>(), "sectionNoteRenderer");
        static SectionNoteRenderer Big => Find<PDFSectionController>().to;
        static GameObject VideoButton => Find<VideoUIReferences>().videoBtn.gameObject;
        static Color Tab(string label) => User.Find(label).GetComponent<Image>().color;

        static void Reopen(bool online = true)
        {
            Restart(Scene, online);
            // The short run lets the restarted scene start its chapter request before the asserts
            // read it.
            Player.Run(0.1f);
        }

        static void OpenBook()
        {
            User.Click("UITransition/bookBtn");
            // The 0.6 s run lets the book-opening transition finish.
            Player.Run(0.6f);
        }

        /// <summary>Taps a section tab and returns the section that OnSectionSet announced (-1 for none).</summary>
        static int Tap(string label)
        {
            // The value stays −1 when the click announces no section.
            int set = -1;
            Action<int> seen = i => set = i;
            BottomTabController.OnSectionSet += seen;
            // The handler is removed in finally, so a click that throws doesn't leave it on the
            // static event.
            try { User.Click(label); }
            finally { BottomTabController.OnSectionSet -= seen; }
            return set;
        }

        [Fact] // J-A-15, J-A-19
        public void OpeningAChapterFetchesItsDataSavesItsPdfAndShowsTheFirstSection()
        {
            OpenChapter();
            Assert.Equal(Scene, Active);
            Assert.Equal(PDFViewer.FileSourceType.Web, Viewer.FileSource);
            Assert.Equal(Server.Url + "/pdf/108.pdf", Viewer.FileURL);
            // The cache path is the resource path filled in with chapter id 108.
            Assert.Equal(string.Format(PdfPreferences.resourcePath, 108), Cached);
            Assert.Equal(30, new PDFDocument(Cached).GetPageCount());
            Assert.Equal(1, PdfPreferences.GetChapterVersion(108));
            // Section 1 opens on page index 0 of its two pages.
            Assert.Equal((0, 2), (Small.currentPageIndex, Small.pageCount));
            Assert.True(VideoButton.activeSelf);
            Assert.Equal("https://youtu.be/part1-ch8-1", Find<YoutubePlayer>().youtubeUrl);
        }

        [Fact] // J-A-15
        public void ACachedPdfOpensFromItsFileANewVersionReplacesItAndOfflineItIsKept()
        {
            OpenChapter();
            Reopen();
            Assert.Equal(PDFViewer.FileSourceType.FilePath, Viewer.FileSource);
            // The second opening finds version 1 in the cache and loads the saved file rather than
            // the web copy.
            Assert.Equal(Cached, Viewer.FilePath);
            try
            {
                // Raising the chapter to version 2 makes the next opening download the PDF again
                // and overwrite the cached file.
                Server.AddChapter(108, 2, "", (1, 1, "null"), (2, 3, "null"));
                Reopen();
                Assert.Equal(PDFViewer.FileSourceType.Web, Viewer.FileSource);
                Assert.Equal(4, new PDFDocument(Cached).GetPageCount());
                Assert.Equal(2, PdfPreferences.GetChapterVersion(108));
                OpenBook();
                Assert.False(Small.pageNavButtons.activeSelf); // a one-page section has no page buttons
                Assert.False(VideoButton.activeSelf);
            }
            finally { Server.Load(Path.Combine(AppContext.BaseDirectory, "backend.json")); }

            Reopen(online: false); // the request fails: the cached copy is kept and opened
            Assert.Equal(PDFViewer.FileSourceType.FilePath, Viewer.FileSource);
            Assert.Equal(Cached, Viewer.FilePath);
            Assert.Equal(4, new PDFDocument(Cached).GetPageCount());
            Assert.Equal(2, PdfPreferences.GetChapterVersion(108));
        }

        [Fact] // J-A-15, J-A-19
        public void OfflineTheSectionsSavedOnlineTurnTheTabsPages()
        {
            OpenChapter();
            Reopen(online: false);
            // Tab labels count from 1 and sections from 0, so tab 2 announces section 1; offline
            // this works from the sections saved during the online opening.
            Assert.Equal(1, Tap("2"));
            Assert.Equal((2, 2), (Small.currentPageIndex, Small.pageCount));
        }

        [Fact] // J-A-25, J-B2b-1, J-C-1
        public void AChapterStartedByNameHasItsSoundsSoItsNavAndItsRiverWork()
        {
            Start(Host.Scenes.VectorsChapter);
            User.Click("RiverCrossing");
            Player.Step();
            User.Slide("currentSlider", 3f);
            var river = (AudioSource)Get(Script.Audio.AudioManager.Instance, "ambientSource");
            Assert.True(river.isPlaying);
            Assert.Equal("River", river.clip.name);
        }

        [Fact] // J-A-20, J-A-19
        public void ATabClosesTheBookLocksTheTabsForTwoSecondsAndShowsItsSection()
        {
            OpenChapter();
            OpenBook();
            Assert.True(Small.gameObject.activeInHierarchy);
            Assert.Equal(1, Tap("2"));
            // Choosing a tab closes the book and shows section 1 from page index 2.
            Assert.False(Small.gameObject.activeInHierarchy);
            Assert.False(User.Find("1").GetComponent<Button>().interactable);
            Assert.Equal(Color.gray, Tab("1"));
            Assert.Equal((2, 2), (Small.currentPageIndex, Small.pageCount));
            Assert.False(VideoButton.activeSelf);
            // During the two-second lock another tab announces nothing.
            Assert.Equal(-1, Tap("3"));
            Player.Run(2f);
            // Once the lock ends, the current tab turns green and the others turn white.
            Assert.Equal(Color.green, Tab("2"));
            Assert.Equal(Color.white, Tab("1"));
            // Tapping the tab already shown announces nothing, while tab 3 moves to section 2,
            // which starts at page index 4.
            Assert.Equal(-1, Tap("2"));
            Assert.Equal(2, Tap("3"));
            Assert.Equal(4, Small.currentPageIndex);
            Assert.True(VideoButton.activeSelf);
            Assert.Equal("https://youtu.be/part1-ch8-3", Find<YoutubePlayer>().youtubeUrl);
        }

        [Fact] // J-A-16, J-A-17, J-A-18
        public void TheNotesPageWithinTheSectionInTheSmallAndTheBigViewer()
        {
            OpenChapter();
            Tap("2");
            Player.Run(2f);
            OpenBook();
            Assert.True(Small.pageNavButtons.activeSelf);
            var first = Small.sectionRenderImage.texture;
            Assert.NotNull(first);
            User.Click("NextPage");
            User.Click("NextPage");
            // The second NextPage stays at index 3, the last page of section 1's pages 2 and 3.
            Assert.Equal(3, Small.currentPageIndex);
            Assert.NotSame(first, Small.sectionRenderImage.texture);

            User.Click("BigScreenButton");
            Player.Step();
            Assert.False(Small.gameObject.activeInHierarchy);
            // The big renderer opens on the small one's page, 3, while its PDFViewer reports index
            // 2.
            Assert.Equal(3, Big.currentPageIndex);
            Assert.Equal(2, Find<SectionNoteRenderer2>().GetComponent<PDFViewer>().CurrentPageIndex);
            User.Click("NextPage");
            // Paging stops at both ends of the section: NextPage stays at 3 and PrevPage goes no
            // lower than 2.
            Assert.Equal(3, Big.currentPageIndex);
            User.Click("PrevPage");
            User.Click("PrevPage");
            Assert.Equal(2, Big.currentPageIndex);

            User.Click("SmallScreenButton");
            Tap("3");
            Player.Run(2f);
            OpenBook();
            User.Click("NextPage");
            // In section 2 one NextPage moves from 4 to 5.
            Assert.Equal(5, Small.currentPageIndex);
        }

        [Fact] // J-A-21
        public void ALockedTabOnlyAsksForThePurchaseAndStaysLocked()
        {
            OpenChapter();
            // On opening, the current tab is green, a free tab white and a locked tab gray.
            Assert.Equal(Color.green, Tab("1"));
            Assert.Equal(Color.white, Tab("3"));
            Assert.Equal(Color.gray, Tab("4"));
            // A locked tab only logs the purchase prompt: no section is announced, the page stays
            // 0 and the other tabs keep working.
            Assert.Equal(-1, Tap("4"));
            Assert.Contains("Purchase this course", Player.Log);
            Assert.Equal(0, Small.currentPageIndex);
            Assert.True(User.Find("2").GetComponent<Button>().interactable);
            Tap("2");
            Player.Run(2f);
            Assert.Equal(Color.gray, Tab("4"));
            Assert.Equal(Color.gray, Tab("15"));
            // The log is cleared so the last assert checks that tapping tab 15 writes exactly one
            // line.
            Player.Log.Clear();
            Assert.Equal(-1, Tap("15"));
            Assert.Equal(new[] { "Purchase this course" }, Player.Log);
        }
    }
}
