/*
 * Builds the Chapter 8 physics screen by swapping in one UI view per section and wiring that
 * view's buttons, sliders and toggles to the scene component for that section. A section name
 * arrives through SetSection, SetASection maps its position in sectionNames to a ConfigSectionN
 * method, and that method sets the camera projection, awaits ReplaceContentsAsync for the view and
 * calls SetSectionContents. The matching EnableSectionNUI then fetches the component from
 * contentSections and queries the fresh root for its controls by name. The same control names,
 * such as "gSlider" or "resetButton", are reused across views with different meanings, so each
 * Enable method must run after its own view has replaced the contents.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UIElements;


/// <summary>
/// Section controllers are cached in fields by each EnableSectionNUI; the click and change lambdas
/// read these fields when they fire, not when they are registered.
/// </summary>
public class PhysHscPart1Ch8UIDocManager : ChapterUIDocManagerParent
{
    /// <summary>
    /// The {0} slot takes a view name, so "Periodicity" becomes
    /// "Physics/Part1/Ch8/PhysPart1Ch8Periodicity".
    /// </summary>
    public const string UI_RESOURCE_ROOT = "Physics/Part1/Ch8/PhysPart1Ch8{0}";
    PeriodicityController periodicityController;
    TimePeriod timePeriod;
    OscillationsController oscillationsController;
    NonOscillatoryMotion nonOscillatoryMotion;
    SingleHorizontalSpring singleHorizontalSpring;
    OscillationOfVerticalSpring oscillationOfVerticalSpring;
    SimpleOscillatoryMotionEquations simpleOscillatoryMotionEquations;
    LawsOfSimplePendulumController lawsOfSimplePendulumController;
    UsesOfSimplePendulum usesOfSimplePendulum;
    SecondPendulum secondPendulum;
    SomeFactsAboutPendulumClocks someFactsAboutPendulumClocks;


    /// <summary>
    /// Opens the chapter on section 0. ConfigSection1 is not awaited, so the nav colour and page
    /// info for index 0 are set while the Periodicity view may still be loading.
    /// </summary>
    private void Start(){
        InitAChapter();
        ConfigSection1(0);
        navButtons[0].style.backgroundColor = activeNavButtonColor;
        _pdfDynamicSetup?.UpdatePageInfo(0);
    }

    /// <summary>
    /// Entry point for a nav button, which passes its name. The section is switched first, and any
    /// exception from recolouring the nav buttons is discarded, so a colouring failure cannot undo
    /// or block the section change.
    /// </summary>
    public void SetSection(string buttonName)
    {
        SetASection(buttonName);
        try{
            UpdateNavButtonActiveColor(buttonName);
        }catch(System.Exception){

        }
        
    }

    protected override void SetASection(string buttonName)
    {
       // IndexOf returns -1 for a name not in sectionNames, which falls to the default branch
       // below, as does any index above 13.
       int sectionIndex = sectionNames.IndexOf(buttonName);

        // The Config methods are async but not awaited here, so each runs only up to its first
        // await before control returns to this method.
        switch (sectionIndex)
        {
            case 0:  ConfigSection1(sectionIndex); break;
            case 1:  ConfigSection2(sectionIndex); break;
            case 2:  ConfigSection3(sectionIndex); break;
            case 3:  ConfigSection4(sectionIndex); break;
            case 4:  ConfigSection5(sectionIndex); break;
            case 5:  ConfigSection6(sectionIndex); break;
            case 6:  ConfigSection7(sectionIndex); break;
            case 7:  ConfigSection8(sectionIndex); break;
            // Index 8 goes through ConfigSection11, which checks for 8 and loads the
            // "SimplePendulum" view into content slot 10 instead of slot 8.
            case 8:  ConfigSection11(sectionIndex); break;
            case 9:  ConfigSection10(sectionIndex); break;
            case 10: ConfigSection11(sectionIndex); break;
            case 11: ConfigSection12(sectionIndex); break;
            case 12: ConfigSection13(sectionIndex); break;
            case 13: ConfigSection14(sectionIndex); break;
            // The non-simple-harmonic view does not call SetSectionContents and finds its
            // component by type rather than through contentSections.
            default: ConfigNonSimpleHarmonicMotion(); break;
        }

        // Can run before the awaited view load finishes. For the default branch it receives the
        // raw index, which is -1 for an unknown name.
        _pdfDynamicSetup?.UpdatePageInfo(sectionIndex);
    }

    /// <summary>
    /// Like every ConfigSectionN, the controls are wired only after the await, because the queried
    /// elements belong to the view that ReplaceContentsAsync installs.
    /// </summary>
    async Task ConfigSection8(int buttonIndex){
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "OscillationOfVerticalSpring"));
        SetSectionContents(buttonIndex);
        EnableSection8UI();
    }

    void EnableSection8UI() {
        oscillationOfVerticalSpring = contentSections[7].GetComponent<OscillationOfVerticalSpring>();

        // In this view "gSlider" drives the spring constant and "ySlider" the mass, unlike the
        // pendulum view where "gSlider" is gravity.
        Button startSimulationButton = root.Q<Button>("startButton");
        Button resetSimulationButton = root.Q<Button>("resetButton");
        Slider kSlider = root.Q<Slider>("gSlider");
        Slider mSlider = root.Q<Slider>("ySlider");

        startSimulationButton.clicked += () => oscillationOfVerticalSpring.StartSimulation();
        // Assigning slider.value raises a ChangeEvent when the value changes, so the callbacks
        // below push k = 20 and m = 5 into the component before ResetSimulation runs.
        resetSimulationButton.clicked += () => {kSlider.value = 20.0f; mSlider.value = 5.0f; oscillationOfVerticalSpring.ResetSimulation();};
        kSlider.RegisterCallback<ChangeEvent<float>>(evt => oscillationOfVerticalSpring.UpdateK(evt.newValue));
        mSlider.RegisterCallback<ChangeEvent<float>>(evt => oscillationOfVerticalSpring.UpdateM(evt.newValue));

        // A reopened section starts at rest from the values its new view's sliders show.
        oscillationOfVerticalSpring.UpdateK(kSlider.value);
        oscillationOfVerticalSpring.UpdateM(mSlider.value);
        oscillationOfVerticalSpring.ResetSimulation();
    }

    async Task ConfigSection7(int buttonIndex){
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SingleHorizontalSpring"));
        SetSectionContents(buttonIndex);
        EnableSection7UI();
    }

    void EnableSection7UI() {
        // Slot 6 of contentSections holds this section's object because ConfigSection7 passed
        // index 6 to SetSectionContents.
        singleHorizontalSpring = contentSections[6].GetComponent<SingleHorizontalSpring>();

        Button startSimulationButton = root.Q<Button>("startButton");
        Button resetSimulationButton = root.Q<Button>("resetButton");
        // Here "tSlider" is the amplitude, "gSlider" the spring constant and "ySlider" the box
        // mass.
        Slider amplitudeSlider = root.Q<Slider>("tSlider");
        Slider springConstantSlider = root.Q<Slider>("gSlider");
        Slider massSlider = root.Q<Slider>("ySlider");

        amplitudeSlider.RegisterCallback<ChangeEvent<float>>(evt => singleHorizontalSpring.UpdateAmplitude(evt.newValue));
        springConstantSlider.RegisterCallback<ChangeEvent<float>>(evt => singleHorizontalSpring.UpdateSpringConstant(evt.newValue));
        massSlider.RegisterCallback<ChangeEvent<float>>(evt => singleHorizontalSpring.UpdateBoxMass(evt.newValue));

        startSimulationButton.clicked += () => singleHorizontalSpring.StartSimulation();
        // Setting the three sliders fires their change callbacks, so the component gets amplitude
        // 3, spring constant 20 and mass 1 before ResetSimulation.
        resetSimulationButton.clicked += () => {
            amplitudeSlider.value = 3.0f;
            springConstantSlider.value = 20.0f;
            massSlider.value = 1.0f;
            singleHorizontalSpring.ResetSimulation();
        };

        // A reopened section starts at rest from the values its new view's sliders show.
        singleHorizontalSpring.UpdateAmplitude(amplitudeSlider.value);
        singleHorizontalSpring.UpdateSpringConstant(springConstantSlider.value);
        singleHorizontalSpring.UpdateBoxMass(massSlider.value);
        singleHorizontalSpring.ResetSimulation();
    }

    async Task ConfigSection14(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SomeFactsAboutPendulumClocks"));
        SetSectionContents(buttonIndex);
        EnableSection14UI();
    }

    void EnableSection14UI() {
        // The reset button starts hidden or visible according to the view's own markup and is
        // shown only after the above-mountain fact is chosen.
        someFactsAboutPendulumClocks = contentSections[13].GetComponent<SomeFactsAboutPendulumClocks>();

        Button aboveMountainButton = root.Q<Button>("aboveMountainButton");
        Button insideMineButton = root.Q<Button>("insideMineButton");
        Button resetButton = root.Q<Button>("resetButton");

        // Only the above-mountain fact has a reset action, so the reset button is shown with it
        // and hidden again when the inside-mine fact is chosen.
        aboveMountainButton.clicked += () => {
            resetButton.style.visibility = Visibility.Visible;
            someFactsAboutPendulumClocks.ShowAboveMountainFact();};
        insideMineButton.clicked += () => {
            resetButton.style.visibility = Visibility.Hidden;
            someFactsAboutPendulumClocks.ShowInsideMineFact();};
        // Calls only ResetAboveMountainFact, which is why the button is hidden while the
        // inside-mine fact is showing.
        resetButton.clicked += () => someFactsAboutPendulumClocks.ResetAboveMountainFact();
    }

    async Task ConfigSection13(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SecondPendulum"));
        SetSectionContents(buttonIndex);
        EnableSection13UI();
    }

    void EnableSection13UI() {
        secondPendulum = contentSections[12].GetComponent<SecondPendulum>();

        Button definitionButton = root.Q<Button>("definitionButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");

        // The label text is assigned after ShowHideDefinition runs, so it holds the component's
        // definition whichever state ShowHideDefinition leaves it in.
        definitionButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = secondPendulum.definition;};
    }

    async Task ConfigSection12(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "UsesOfSimplePendulum"));
        SetSectionContents(buttonIndex);
        EnableSection12UI();
    }

    void EnableSection12UI() {
        usesOfSimplePendulum = contentSections[11].GetComponent<UsesOfSimplePendulum>();

        Button gDeterminationButton = root.Q<Button>("gDeterminationButton");
        Button heightDeterminationButton = root.Q<Button>("heightDeterminationButton");
        Button resetButton = root.Q<Button>("resetButton");

        // Each button calls a separate method on the component; the reset button is not hidden or
        // shown here.
        gDeterminationButton.clicked += () => usesOfSimplePendulum.ShowDeterminationOfG();
        heightDeterminationButton.clicked += () => usesOfSimplePendulum.ShowDeterminationOfHeight();
        resetButton.clicked += () => usesOfSimplePendulum.ResetSimulation();
    }

    /// <summary>
    /// Serves two nav entries. Index 8 loads the "SimplePendulum" view but selects content slot 10,
    /// while index 10 loads "LawsOfSimplePendulum" into slot 10, so both views share the
    /// LawsOfSimplePendulumController.
    /// </summary>
    async Task ConfigSection11(int buttonIndex){
        SetMainCameraToPerspective();
        if (buttonIndex == 8){
            await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SimplePendulum"));
            SetSectionContents(10);
        }
        else{
            await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "LawsOfSimplePendulum"));
            SetSectionContents(buttonIndex);
        }
        // Runs for both views, so each of them must provide every control this method queries.
        EnableSection11UI();
    }

    void EnableSection11UI() {
        // Always slot 10, matching the SetSectionContents(10) used for both index 8 and index 10
        // above.
        lawsOfSimplePendulumController = contentSections[10].GetComponent<LawsOfSimplePendulumController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");
        Button firstLawButton = root.Q<Button>("firstLawButton");
        Button secondLawButton = root.Q<Button>("secondLawButton");
        Button thirdLawButton = root.Q<Button>("thirdLawButton");
        Button fourthLawButton = root.Q<Button>("fourthLawButton");
        // The four sliders map "tSlider" to effective length, "vSlider" to drag, "gSlider" to
        // gravity and "ySlider" to mass.
        Slider effectiveLengthSlider = root.Q<Slider>("tSlider");
        Slider dragSlider = root.Q<Slider>("vSlider");
        Slider gravitySlider = root.Q<Slider>("gSlider");
        Slider massSlider = root.Q<Slider>("ySlider");

        // All four law buttons share one label; each click replaces the text with its own law, so
        // the last law clicked is the one shown.
        firstLawButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = lawsOfSimplePendulumController.firstLaw;};
        secondLawButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = lawsOfSimplePendulumController.secondLaw;};
        thirdLawButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = lawsOfSimplePendulumController.thirdLaw;};
        fourthLawButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = lawsOfSimplePendulumController.fourthLaw;};

        effectiveLengthSlider.RegisterCallback<ChangeEvent<float>>(evt => lawsOfSimplePendulumController.UpdateEffectiveLength(evt.newValue));
        dragSlider.RegisterCallback<ChangeEvent<float>>(evt => lawsOfSimplePendulumController.UpdateDrag(evt.newValue));
        gravitySlider.RegisterCallback<ChangeEvent<float>>(evt => lawsOfSimplePendulumController.UpdateGravity(evt.newValue));
        massSlider.RegisterCallback<ChangeEvent<float>>(evt => lawsOfSimplePendulumController.UpdateMass(evt.newValue));

        // Pushes the current slider values into the controller so the model matches the view
        // before any slider moves. No reset is called here, unlike the spring sections.
        lawsOfSimplePendulumController.UpdateEffectiveLength(effectiveLengthSlider.value);
        lawsOfSimplePendulumController.UpdateDrag(dragSlider.value);
        lawsOfSimplePendulumController.UpdateGravity(gravitySlider.value);
        lawsOfSimplePendulumController.UpdateMass(massSlider.value);

    }

    async Task ConfigSection10(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SimpleOscillatoryMotionEquations"));
        SetSectionContents(buttonIndex);
        EnableSection10UI();
    }

    void EnableSection10UI() {
        // Slot 9 comes from ConfigSection10, which is reached through sectionNames index 9.
        simpleOscillatoryMotionEquations = contentSections[9].GetComponent<SimpleOscillatoryMotionEquations>();

        Label definitionLabel = root.Q<Label>("definitionLabel");
        Button timePeriodButton = root.Q<Button>("timePeriodButton");
        Button completeVibrationButton = root.Q<Button>("completeVibrationButton");
        Button frequencyButton = root.Q<Button>("frequencyButton");
        Button expansionButton = root.Q<Button>("expansionButton");
        Button phaseButton = root.Q<Button>("phaseButton");
        Slider amplitudeSlider = root.Q<Slider>("tSlider");
        Slider frequencySlider = root.Q<Slider>("vSlider");

        // Five buttons share definitionLabel, and each overwrites its text with its own definition
        // from the component.
        timePeriodButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = simpleOscillatoryMotionEquations.timePeriodDefinition;};
        completeVibrationButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = simpleOscillatoryMotionEquations.completeVibrationDefinition;};
        frequencyButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = simpleOscillatoryMotionEquations.frequencyDefinition;};
        expansionButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = simpleOscillatoryMotionEquations.expansionDefinition;};
        phaseButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = simpleOscillatoryMotionEquations.phaseDefinition;};

        // "tSlider" is the amplitude and "vSlider" the frequency in this view.
        amplitudeSlider.RegisterCallback<ChangeEvent<float>>(evt => simpleOscillatoryMotionEquations.UpdateAmplitude(evt.newValue));
        frequencySlider.RegisterCallback<ChangeEvent<float>>(evt => simpleOscillatoryMotionEquations.UpdateFrequency(evt.newValue));

        // Seeds the component from the slider positions so the motion matches the controls before
        // any change event fires.
        simpleOscillatoryMotionEquations.UpdateAmplitude(amplitudeSlider.value);
        simpleOscillatoryMotionEquations.UpdateFrequency(frequencySlider.value);
    }

    async Task ConfigNonSimpleHarmonicMotion(){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "NonSimpleHarmonicMotion"));
        EnableNonSimpleHarmonicMotionUI();
    }

    void EnableNonSimpleHarmonicMotionUI() {
        // Looks up the first NonsimpleHarmonicMotion in the loaded scene objects, because this
        // section never selects a slot in contentSections.
        NonsimpleHarmonicMotion nonsimpleHarmonicMotion = Object.FindFirstObjectByType<NonsimpleHarmonicMotion>();
        Button startButton = root.Q<Button>("startButton");
        Button resetButton = root.Q<Button>("resetButton");

        // Both buttons are made visible here, so the view may ship with them hidden.
        startButton.style.visibility = Visibility.Visible;
        resetButton.style.visibility = Visibility.Visible;

        // Only raises flags; the component reads start and reset itself and does the work.
        startButton.clicked += () => nonsimpleHarmonicMotion.start = true;
        resetButton.clicked += () => nonsimpleHarmonicMotion.reset = true;
    }

    async Task ConfigSection6(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "SimpleHarmonicMotion"));
        SetSectionContents(buttonIndex);
        EnableSection6UI();
    }

    void EnableSection6UI() {
        Button definitionButton = root.Q<Button>("definitionButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");

        // No text is assigned, so the label keeps whatever text the SimpleHarmonicMotion view
        // defines.
        definitionButton.clicked += () => ShowHideDefinition(definitionLabel);
    }

    async Task ConfigSection5(int buttonIndex){
        SetMainCameraToPerspective();

        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "NonOscillatoryMotion"));
        SetSectionContents(buttonIndex);
        EnableSection5UI();
    }

    void EnableSection5UI() {
        // Caches the component on slot 4 so the four motion-type buttons below can switch its
        // sub-sections.
        nonOscillatoryMotion=contentSections[4].GetComponent<NonOscillatoryMotion>();

        Button rotationalButton = root.Q<Button>("rotationalButton");
        Button linearButton = root.Q<Button>("linearButton");
        Button translationButton = root.Q<Button>("translationButton");
        Button circularButton = root.Q<Button>("circularButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");

        // Each motion button shows the shared label, sets its definition text and tells the
        // component to show the matching sub-section.
        rotationalButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = nonOscillatoryMotion.rotationalMotionDefinition ;nonOscillatoryMotion.ShowRotationalMotionSection();};
        linearButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = nonOscillatoryMotion.linearMotionDefinition ;nonOscillatoryMotion.ShowLinearMotionSection();};
        translationButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = nonOscillatoryMotion.translationMotionDefinition ;nonOscillatoryMotion.ShowTranslationMotionSection();};
        circularButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = nonOscillatoryMotion.circularMotionDefinition ;nonOscillatoryMotion.ShowCircularMotionSection();};

        // Counts how many child objects of the section are active. If none are active, for example
        // when all four motion sub-sections start disabled, count stays 0 and the first child is
        // turned on so the section does not open empty.
        int count =0;
        foreach (Transform child in contentSections[4].transform){
            if (child.gameObject.activeSelf){
                count++;
            }
        }
        if (count ==0){
            contentSections[4].transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    async Task ConfigSection4(int buttonIndex){
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Oscillations"));
        SetSectionContents(buttonIndex);
        EnableSection4UI();
    }

    void EnableSection4UI() {
        // Unlike the spring and pendulum sections, no initial slider values are pushed here, so
        // the controller keeps its own values until a slider or toggle changes.
        oscillationsController=contentSections[3].GetComponent<OscillationsController>();

        Slider amplitudeSlider = root.Q<Slider>("tSlider");
        Slider omegaSlider = root.Q<Slider>("vSlider");
        Toggle positionToggle = root.Q<Toggle>("positionToggle");
        Toggle velocityToggle = root.Q<Toggle>("velocityToggle");
        Toggle accelerationToggle = root.Q<Toggle>("accelerationToggle");
        Toggle graphToggle = root.Q<Toggle>("graphToggle");
        Button definitionButton = root.Q<Button>("definitionButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");

        // Each toggle sends its new on or off state to the controller, which switches the
        // position, velocity or acceleration trace or the whole graph.
        positionToggle.RegisterCallback<ChangeEvent<bool>>(e => oscillationsController.PositionGraphOnOff(e.newValue));
        velocityToggle.RegisterCallback<ChangeEvent<bool>>(e => oscillationsController.VelocityGraphOnOff(e.newValue));
        accelerationToggle.RegisterCallback<ChangeEvent<bool>>(e => oscillationsController.AccelerationGraphOnOff(e.newValue));
        graphToggle.RegisterCallback<ChangeEvent<bool>>(e => oscillationsController.GraphOnOff(e.newValue));
        amplitudeSlider.RegisterCallback<ChangeEvent<float>>(e => oscillationsController.UpdateAmplitude(e.newValue));
        // "vSlider" in this view sets the angular frequency through SetW, while "tSlider" sets the
        // amplitude.
        omegaSlider.RegisterCallback<ChangeEvent<float>>(e => oscillationsController.SetW(e.newValue));
        definitionButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = oscillationsController.definition;};

        
    }

    async Task ConfigSection3(int buttonIndex){
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "TimePeriod"));
        SetSectionContents(buttonIndex);
        EnableSection3UI();
    }

    void EnableSection3UI() {
        // Slot 2 holds the TimePeriod component set up by ConfigSection3.
        timePeriod = contentSections[2].GetComponent<TimePeriod>();

        Button startButton = root.Q<Button>("startButton");
        Button resetButton = root.Q<Button>("resetButton");
        Button definitionButton = root.Q<Button>("definitionButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");

        definitionButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = timePeriod.definition;};
        // Start and reset only set flags on TimePeriod, which acts on them itself.
        startButton.clicked += () => timePeriod.start = true;
        resetButton.clicked += () => timePeriod.reset = true;
    }

    /// <summary>
    /// The Motion view needs no control wiring, so no Enable method follows SetSectionContents.
    /// </summary>
    async Task ConfigSection2(int buttonIndex){
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Motion"));
        SetSectionContents(buttonIndex);
    }

    /// <summary>
    /// Also called directly from Start with index 0, before any nav click.
    /// </summary>
    async Task ConfigSection1(int buttonIndex){
        SetMainCameraToPerspective();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Periodicity"));
        SetSectionContents(buttonIndex);
        EnableSection1UI();
    }

    void EnableSection1UI() {
        // Slot 0 holds the PeriodicityController chosen by SetSectionContents(0).
        periodicityController = contentSections[0].GetComponent<PeriodicityController>();

        Button definitionButton = root.Q<Button>("definitionButton");
        Label definitionLabel = root.Q<Label>("definitionLabel");
        Button spatialPeriodicityButton = root.Q<Button>("spatialPeriodicityButton");
        Button temporalPeriodicityButton = root.Q<Button>("temporalPeriodicityButton");

        definitionButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = periodicityController.definition;};
        // The spatial and temporal buttons both write to the shared definition label and then
        // switch the controller to the matching content.
        spatialPeriodicityButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = periodicityController.spatialPeriodicityDefinition; periodicityController.ShowSpatialContents();};
        temporalPeriodicityButton.clicked += () => {ShowHideDefinition(definitionLabel); definitionLabel.text = periodicityController.temporalPeriodicityDefinition; periodicityController.ShowTemporalContents();};
    }
}
