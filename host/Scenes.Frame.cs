/*
 * Builds the frame every chapter scene shares and returns its canvas, API manager and bottom tabs
 * for the chapter's own content. The drawing board comes first because the canvas is its parent.
 * The chapter downloader comes before the note renderers, which take its PDF viewer. The video
 * manager comes before the API manager and menu bar that reference it, and the book transition
 * comes before the tabs that receive it.
 */
using System.Collections.Generic;
using System.Linq;
using LightShaft.Scripts;
using Paroxe.PdfRenderer;
using PdfDynamics;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

namespace Host
{
    /// <summary>The chapter frame that every chapter scene sits in: the chapter's data and PDF, the note pages of the small
    /// and big viewers, the bottom section tabs (those past the free count locked), the book panels, the video panel, the
    /// UI Toolkit menu bar, the Menu button, the opinion button, the sounds, and the two tabs whose second shows the drawing
    /// board.</summary>
    public static partial class Scenes
    {
        /// <summary>What a chapter's lesson hooks into.</summary>
        public sealed class ChapterFrame
        {
            /// <summary>
            /// The drawing board's parent canvas, on which the frame UI is built.
            /// </summary>
            public Transform Canvas;
            public ChapterAPIManager Api;
            public BottomTabController Tabs;
        }

        /// <summary>The frame of the chapter with that id and that many sections (its tabs are labelled 1, 2, ...).</summary>
        static ChapterFrame Frame(int chapterId, int sections)
        {
            var board = DrawingBoard().gameObject; // the camera, the event system and the canvas, with the drawing board of the second tab
            var canvas = board.transform.parent;
            Audio();
            // The downloader is given the chapter id, a PDFViewer child and a render texture, then
            // deactivated before the tester receives its object.
            var downloader = new GameObject("ChapterDownloader").AddComponent<ChapterDownloader>();
            downloader.chapterId = chapterId;
            downloader.pdfViewerGO = new GameObject("PdfViewer", typeof(PDFViewer));
            downloader.pdfViewerGO.transform.SetParent(downloader.transform);
            downloader.sectionViewerTexture = new RenderTexture();
            downloader.gameObject.SetActive(false);
            var tester = new GameObject("PdfRenderTester").AddComponent<PdfRenderTester>();
            tester.apiEndPoint = Backend + "/chaptertopics/list/withindex/by/chapterId?chapterId";
            tester.chapterDownloaderGO = downloader.gameObject;

            var small = Ui("SmallPdfViewer", canvas);
            var big = Ui("BigPdfViewer", canvas);
            // Both note renderers use the same downloader and therefore read the same PDFViewer.
            var smallNotes = NoteRenderer(small.transform, downloader);
            var bigNotes = NoteRenderer(big.transform, downloader);
            // The section controller on the big viewer points from the small notes to the big
            // ones.
            var pages = big.AddComponent<PDFSectionController>();
            pages.to = bigNotes;
            pages.from = smallNotes;
            // The second page renderer is its own object carrying a PDFViewer, placed under the
            // big viewer.
            var pdfPage = new GameObject("PdfPage", typeof(PDFViewer)).AddComponent<SectionNoteRenderer2>();
            pdfPage.transform.SetParent(big.transform);
            pdfPage.chapterDownloader = downloader;
            var size = small.AddComponent<ScreenSizeController>();
            // The button order is the small-screen button on the canvas, then the big-screen
            // button inside the small viewer. The screens follow the same small-then-big order.
            Wiring.Set(size, "button", new[] { Part<Button>(null, "SmallScreenButton", canvas), Part<Button>(null, "BigScreenButton", small.transform) });
            Wiring.Set(size, "pdfViewerScreen", new[] { small, big });
            big.SetActive(false); // saved closed: only the big-screen button opens it

            var video = Ui("VideoManager", canvas).AddComponent<VideoManager>();
            video.youtubePlayer = Ui("YoutubePlayer", video.transform).AddComponent<YoutubePlayer>();
            video.youtubePanel = Panel(video, "youtubePanel", canvas).gameObject;
            Part<Button>(video, "closeButton", video.youtubePanel.transform);
            // The video panel is hidden only after its close button is made inside it.
            video.youtubePanel.SetActive(false);
            var videoButton = Ui("VideoUIReferences", canvas).AddComponent<VideoUIReferences>();
            videoButton.VideoManager = video;
            videoButton.videoBtn = Part<Button>(null, "videoBtn", videoButton.transform);
            // The button's image is taken from the button's own object.
            videoButton.videoBtnImage = videoButton.videoBtn.GetComponent<Image>();

            // The API manager links the downloader, both kinds of page renderer and the video
            // manager built above, so it must come after all of them.
            var api = new GameObject("ChapterAPIManager").AddComponent<ChapterAPIManager>();
            Wiring.Set(api, "chapterDownloader", downloader);
            Wiring.Set(api, "sectionNoteRenderer", smallNotes);
            Wiring.Set(api, "sectionNoteRenderer2", pdfPage);
            Wiring.Set(api, "videoManager", video);

            var book = Ui("UITransition", canvas).AddComponent<UITransition>();
            Wiring.Set(book, "bookTexts", new[] { small });
            Wiring.Set(book, "bigPdfViewerScreen", big);
            Wiring.Set(book, "buttonImage", Part<Button>(book, "bookBtn", book.transform).GetComponent<Image>());
            Wiring.Set(book, "activeColor", Color.green);
            Wiring.Set(book, "deActiveColor", Color.white);

            var tabs = Ui("BottomTabs", canvas).AddComponent<BottomTabWithLock>();
            // Tab labels are the numbers 1 to sections as strings; for example, 11 sections give 1
            // to 11.
            Wiring.Set(tabs, "m_SectionList", Enumerable.Range(1, sections).Select(i => i.ToString()).ToList());
            Wiring.Set(tabs, "m_BottomPanelButtonPrefab", TabPrefab());
            Wiring.Set(tabs, "uiTransition", book);
            Wiring.Set(tabs, "chapterAPIManager", api);
            Wiring.Set(tabs, "_sectionNoteRenderer2", pdfPage);
            Wiring.Set(tabs, "m_ActiveColor", Color.green);
            Wiring.Set(tabs, "m_InactiveColor", Color.gray);
            Wiring.Set(tabs, "m_InteractableColor", Color.white);

            var bar = new GameObject("MenuBar");
            bar.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("MenuBar");
            // Both controllers on the menu bar use the one UIDocument added to it.
            var menu = bar.AddComponent<MenuBarController>();
            menu._uiDocument = bar.GetComponent<UIDocument>();
            Wiring.Set(menu, "videoManager", video);
            Wiring.Set(menu, "physicMenuScene", "PhysicsScene");
            // Two sprites made in code, named muted and sounding, in that order.
            Wiring.Set(menu, "mvbSprite", new[] { new Sprite { name = "muted" }, new Sprite { name = "sounding" } });
            Wiring.Set(menu, "activeColor", Color.green);
            Wiring.Set(menu, "deActiveColor", Color.white);
            var bookButton = bar.AddComponent<BookButtonController>();
            bookButton._uiDocument = menu._uiDocument;
            Wiring.Set(bookButton, "_smallPdfViewerScreen", new[] { small });
            Wiring.Set(bookButton, "bigPdfViewerScreen", big);
            Wiring.Set(bookButton, "activeColor", Color.green);
            Wiring.Set(bookButton, "deActiveColor", Color.white);

            // The PhysicMenu gets a separate UIDocument loaded from its own Resources asset.
            var back = new GameObject("PhysicMenu");
            back.AddComponent<UIDocument>().visualTreeAsset = Resources.Load<VisualTreeAsset>("PhysicMenu");
            Wiring.Set(back.AddComponent<PhysicMenuManager>(), "menuScene", "menuScene");
            Ui("QuestionBook", canvas).AddComponent<QuestionBook>();
            // TwoTabs receives the board so the second tab can show it.
            TwoTabs(canvas, board);
            Wiring.Set(Ui("MenuBarSectionController", canvas).AddComponent<MenuBarSectionController>(), "URL", Backend + "/opinion");
            return new ChapterFrame { Canvas = canvas, Api = api, Tabs = tabs };
        }

        /// <summary>A note renderer drawing its pages into a raw image, with its next and previous page buttons.</summary>
        static SectionNoteRenderer NoteRenderer(Transform screen, ChapterDownloader downloader)
        {
            var notes = Ui("Notes", screen).AddComponent<SectionNoteRenderer>();
            notes.chapterDownloader = downloader;
            notes.pdfViewr = downloader.pdfViewerGO.GetComponent<PDFViewer>();
            notes.sectionRenderImage = Part<RawImage>(null, "Page", notes.transform);
            notes.pageNavButtons = Ui("PageNavButtons", notes.transform);
            notes.nextButton = Part<Button>(null, "NextPage", notes.pageNavButtons.transform);
            // The page buttons sit under a PageNavButtons object and call NextPage and PrevPage
            // through runtime listeners.
            notes.nextButton.onClick.AddListener(notes.NextPage);
            notes.prevButton = Part<Button>(null, "PrevPage", notes.pageNavButtons.transform);
            notes.prevButton.onClick.AddListener(notes.PrevPage);
            return notes;
        }

        /// <summary>The section tab prefab: a button with its image and label, kept out of the scene under an inactive holder.</summary>
        static BottomPanelButton TabPrefab()
        {
            // The holder is deactivated before the tab is added under it, so the template never
            // appears as an active tab.
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            var tab = Ui("BottomPanelButton", holder.transform, typeof(Image), typeof(Button)).AddComponent<BottomPanelButton>();
            Wiring.Set(tab, "m_Button", tab.GetComponent<Button>());
            Wiring.Set(tab, "m_Image", tab.GetComponent<Image>());
            // The label is a child text wired into m_Text, while m_Button and m_Image are on the
            // tab object itself.
            Part<TextMeshProUGUI>(tab, "m_Text", tab.transform);
            return tab;
        }
    }
}
