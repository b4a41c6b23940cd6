using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Script.MenuSceneLoad;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Button = UnityEngine.UI.Button;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;

namespace Host
{
    /// <summary>The chapter lists of the physics books (the Android build's with its download check), the chapter scenes'
    /// menu bar, and the desktop viewer's first scenes that open a chapter from a deep link.</summary>
    public static partial class Scenes
    {
        /// <summary>The scheme of the desktop viewer's deep links.</summary>
        public const string DeepLink = "wellalio3dv:";

        /// <summary>The physics books: the book id, then each chapter's id and scene.</summary>
        static readonly (int book, (int id, string scene)[] chapters)[] physicsBooks =
        {
            (1, new[] { (102, "PhysHscPart1Ch2"), (108, "PhysHscPart1Ch8"), (110, "PhysHscPart1Ch10") }),
            (2, new[] { (201, "PhysHscPart2Ch1"), (202, "PhysHSCPart2Ch2"), (203, "PhysHSCPart2Ch3") }),
        };

        /// <summary>The biology book: its id, then its chapter's id and scene.</summary>
        static readonly (int book, (int id, string scene)[] chapters)[] biologyBooks =
        {
            (BiologyBookId, new[] { (BiologyChapterId, BiologyChapter) }),
        };

        static void AddChapters()
        {
            Add("AddressableAndroidSceneManager", () => ChapterLists<AddressableAndroidSceneManager>(Basics(), "Physics", physicsBooks));
            Add("AddressableSceneManager3DViewer", () =>
            {
                var viewer = Viewer<AddressableSceneManager3DViewer>();
                if (viewer != null) Part<TextMeshProUGUI>(viewer, "urlDebugText", viewer.transform);
            });
            Add("TestAddrassable", () =>
            {
                var viewer = Viewer<TestAddrassable>();
                if (viewer == null) return;
                Wiring.Set(viewer, "pdfApiEndpoint", Backend + "/chaptertopics/list/withindex/by/chapterId?chapterId");
                var update = Panel(viewer, "appUpdateUI", viewer.transform);
                Part<Button>(null, "QuitApp", update).onClick.AddListener(viewer.QuitApp);
                update.gameObject.SetActive(false);
            });
        }

        /// <summary>One chapter list a book of the subject: a button a chapter, loading its Addressables scene, and the loading screen.</summary>
        static void ChapterLists<T>(Transform canvas, string subject, (int book, (int id, string scene)[] chapters)[] books) where T : MonoBehaviour
        {
            foreach (var (book, chapters) in books)
            {
                var list = Ui("Book" + book, canvas).AddComponent<T>();
                Wiring.Set(list, "sceneList", chapters.Select(c => new AssetReference("Assets/Scenes/" + subject + "/" + c.scene + ".unity")).ToList());
                Wiring.Set(list, "buttonList", chapters.Select(c => Part<Button>(null, c.scene, list.transform)).ToList());
                Wiring.Set(list, "chapterIds", chapters.Select(c => c.id).ToList());
                Wiring.Set(list, "bookId", book);
                Wiring.Set(list, "pdfApiEndpoint", Backend + "/chaptertopics/list/withindex/by/chapterId?chapterId");
                var loading = Panel(list, "loadingUI", canvas);
                Part<Image>(list, "loadingImage", loading);
                Part<TextMeshProUGUI>(list, "loadingText", loading);
                loading.gameObject.SetActive(false);
            }
        }

        /// <summary>The desktop viewer, kept across loads with its own canvas and loading screen. It ends every other process of
        /// its own name and then, on its way out, itself: it runs only in the host's own executable, never in a process named
        /// dotnet or testhost.</summary>
        static T Viewer<T>() where T : MonoBehaviour
        {
            string process = Process.GetCurrentProcess().ProcessName;
            if (process == "dotnet" || process == "testhost")
            {
                Debug.LogError(typeof(T).Name + " ends the processes named like its own; it runs only in the host's own executable, not in " + process);
                return null;
            }
            Basics();
            Audio();
            var viewer = new GameObject(typeof(T).Name, typeof(RectTransform), typeof(Canvas)).AddComponent<T>();
            var loading = Panel(viewer, "loadingUI", viewer.transform);
            Part<Image>(viewer, "loadingImage", loading);
            Part<TextMeshProUGUI>(viewer, "loadingText", loading);
            return viewer;
        }
    }
}
