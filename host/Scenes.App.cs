/*
 * Registers builders for the app's loading, login, menu and subject scenes. Each builder makes its
 * objects in code and writes them into the scripts' fields by name through Wiring.Set, with every
 * URL built from Backend. Part, Panel and Content create UI objects under a parent and store them
 * in the owner field of the same name, so the names passed in must match the scripts' field names.
 * Popups and panels are built while active, given their children, and only then deactivated.
 */
using Android;
using System.Collections.Generic;
using System.Linq;
using Script;
using Script.AllSubject;
using Script.Audio;
using Script.LoginFolder;
using Script.MenuSceneLoad;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Host
{
    /// <summary>The app's start: the loading scene (with the session, device and audio singletons), the login scene, the menu
    /// with the subjects, the profile, the demo books and the sound controls, and the subjects' scenes.</summary>
    public static partial class Scenes
    {
        /// <summary>The backend's address: every URL setting of these scenes points at it.</summary>
        public static string Backend { get; set; } = "http://127.0.0.1";
        /// <summary>
        /// The order counts: Courses gives PhysicsScene id 1, ChemistryScene id 2 and BiologyScene
        /// id 3, and DemoBooks reads indexes 0, 1 and 2 as physics, chemistry and biology.
        /// </summary>
        static readonly string[] subjects = { "PhysicsScene", "ChemistryScene", "BiologyScene" };

        static void AddApp()
        {
            Add("LoadingScene", () =>
            {
                var loading = Ui("LodingManager", Basics()).AddComponent<LodingManager>();
                Wiring.Set(loading, "sceneName", "menuScene");
                // The session manager sits on its own root object, not under the canvas.
                Wiring.Set(new GameObject("SesionManager").AddComponent<SesionManager>(), "userViewUrl", Backend + "/user/view");
                // Both the loading and the login scene register the device restriction in the same
                // way.
                DeviceCheck();
                Audio();
            });
            Add("LoginScene", () =>
            {
                var canvas = Basics();
                DeviceCheck();
                var panel = Ui("LoginPanel", canvas);
                var server = panel.AddComponent<PhysicServer>();
                Wiring.Set(server, "loginUrl", Backend + "/oauth/token");
                Wiring.Set(server, "sceneName", "menuScene");
                // The Get calls below use the server's parts at once, so those parts must be set
                // by the time this call returns.
                Wiring.Wire(server);
                // The order is fixed: index 0 is the username and index 1 the password, which the
                // password content type and the edit-text fields depend on.
                var fields = new List<TMP_InputField> { Wiring.Get<TMP_InputField>(server, "username"), Wiring.Get<TMP_InputField>(server, "password") };
                fields[1].contentType = TMP_InputField.ContentType.Password;
                fields.ForEach(f => f.gameObject.AddComponent<KeybordActivator>());
                var remember = Wiring.Get<Toggle>(server, "rememberPasswordToggle");
                // The remember toggle gets an Image of its own to use as its target graphic.
                remember.targetGraphic = remember.gameObject.AddComponent<Image>();
                Wiring.Get<GameObject>(server, "progressCircle").SetActive(false);
                var login = Wiring.Get<Button>(server, "loginButton");
                // The login button only reaches the server's handler through this listener.
                login.onClick.AddListener(server.OnLoginButtonClicked);
                var tabs = panel.AddComponent<TabSystemForPC>();
                // The tab system and the responsive popup share this one list of fields.
                Wiring.Set(tabs, "inputFieldList", fields);
                Wiring.Set(tabs, "loginButton", login);
                Wiring.Set(panel.AddComponent<InputFieldResponsivePopup>(), "inputFields", fields);
                var edit = panel.AddComponent<TMPro_EditTextSystem>();
                Wiring.Set(edit, "usernameField", fields[0]);
                Wiring.Set(edit, "passwordField", fields[1]);
                var signUp = Ui("TestSignUpWebView", canvas).AddComponent<TestSignUpWebView>();
                Wiring.Set(signUp, "signInPage", panel);
                // The owner is null, so the sign-up button is only created under the login panel;
                // its click opens the sign-up page.
                Part<Button>(null, "SignUpButton", panel.transform).onClick.AddListener(signUp.OpenSignupPage);
                var board = Ui("ErrorBoardHandle", canvas).AddComponent<ErrorBoardHandle>();
                // Set directly rather than through Wiring, since server is assigned as a plain
                // member here.
                board.server = server;
                // The error board is a child of the handler's own object, and its two buttons go
                // inside it.
                var errorBoard = Panel(board, "errorBoard", board.transform);
                Part<Button>(board, "okBtn", errorBoard);
                Part<Button>(board, "getHelpBtn", errorBoard);
            });
            Add("menuScene", () =>
            {
                var canvas = Basics();
                Courses(canvas);
                Profile(canvas);
                DemoBooks(canvas);
                Sound(canvas);
                var buy = Ui("BuyTextPanel", canvas).AddComponent<BuyTextPanel>();
                // The exit button goes in the panel's content, after the backdrop that Content
                // adds.
                Part<Button>(buy, "exitBtn", Content(Panel(buy, "panel", canvas)));
                var back = Ui("BackButtonPopupHandler", canvas).AddComponent<BackButtonPopupHandler>();
                var notice = Ui("NoticePopUP", canvas).AddComponent<NoticePopUP>();
                Wiring.Set(back, "noticePopUP", notice);
                // This inner panel is not stored in any field; it only holds the four buttons.
                var popup = Ui("panel", notice.transform).transform;
                foreach (var button in new[] { "leftButton", "middleButton", "rightButton", "closeButton" }) Part<Button>(notice, button, popup);
                Wiring.Set(notice, "titleField", "titleField");
                Wiring.Set(notice, "infoField", "infoField");
                // The notice is hidden only after all its buttons exist.
                notice.gameObject.SetActive(false);
            });
            // Each loop pass has its own subject variable, so each builder compares against its
            // own scene name.
            foreach (var subject in subjects)
                Add(subject, () =>
                {
                    var canvas = Basics();
                    Wiring.Set(Ui("SceneManage", canvas).AddComponent<SceneManage>(), "menuSceneName", "menuScene");
                    Wiring.Set(new GameObject("MenuManager").AddComponent<MenuManager>(), "menuScene", "menuScene");
                    // Only physics and biology get chapter lists; the chemistry scene has just the
                    // back controls.
                    if (subject == "PhysicsScene") ChapterLists<AddressableSceneManage>(canvas, "Physics", physicsBooks);
                    if (subject == "BiologyScene") ChapterLists<AddressableSceneManage>(canvas, "Biology", biologyBooks);
                });
        }

        static void DeviceCheck() =>
            Wiring.Set(new GameObject("DeviceRestriction").AddComponent<DeviceRestriction>(), "DeviceUrl", Backend + "/device-restrictions/register");

        /// <summary>The AudioManager with its loader and config: the music and a blank clip for each sound the code plays. A
        /// second one (a chapter frame's, after the first scene's) removes itself.</summary>
        static void Audio()
        {
            // The AudioManager component is made with the object, and the loader is added to that
            // same object.
            var audio = new GameObject("AudioManager", typeof(AudioManager)).AddComponent<AudioLoader>();
            audio.audioConfig = ScriptableObject.CreateInstance<AudioConfig>();
            audio.audioConfig.bgm = new AudioClip { name = "bgm" };
            // One entry each for Click, Hover and River, each with an empty clip named after its
            // type, for example "Click".
            audio.audioConfig.soundEntries = new[] { SoundType.Click, SoundType.Hover, SoundType.River }
                .Select(type => new AudioConfig.SoundEntry { type = type, clip = new AudioClip { name = type.ToString() } }).ToList();
        }

        /// <summary>One button a subject (ids 1, 2, 3), each loading its subject's scene, and the purchase panel.</summary>
        static void Courses(Transform canvas)
        {
            var courses = Ui("CourseManager", canvas).AddComponent<CourseManager>();
            var buttons = new CourseManager.SubjectButton[subjects.Length];
            for (int i = 0; i < subjects.Length; i++)
                buttons[i] = new CourseManager.SubjectButton { subjectId = i + 1, button = Part<Button>(null, subjects[i], courses.transform), scenesName = subjects[i] };
            Wiring.Set(courses, "subjectButtons", buttons);
            Wiring.Set(courses, "activeColor", Color.white);
            Wiring.Set(courses, "inactiveColor", Color.gray);
            // The purchase content nests inside the purchase panel, and its buttons go inside the
            // content.
            var panel = Panel(courses, "purchasePanner", canvas);
            var content = Panel(courses, "purchaseGameObject", panel);
            // A "Text" child under the purchase button shows "Buy"; it is not stored in any field.
            Part<TextMeshProUGUI>(null, "Text", Part<Button>(courses, "purchaseButton", content).transform).text = "Buy";
            Part<Button>(courses, "purchasePannerHideButton", content);
            // Hidden once its content and buttons exist.
            panel.gameObject.SetActive(false);
            // SubjectManager lives on the course manager's object and is pointed at it.
            Wiring.Set(courses.gameObject.AddComponent<SubjectManager>(), "subjectController", courses);
        }

        /// <summary>The profile button, the profile panel with the user's name and the delete button, and the delete confirmation.</summary>
        static void Profile(Transform canvas)
        {
            var profile = Ui("ProfileManage", canvas).AddComponent<ProfileManage>();
            Part<Button>(profile, "profileBtn", profile.transform);
            var panel = Panel(profile, "profilePanel", canvas);
            // The controller goes on the panel's content, not on the panel itself.
            var controller = Content(panel).gameObject.AddComponent<ProfilePanelController>();
            Wiring.Set(controller, "profilePanel", panel.gameObject);
            // Panel stores the delete panel in the controller, and the next line copies that same
            // object into DeleteAccount.
            var delete = Content(Panel(controller, "deletePanel", canvas)).gameObject.AddComponent<DeleteAccount>();
            Wiring.Set(delete, "deletePanel", Wiring.Get<GameObject>(controller, "deletePanel"));
            Wiring.Set(delete, "url", Backend + "/account/delete");
            panel.gameObject.SetActive(false);
            // Both panels start hidden; the delete panel is reached through the controller's
            // field.
            Wiring.Get<GameObject>(controller, "deletePanel").SetActive(false);
        }

        /// <summary>The demo books button and its panel, whose three subject buttons load the subjects' scenes with a progress bar
        /// and the loading text in the loading panel.</summary>
        static void DemoBooks(Transform canvas)
        {
            var books = Ui("BookDemoControll", canvas).AddComponent<BookDemoControll>();
            Part<Button>(books, "bookDemoBtn", books.transform);
            var panel = Panel(books, "panel", canvas);
            // Unlike Content, there is no backdrop here, so this content is the panel's first
            // child.
            var content = Ui("content", panel).transform;
            Part<Button>(books, "exitBtn", content);
            var demo = content.gameObject.AddComponent<DemoSubjectController>();
            Wiring.Set(demo, "physic1StScene", subjects[0]);
            Wiring.Set(demo, "chemistry1StScene", subjects[1]);
            Wiring.Set(demo, "bio1StScene", subjects[2]);
            // The loading UI panel is stored in the demo controller, and its text lives inside it.
            Part<TextMeshProUGUI>(demo, "loadingText", Panel(demo, "loadingUI", content));
            panel.gameObject.SetActive(false);
        }

        /// <summary>The music button (tinted by its ButtonColorControll), the effects button with its icon, and the volume slider.</summary>
        static void Sound(Transform canvas)
        {
            var sound = Ui("AudioUIController", canvas).AddComponent<AudioUIController>();
            var music = Part<Button>(sound, "bgmButton", sound.transform);
            // An icon Image child under the music button.
            Ui("icon", music.transform, typeof(Image));
            var tint = music.gameObject.AddComponent<ButtonColorControll>();
            Wiring.Set(tint, "button", music);
            Wiring.Set(tint, "selectedColor", Color.gray);
            Wiring.Set(tint, "defaultColor", Color.white);
            Wiring.Set(sound, "buttonColorControll", tint);
            // The Image that Part adds to every Selectable becomes the effects button's swappable
            // image.
            Wiring.Set(sound, "soundButtonImage", Part<Button>(sound, "sfxButton", sound.transform).GetComponent<Image>());
            Wiring.Set(sound, "onImage", new Sprite { name = "on" });
            Wiring.Set(sound, "offImage", new Sprite { name = "off" });
            // The volume slider starts at full.
            Part<Slider>(sound, "slider", sound.transform).value = 1f;
        }

        /// <summary>A UI part under the parent, named after the owner's field and set in it (a button or toggle has its image).</summary>
        static T Part<T>(object owner, string field, Transform parent) where T : Component
        {
            // Button, Toggle, Slider and TMP_Dropdown derive from Selectable and get an Image
            // added with them. For example, Part<Button> creates Image then Button, while
            // TextMeshProUGUI gets only itself.
            var part = (typeof(Selectable).IsAssignableFrom(typeof(T)) ? Ui(field, parent, typeof(Image), typeof(T)) : Ui(field, parent, typeof(T))).GetComponent<T>();
            // With a null owner, the part is only created and returned.
            if (owner != null) Wiring.Set(owner, field, part);
            return part;
        }

        /// <summary>A panel object under the parent, set in the owner's GameObject field.</summary>
        static Transform Panel(object owner, string field, Transform parent)
        {
            var panel = Ui(field, parent);
            // Stores the GameObject in the owner but returns its transform, so callers can nest
            // children under it.
            Wiring.Set(owner, field, panel);
            return panel.transform;
        }

        /// <summary>A popup's content, which the scripts find as its second child after the backdrop.</summary>
        static Transform Content(Transform panel)
        {
            // The backdrop is made first so that the content is the panel's second child.
            Ui("backdrop", panel);
            return Ui("content", panel).transform;
        }
    }
}
