/*
 * Drives a UI Toolkit menu bar. OnEnable finds the buttons by name and wires navigation, the web
 * links and the chapter video toggle. One frame after Start, the sound buttons and volume slider
 * are connected to the AudioManager singleton. The two mute flags are shared by the toggle
 * handlers and SetVolume, and UpdateUI redraws the sound icons from them after every change. After
 * audio setup, a coroutine keeps pulsing the mslBtn scale.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;
using Script.Audio;
using System;
using System.Collections.Generic;
using System.Collections;

public class MenuBarController : MonoBehaviour
{
    public UIDocument _uiDocument;
    private VisualElement root;

    [SerializeField] private VideoManager videoManager;
    [SerializeField] private string physicMenuScene;

    [Header("Menu BUttons Section")]
    private Button menuButton;
    private Button cneButton, mcqButton, mslButton;

    [Header("Audio Manager Section")]
    private Button bgsoundButton, masterSoundBtn;
    private Slider soundSlider;

    [Header("Video Manager Section")]
    private Button bookVideoBtn;

    [SerializeField] private Sprite[] mvbSprite;
    [SerializeField] protected Color activeColor;
    [SerializeField] private Color deActiveColor;

    private bool _isMasterMuted, _isBGMMuted;
    private string _authToken;
    private int subjectId, chapterId;

    private const string MSL_url = "https://learning.example/";
    private const string CNE_url = "https://learning.example/contact";
    private const string BASE_URL = "https://learning.example/my-courses/";

    private AudioManager audioManager;
    private float currentVolume = 0.5f;

    /// <summary>
    /// Keeps every delegate added through AddButtonAction so OnDisable can detach exactly those;
    /// the sound buttons and slider are wired elsewhere and are not stored here.
    /// </summary>
    private readonly Dictionary<Button, Action> buttonCallbacks = new Dictionary<Button, Action>();
    private Coroutine mslButtonAnimRoutine;

    // ---------------- LIFECYCLE ----------------

    private void Start()
    {
        // These are read once, so OpenMCQUrl uses the token and ids present when the scene
        // started.
        _authToken = UserPreferences.GetAuthToken();
        subjectId = UserPreferences.GetBookId();
        chapterId = UserPreferences.GetChapterId();

        StartCoroutine(InitializeAfterFrameForAudio());
        videoManager.OnVideoAvailablilityCheck += VideoManager_OnVideoAvailablilityCheck;
    }

    private void OnEnable()
    {
        root = _uiDocument.rootVisualElement;

        menuButton = root.Q<Button>("MenuBtn");
        cneButton = root.Q<Button>("cneBtn");
        mcqButton = root.Q<Button>("mcqBtn");
        mslButton = root.Q<Button>("mslBtn");

        bookVideoBtn = root.Q<Button>("bookVideoBtn");

        AddButtonAction(menuButton, OnMenuSceneClick);
        AddButtonAction(cneButton, () => OpenUrl(CNE_url));
        AddButtonAction(mslButton, () => OpenUrl(MSL_url));
        AddButtonAction(mcqButton, OpenMCQUrl);
        AddButtonAction(bookVideoBtn, OpenCurrentChapterVideo);

        bgsoundButton = root.Q<Button>("bgsoundBtn");
        masterSoundBtn = root.Q<Button>("masterSoundBtn");
        soundSlider = root.Q<Slider>("soundSlider");

        menuButton.style.visibility = Visibility.Hidden;
    }

    private void OnDisable()
    {
        foreach (var kvp in buttonCallbacks)
            kvp.Key.clicked -= kvp.Value;

        buttonCallbacks.Clear();
    }

    private void AddButtonAction(Button btn, Action action)
    {
        // A missing element is skipped silently, so a renamed button in the layout leaves that
        // action unbound.
        if (btn == null || action == null) return;
        buttonCallbacks[btn] = action;
        btn.clicked += action;
    }

    // ---------------- VIDEO ----------------

    private void VideoManager_OnVideoAvailablilityCheck(bool isAvailable)
    {
        bookVideoBtn.style.visibility = isAvailable ? Visibility.Visible : Visibility.Hidden;
    }

    private void OnMenuSceneClick()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        // A demo session returns to the scene named in MyBack; otherwise it goes to the
        // Inspector-set physicMenuScene.
        SceneManager.LoadScene(MyBack.sceneTypeMyBack == "Demo"
            ? MyBack.demoSceneMyBack
            : physicMenuScene);
    }

    private void OpenCurrentChapterVideo()
    {
        videoManager.ToggleVideo();
    }

    private void OpenMCQUrl()
    {
        // With subjectId 12 and chapterId 3 this gives
        // .../my-courses/12/exams/quick-mcq?chapterId=3, and the token is appended as a second
        // query parameter.
        string mcqURL = $"{BASE_URL}{subjectId}/exams/quick-mcq?chapterId={chapterId}";
        if (!string.IsNullOrEmpty(mcqURL) && !string.IsNullOrEmpty(_authToken))
        {
            Application.OpenURL(mcqURL + "&token=" + _authToken);
        }
        else
        {
            Debug.LogWarning("URL is empty or null.");
        }
    }

    private void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    // ---------------- AUDIO ----------------

    private IEnumerator InitializeAfterFrameForAudio()
    {
        // Waits one frame so AudioManager.Instance is read after the first frame's Start calls
        // have run.
        yield return null;

        audioManager = AudioManager.Instance;
        if (audioManager == null)
        {
            Debug.LogError("AudioManager instance not found!");
            yield break;
        }

        // These are subscribed directly rather than through AddButtonAction, so OnDisable leaves
        // them attached.
        masterSoundBtn.clicked += ToggleMasterMute;
        bgsoundButton.clicked += ToggleBGMMute;

        soundSlider.RegisterCallback<ChangeEvent<float>>(evt =>
        {
            SetVolume(evt.newValue);
        });

        SetVolume(currentVolume);

        // This overrides the flag SetVolume just set, so audio starts with master and background
        // music muted whatever the volume.
        _isMasterMuted = _isBGMMuted = true;
        audioManager.MuteUnmuteMaster(true, true);

        UpdateUI();

        // Start MSL button animation after setup
        StopAllCoroutines();
        // Other coroutines on this behaviour are stopped first; the button then pulses to 1.08
        // times its scale at speed 1.2.
        StartMSLButtonAnimation(1.08f, 1.2f);
    }

    private void ToggleMasterMute()
    {
        _isMasterMuted = !_isMasterMuted;

        // Unmuting passes the stored BGM flag, so the earlier background-music choice comes back.
        if (_isMasterMuted)
            audioManager.MuteUnmuteMaster(true, true);
        else
            audioManager.MuteUnmuteMaster(false, _isBGMMuted);

        UpdateUI();
    }

    private void ToggleBGMMute()
    {
        _isBGMMuted = !_isBGMMuted;

        // While master is muted only the flag changes; the AudioManager receives it on the next
        // master unmute.
        if (!_isMasterMuted)
            audioManager.MuteUnmuteMaster(false, _isBGMMuted);

        UpdateUI();
    }

    private void SetVolume(float volume)
    {
        currentVolume = volume;
        audioManager.SetMasterVolume(volume);
        // Zero counts as master mute and any other value as unmuted, without calling
        // MuteUnmuteMaster. For example, 0 shows mvbSprite[0] and 0.3 shows mvbSprite[1].
        _isMasterMuted = Mathf.Approximately(volume, 0f);
        UpdateUI();
    }

    private void UpdateUI()
    {
        // mvbSprite needs at least two entries: index 0 for muted and index 1 for unmuted.
        masterSoundBtn.style.backgroundImage =
            new StyleBackground(_isMasterMuted ? mvbSprite[0] : mvbSprite[1]);

        Color tint = (_isMasterMuted || _isBGMMuted)
            ? deActiveColor
            : activeColor;

        bgsoundButton.style.unityBackgroundImageTintColor = tint;
    }

    // ---------------- MSL BUTTON ANIMATION ----------------

    private void StartMSLButtonAnimation(float scaleAmount = 1.05f, float speed = 1.5f)
    {
        if (mslButton == null)
        {
            return;
        }

        if (mslButtonAnimRoutine != null)
            StopCoroutine(mslButtonAnimRoutine);

        mslButtonAnimRoutine = StartCoroutine(AnimateMSLButton(mslButton, scaleAmount, speed));
    }

    private IEnumerator AnimateMSLButton(VisualElement button, float scaleAmount, float speed)
    {
        // The base is captured when the coroutine starts, so the pulse oscillates around the scale
        // the button has at that moment.
        Vector3 baseScale = button.transform.scale;
        Vector3 targetScale = baseScale * scaleAmount;

        float t = 0f;

        while (true)
        { 
            // At speed 1.2, t reaches 1 after about 0.83 s, so one grow-and-shrink cycle takes
            // about 1.67 s. The loop never ends on its own.
            t += Time.deltaTime * speed;

            // t moves 0 -> 1, PingPong returns 0 -> 1 -> 0 continuously
            float pingPong = Mathf.PingPong(t, 1f);

            // SmoothStep to ease-in/out from 0 to 1
            float smooth = Mathf.SmoothStep(0f, 1f, pingPong);

            // Lerp scale from base to target and back smoothly
            button.transform.scale = Vector3.LerpUnclamped(baseScale, targetScale, smooth);

            button.MarkDirtyRepaint();
            yield return null;
        }
    }

}
