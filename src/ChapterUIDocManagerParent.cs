/*
 * Builds and runs a chapter screen in a UI Toolkit document: a horizontal nav bar of section
 * buttons, a contents area whose document can be swapped, and scene objects that are switched on
 * per section. Setup waits for chapterAPIManager's PDF setup event, which calls InitAChapter to
 * cache the camera and root, build one nav button per sectionNames entry and add mouse-drag
 * scrolling. A nav click calls the virtual SetASection, which is empty here, then highlights that
 * button and plays a sound. ReplaceContentsAsync swaps the contents document and rescans its
 * buttons and sliders, so highlighting and sounds follow the new document.
 */
using DG.Tweening;
using Script.Audio;
using Script.Helper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI;
using UnityEngine;
using UnityEngine.UIElements;

public class ChapterUIDocManagerParent : MonoBehaviour
{
    public string ChapterName;
    public Color activeNavButtonColor;
    public Color inactiveNavButtonColor;
    public Color selectedButtonColor;
    protected UIDocument uiDocument;
    protected VisualElement root;
    protected ScrollView navScrollView;
    public List<string> sectionNames;
    protected VisualElement section1Info;
    protected Label section1DistanceValue;
    protected Label section1DisplacementValue;
    protected Label sectionTitle;
    protected VisualElement contentsContainer;
    protected VisualTreeAsset contentsAreaAsset;
    protected Camera mainCamera;
    public List<GameObject> contentSections;
    protected readonly List<Button> navButtons = new List<Button>();
    protected List<Button> currentDocumentButtons = new List<Button>();
    protected List<Slider> currentDocumentSliders = new List<Slider>();
    protected Button tempPreviousSelectedButton;
    protected StyleColor tempPreviousSelectedButtonBGColor;
    protected Color tempPreviousSelectedButtonColor = Color.white;

    public string PRECISION_TEMPLATE = "0.00";

    public ChapterAPIManager chapterAPIManager;
    protected PdfDynamicSetup _pdfDynamicSetup;
    private int countB;

    /// <summary>
    /// Subscribed in Awake and removed in OnDestroy; the chapter UI is not built until this event
    /// supplies the PDF setup.
    /// </summary>
    private void Awake()
    {
        chapterAPIManager.OnPdfSetupComplete += HandlePdfSetup;
    }

    /// <summary>
    /// Hides the nav bar while a drawing is selected and shows it again when the flag turns false.
    /// </summary>
    private void UIManager_OnDrawingSelected(object sender, bool e)
    {
        navScrollView.style.display = e ? DisplayStyle.None : DisplayStyle.Flex;
    }

    private void OnDestroy()
    {
        chapterAPIManager.OnPdfSetupComplete -= HandlePdfSetup;
        UIManager.OnDrawingSelected -= UIManager_OnDrawingSelected;
    }

    public void SetPdfDynamicSetup(PdfDynamicSetup pdfDynamicSetup)
    {
        _pdfDynamicSetup = pdfDynamicSetup;
    }

    protected void HandlePdfSetup(PdfDynamicSetup setup)
    {
        SetPdfDynamicSetup(setup);

        // Built only if Start has not built it yet: building it again drops the open section's nav highlight.
        if (navButtons.Count == 0) InitAChapter();
    }

    /// <summary>
    /// Must run before the camera helpers, because they read the mainCamera set here. Nav buttons
    /// are created before the drag setup because that setup attaches handlers to the scroll view's
    /// existing children.
    /// </summary>
    protected void InitAChapter()
    {
        mainCamera = Camera.main;
        // Removed first, so calling this twice still runs the handler once per event; OnDestroy removes it.
        UIManager.OnDrawingSelected -= UIManager_OnDrawingSelected;
        UIManager.OnDrawingSelected += UIManager_OnDrawingSelected;

        uiDocument = GetComponent<UIDocument>();
        root = uiDocument.rootVisualElement;
        navScrollView = root.Query<ScrollView>("navScrollView");
        CreateNavigationButtons();

        Label chapterNameLabel = root.Q<Label>("chapterName");
        if (chapterNameLabel != null)
        {
            // An empty ChapterName keeps the text the label already has in the document.
            chapterNameLabel.text = (ChapterName == "") ? chapterNameLabel.text : ChapterName;
        }

        SetPCMouseDraggingForNavigation();
    }

    protected void CreateNavigationButtons()
    {
        // Both are cleared so that a rebuild replaces the buttons instead of appending a second
        // set.
        navButtons.Clear();
        navScrollView.Clear();

        int sectionLength = sectionNames.Count;
        if(sectionLength > 0 && navScrollView != null )
        {
            for (int i = 0; i < sectionLength; i++)
            {
                navScrollView.Add(NewButton(sectionNames[i]));
            }
        }
    }

    /// <summary>
    /// Buttons are appended to navButtons in creation order, so the button for sectionNames[i] sits
    /// at navButtons[i]; UpdateNavButtonActiveColor depends on that alignment.
    /// </summary>
    protected Button NewButton(string buttonName)
    {
        Button button = new Button();
        button.text = buttonName;

        // Labels over 22 characters switch to auto width, so the button sizes itself to the text.
        if(buttonName.Length > 22 )
        {
            button.style.width = StyleKeyword.Auto ;
        }

        // An empty name still gets a button, only hidden, which keeps the indices aligned with
        // sectionNames.
        if (buttonName.Length <= 0)
        {
            button.style.display = DisplayStyle.None;
        }


        button.AddToClassList("nav-button");

        void SetSectionCallback()
        {
            SetASection(buttonName);

            UpdateNavButtonActiveColor(buttonName);

            AudioManager.Instance.PlaySfx(SoundType.Click);
        }

        button.clicked += SetSectionCallback;

        button.RegisterCallback<PointerEnterEvent>((evt) =>
        {
            AudioManager.Instance.PlaySfx(SoundType.Hover);
        });

        // The button with this exact label also starts SetPDFNote without awaiting it. Handlers
        // run in subscription order, so this runs after the section callback.
        if(button.text == "নোট")
        {
            button.clicked += () => _ = SetPDFNote();
        }

        navButtons.Add(button);

        return button;
    }

    /// <summary>
    /// Shows only the last entry of contentSections and resets its scale to one, then loads the
    /// notes document into the contents area; the list must not be empty.
    /// </summary>
    private async Task SetPDFNote()
    {
        for (int j = 0; j < contentSections.Count; j++)
        {
            contentSections[j].SetActive(false);
        }

        contentSections[contentSections.Count - 1].SetActive(true);
        contentSections[contentSections.Count - 1].transform.localScale = Vector3.one;
        await ReplaceContentsAsync("Physics/PhysNotes");
    }

    private void FitFontSize(Button button)
    {
        float maxFontSize = 32;
        float minFontSize = 8;
        float step = 0.1f;

        float currentSize = maxFontSize;
        while (currentSize >= minFontSize)
        {
            button.style.fontSize = currentSize;
            button.MarkDirtyRepaint();

            // Schedule a callback to check if the text fits
            button.schedule.Execute(() =>
            {
                Rect textRect = button.contentRect;
                Rect buttonRect = button.contentContainer.localBound;

                if (textRect.width <= buttonRect.width)
                {
                    // The text fits; we're done
                    return;
                }
            }).ExecuteLater(1);

            currentSize -= step;
        }
    }

    protected virtual void SetASection(string buttonName)
    {
    }

    /// <summary>
    /// Resets every nav button to the inactive color, then paints the one at the first index of
    /// buttonName in sectionNames. With duplicate names the first match wins, and a name missing
    /// from the list gives -1, which throws.
    /// </summary>
    protected void UpdateNavButtonActiveColor(string buttonName)
    {
        foreach (Button navButton in navButtons) {
            navButton.style.backgroundColor = inactiveNavButtonColor;
        }

        int sectionIndex = sectionNames.IndexOf (buttonName);
        navButtons[sectionIndex].style.backgroundColor = activeNavButtonColor;
    }

    /// <summary>
    /// The new tree's ContentsAreaRoot replaces the current one inside ContentsArea, so the
    /// container must already hold an element by that name.
    /// </summary>
    protected async Task ReplaceContentsAsync(string contentsAssetName)
    {

        contentsAreaAsset = await GetContentsAreaPrefab (contentsAssetName);

        VisualElement element = contentsAreaAsset.CloneTree();

        VisualElement contentsAreaRoot = element.Q<VisualElement>("ContentsAreaRoot");

        contentsContainer = uiDocument.rootVisualElement.Q<VisualElement>("ContentsArea");

        contentsContainer.Remove(uiDocument.rootVisualElement.Q<VisualElement>("ContentsAreaRoot"));

        contentsContainer.Add(contentsAreaRoot);

        // Must follow the swap so that the query finds the new document's controls rather than the
        // old ones.
        SetCurrentDocumentButtons();

        VisualElement leftSubMenu = contentsContainer.Q<VisualElement>("subSectionArea");
        VisualElement rightSubMenu = contentsContainer.Q<VisualElement>("RightPane");
        VisualElement mainMenu = contentsContainer.Q<VisualElement>("MainPane");

        SetLeftSubMenuVisualElementOffset(leftSubMenu);
        SetRightSubMenuVisualElementOffset(rightSubMenu);
        SetMainMenuVisualElementOffset(mainMenu);
    }

    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder with no file extension, such as
    /// Physics/PhysNotes.
    /// </summary>
    private async Task<VisualTreeAsset> GetContentsAreaPrefab(string assetName)
    {
        VisualTreeAsset contentsArea = Resources.Load<VisualTreeAsset>(assetName);

        while (contentsArea == null)
        {
            await Task.Yield();
        }
        return contentsArea;
    }

    protected void SetMainCameraToOrthographic()
    {
        mainCamera.orthographic = true;
    }

    protected void SetMainCameraToPerspective()
    {
        mainCamera.orthographic = false;
    }

    protected bool ISCameraProjectionOrthographic()
    {
        return mainCamera.orthographic;
    }

    /// <summary>
    /// Toggles on the inline visibility value. When it has never been set it does not equal
    /// Visible, so the first call shows the element and applies the bar styling.
    /// </summary>
    protected void ShowHideDefinition(VisualElement ve)
    {
        if (ve.style.visibility == Visibility.Visible)
        {
            ve.style.visibility = Visibility.Hidden;
        }
        else
        {
            ve.style.visibility = Visibility.Visible;
            SetDefinitionBarStyle(ve);
        }
    }

    private void SetDefinitionBarStyle(VisualElement ve)
    {
        ve.style.borderBottomLeftRadius = 5;
        ve.style.borderBottomRightRadius = 5;
        ve.style.borderTopLeftRadius = 5;
        ve.style.borderTopRightRadius = 5;
        ve.style.backgroundColor = new Color(0, 0, 0, 0.5f);
    }

    /// <summary>
    /// All section objects are switched off first; an index outside the list throws after they are
    /// already off.
    /// </summary>
    protected void SetSectionContents(int contentSectionsIndex)
    {
        for (int i = 0; i < contentSections.Count; i++)
        {
            contentSections[i].SetActive(false);
        }

        contentSections[contentSectionsIndex].SetActive(true);
    }

    protected void SetCurrentDocumentButtons()
    {
        currentDocumentButtons.Clear();
        currentDocumentSliders.Clear();
        // To refresh the list when the current document is changed
        tempPreviousSelectedButton = null;

        // The query covers the whole contents container, so controls nested at any depth are
        // included.
        currentDocumentButtons = contentsContainer.Query<Button>().ToList();
        currentDocumentSliders = contentsContainer.Query<Slider>().ToList();

        foreach (Button button in currentDocumentButtons)
        {
            button.clicked += () =>
            {
                // Unnamed buttons, and buttons whose name contains reset or start in either
                // capitalization, only play the click sound and never take the selection
                // highlight.
                if(button.name != null && button.name != "" 
                    && !button.name.Contains("reset") && !button.name.Contains("Reset") 
                    && !button.name.Contains("Start") && !button.name.Contains("start"))
                    SetCurrentlySelectedButtonsColors(button);
                AudioManager.Instance.PlaySfx(SoundType.Click);
            };

            button.RegisterCallback<PointerEnterEvent>((evt) =>
            {
                AudioManager.Instance.PlaySfx(SoundType.Hover);
            });
        }
        foreach (Slider slider in currentDocumentSliders)
        {
            // A zero page size means clicks on the slider track are not applied as fixed page
            // steps.
            slider.pageSize = 0f;
        }
    }

    /// <summary>
    /// Keeps at most one highlighted button. The previous one gets back its saved inline background
    /// and tempPreviousSelectedButtonColor as text color, and the new one saves its background
    /// before turning selectedButtonColor with black text. Example: clicking A then B restores A
    /// and highlights B. Clicking B again restores it first, so its saved background stays the
    /// original.
    /// </summary>
    protected void SetCurrentlySelectedButtonsColors(Button button)
    {
        if (tempPreviousSelectedButton != null)
        {
            tempPreviousSelectedButton.style.backgroundColor = tempPreviousSelectedButtonBGColor;
            tempPreviousSelectedButton.style.color = tempPreviousSelectedButtonColor;
        }

        tempPreviousSelectedButton = button;
        tempPreviousSelectedButtonBGColor = button.style.backgroundColor;
        button.style.backgroundColor = selectedButtonColor;
        button.style.color = Color.black;
    }
    protected void SetLeftSubMenuVisualElementOffset(VisualElement leftSubMenu)
    {
        // Percent lengths resolve against the parent's size, so this places the left pane at 20%
        // of its container's width; the main pane gets 3% and the right pane 5% from the right.
        leftSubMenu.style.left = new Length(20, LengthUnit.Percent);
    }

    protected void SetRightSubMenuVisualElementOffset(VisualElement rightSubMenu)
    {
        rightSubMenu.style.right = new Length(5, LengthUnit.Percent);
    }

    protected void SetMainMenuVisualElementOffset(VisualElement mainMenu)
    {
        mainMenu.style.left = new Length(3, LengthUnit.Percent);
    }

    // For PC mouse scrolling simulation
    bool isDragging = false;
    Vector2 lastMousePosition;
    float dragThreshold = 5.0f;
    bool didMove;

    /// <summary>
    /// Handlers go on each current child and on the scroll view itself, so only buttons that exist
    /// when this runs take part in dragging.
    /// </summary>
    private void SetPCMouseDraggingForNavigation()
    {
        if (navScrollView == null)
            return;

        var scrollView = navScrollView;

        void OnDown(PointerDownEvent evt, VisualElement visualElement)
        {
            if (evt.button == (int)MouseButton.LeftMouse)
            {
                if (visualElement.worldBound.Contains(evt.position))
                {
                    didMove = false;
                    isDragging = true;
                    lastMousePosition = evt.position;
                    // Capture keeps move and up events going to this element after the cursor
                    // leaves it.
                    PointerCaptureHelper.CapturePointer(visualElement, evt.pointerId);
                }
            }
        }

        void OnMove(PointerMoveEvent evt)
        {
            // Until the threshold is crossed, lastMousePosition stays at the press point, so delta
            // accumulates. Example: press at x=100, move to 103 (delta 3, no scroll), then to 107
            // (delta 7 > 5, didMove set, and scrollOffset.x drops by 7). Only horizontal movement
            // scrolls.
            Vector2 delta = (Vector2)evt.position - lastMousePosition;
            if (!didMove)
            {
                if (delta.magnitude > dragThreshold)
                {
                    didMove = true;
                }
            }

            if (!isDragging)
                return;

            if (didMove)
            {
                navScrollView.scrollOffset -= new Vector2(delta.x, 0);
                lastMousePosition = evt.position;

                foreach (VisualElement child in navScrollView.contentContainer.Children())
                {
                    // While dragging, buttons stop receiving pointer picks, so a release over one
                    // does not count as a click; OnUp restores picking.
                    child.pickingMode = PickingMode.Ignore;
                }
            }
        }

        void OnUp(PointerUpEvent evt, VisualElement visualElement)
        {

            if (evt.button == (int)MouseButton.LeftMouse)
            {
                isDragging = false;
                PointerCaptureHelper.ReleasePointer(visualElement, evt.pointerId);

                foreach (VisualElement child in navScrollView.contentContainer.Children())
                {
                    child.pickingMode = PickingMode.Position;
                }
            }
        }

        foreach (VisualElement child in navScrollView.contentContainer.Children())
        {
            // TrickleDown runs the child's handler while the event travels down, before the
            // button's own handling of the press.
            child.RegisterCallback<PointerDownEvent>(
                (evt) => OnDown(evt, child), TrickleDown.TrickleDown);
            child.RegisterCallback<PointerMoveEvent>(OnMove, TrickleDown.NoTrickleDown);
            child.RegisterCallback<PointerUpEvent>(
                (evt) => OnUp(evt, child), TrickleDown.NoTrickleDown);
        }

        // Calls on parent only
        scrollView.RegisterCallback<PointerDownEvent>(
            (evt) => OnDown(evt, scrollView), TrickleDown.NoTrickleDown);
        scrollView.RegisterCallback<PointerMoveEvent>(OnMove, TrickleDown.NoTrickleDown);
        scrollView.RegisterCallback<PointerUpEvent>(
            (evt) => OnUp(evt, scrollView), TrickleDown.NoTrickleDown);
    }

}
