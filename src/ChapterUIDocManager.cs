using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// The screen of the vectors chapter (physics part 1, chapter 2). Each nav button loads its section's view and hands the
/// view's controls to that section's lesson: the path drawn on graph paper, the vector definitions, vector algebra, dot
/// and cross products and the triple product, the river-crossing boat, and the rain and umbrella. sectionNames and
/// contentSections follow that order; the notes come last.
/// </summary>
public class ChapterUIDocManager : ChapterUIDocManagerParent
{
    /// <summary>
    /// The {0} slot takes a section's layout name: "RiverCrossing" gives "Physics/Part1/Ch2/PhysPart1Ch2RiverCrossing".
    /// </summary>
    public const string UI_RESOURCE_ROOT = "Physics/Part1/Ch2/PhysPart1Ch2{0}";

    private void Start()
    {
        InitAChapter();
        _ = ConfigSection(0);
        navButtons[0].style.backgroundColor = activeNavButtonColor;
        _pdfDynamicSetup?.UpdatePageInfo(0);
    }

    /// <summary>
    /// A section's position in sectionNames chooses its layout and lesson; the notes (and any other name) load nothing
    /// here.
    /// </summary>
    protected override void SetASection(string buttonName)
    {
        int sectionIndex = sectionNames.IndexOf(buttonName);
        if (sectionIndex >= 0 && sectionIndex < contentSections.Count - 1) _ = ConfigSection(sectionIndex);
        _pdfDynamicSetup?.UpdatePageInfo(sectionIndex);
    }

    private async Task ConfigSection(int sectionIndex)
    {
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, sectionNames[sectionIndex]));
        // Shown after the view is in place: the lessons' OnEnable switch the camera they need.
        SetSectionContents(sectionIndex);
        GameObject section = contentSections[sectionIndex];
        Label definitionLabel = root.Q<Label>("definitionLabel");

        if (section.TryGetComponent(out Section1Controller path))
        {
            SetMainCameraToOrthographic();
            EnablePathUI(path, definitionLabel);
        }
        else if (section.TryGetComponent(out PhysCh2VectorDefinitionsController definitions))
        {
            EnableVectorUI(definitions.GetDefinition, definitionLabel, definitions.Enable2DGraph, definitions.Enable3DGraph, definitions.Reset);
        }
        else if (section.TryGetComponent(out PhysCh2VectorAlgebraController algebra))
        {
            EnableVectorUI(algebra.GetDefinition, definitionLabel, algebra.Enable2DGraph, algebra.Enable3DGraph, algebra.Reset);
        }
        else if (section.TryGetComponent(out PhysCh2DotAndCrossProductController products))
        {
            EnableVectorUI(products.GetDefinition, definitionLabel, products.Enable2DGraph, products.Enable3DGraph, null);
            root.Q<Button>("dotButton").clicked += () => products.SetCurrentDotCrossType(DotCrossType.Dot);
            root.Q<Button>("crossButton").clicked += () => products.SetCurrentDotCrossType(DotCrossType.Cross);
        }
        else if (section.TryGetComponent(out PhysCh2TrippleProductController triple))
        {
            EnableVectorUI(triple.GetDefinition, definitionLabel, triple.Enable2DGraph, triple.Enable3DGraph, triple.Reset);
        }
        else if (section.TryGetComponent(out PhysCh2BoatEquationController boat))
        {
            EnableBoatUI(boat);
        }
        else if (section.TryGetComponent(out PhysCh2RainEquationController rain))
        {
            EnableRainUI(rain);
        }
    }

    /// <summary>
    /// The graph paper: the definitions of distance and displacement, the reset, and the labels UpdateSection1Info fills.
    /// </summary>
    private void EnablePathUI(Section1Controller path, Label definitionLabel)
    {
        section1Info = root.Q<VisualElement>("section1Info");
        section1DistanceValue = section1Info.Q<Label>("distanceValue");
        section1DisplacementValue = section1Info.Q<Label>("displacementValue");

        root.Q<Button>("distanceButton").clicked += () => ShowDefinition(definitionLabel, path.distanceDefinition);
        root.Q<Button>("displacementButton").clicked += () => ShowDefinition(definitionLabel, path.displacementDefinition);
        root.Q<Button>("resetButton").clicked += () => path.lineManager.ResetGraph();
    }

    /// <summary>
    /// LineManager1 reports the drawn path's length and its straight displacement here, already formatted.
    /// </summary>
    public void UpdateSection1Info(string distance, string displacement)
    {
        section1DistanceValue.text = distance;
        section1DisplacementValue.text = displacement;
    }

    /// <summary>
    /// A vector lesson's view: definitionButton0, 1, ... show its definitions in turn, the graph buttons switch 2D and
    /// 3D, and the reset (where the lesson has one) goes back to 2D.
    /// </summary>
    private void EnableVectorUI(Func<int, string> definition, Label definitionLabel, Action graph2D, Action graph3D, Action reset)
    {
        for (int i = 0; root.Q<Button>("definitionButton" + i) is Button button; i++)
        {
            int index = i;
            button.clicked += () => ShowDefinition(definitionLabel, definition(index));
        }

        root.Q<Button>("graph2DButton").clicked += graph2D;
        root.Q<Button>("graph3DButton").clicked += graph3D;
        if (reset != null) root.Q<Button>("resetButton").clicked += reset;
    }

    /// <summary>
    /// The river crossing: a button per heading mode, the current, boat speed, heading and width sliders (their values
    /// given to the lesson as the view opens), Start, Reset and the time label.
    /// </summary>
    private void EnableBoatUI(PhysCh2BoatEquationController boat)
    {
        boat.SetTimeLabel(root.Q<Label>("timeLabel"));
        foreach (BoatMode mode in Enum.GetValues(typeof(BoatMode)))
        {
            root.Q<Button>(mode + "Button").clicked += () => boat.SetCurrentMode(mode);
        }

        Slider currentSlider = root.Q<Slider>("currentSlider");
        Slider boatSpeedSlider = root.Q<Slider>("boatSpeedSlider");
        Slider angleSlider = root.Q<Slider>("angleSlider");
        Slider widthSlider = root.Q<Slider>("widthSlider");
        boat.SetRiverWidth(widthSlider.value);
        boat.SetBoatSpeed(boatSpeedSlider.value);
        boat.SetCurrentSpeed(currentSlider.value);
        boat.SetBoatRotation(angleSlider.value);
        currentSlider.RegisterCallback<ChangeEvent<float>>(evt => boat.SetCurrentSpeed(evt.newValue));
        boatSpeedSlider.RegisterCallback<ChangeEvent<float>>(evt => boat.SetBoatSpeed(evt.newValue));
        angleSlider.RegisterCallback<ChangeEvent<float>>(evt => boat.SetBoatRotation(evt.newValue));
        widthSlider.RegisterCallback<ChangeEvent<float>>(evt => boat.SetRiverWidth(evt.newValue));

        root.Q<Button>("startButton").clicked += boat.StartBoat;
        root.Q<Button>("resetButton").clicked += boat.ResetSimulation;
    }

    /// <summary>
    /// The rain: the rain, wind and walker sliders, the automatic toggle, the manual angle slider, Start and Reset.
    /// </summary>
    private void EnableRainUI(PhysCh2RainEquationController rain)
    {
        Slider rainSlider = root.Q<Slider>("rainSlider");
        Slider windSlider = root.Q<Slider>("windSlider");
        Slider walkerSlider = root.Q<Slider>("walkerSlider");
        Slider manualAngleSlider = root.Q<Slider>("manualAngleSlider");
        rainSlider.RegisterCallback<ChangeEvent<float>>(evt => rain.SetRainIntensity(evt.newValue));
        windSlider.RegisterCallback<ChangeEvent<float>>(evt => rain.SetWindIntensity(evt.newValue));
        walkerSlider.RegisterCallback<ChangeEvent<float>>(evt => rain.SetPersonVelocity(evt.newValue));
        root.Q<Toggle>("automaticToggle").RegisterCallback<ChangeEvent<bool>>(evt => rain.SetAutomaticMode(evt.newValue));
        manualAngleSlider.RegisterCallback<ChangeEvent<float>>(evt => rain.OnManualAngleChanged(evt.newValue));

        root.Q<Button>("startButton").clicked += rain.StartSimulation;
        // The lesson zeroes its inputs; the sliders go back to zero with it.
        root.Q<Button>("resetButton").clicked += () =>
        {
            rain.ResetSimulation();
            foreach (Slider slider in new[] { rainSlider, windSlider, walkerSlider, manualAngleSlider }) slider.value = 0f;
        };
    }

    /// <summary>
    /// Shows or hides the shared definition label, then puts the pressed button's definition in it.
    /// </summary>
    private void ShowDefinition(Label definitionLabel, string text)
    {
        ShowHideDefinition(definitionLabel);
        definitionLabel.text = text;
    }
}
