/*
 * Drives a fifteen-section chapter screen built with UI Toolkit: choosing a section loads its
 * layout by name, finds that section's scene component, and wires the layout's buttons, fields,
 * slider and toggles to it. Start shows the first section. SetASection maps a clicked navigation
 * name to its position and dispatches to ConfigSectionN, where N is that position plus one. Every
 * ConfigSection runs the same steps in order: switch the camera, await the layout load, call
 * SetSectionContents, then run the matching EnableSectionNUI (section 5 has none). The Enable
 * methods store the component in a field that their handlers read when clicked; most handlers put
 * a definition string in definitionLabel, flip a Pause/Resume button, or write a formula result
 * into resultLabel.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UIElements;

public class PhysHscPart1Ch10UIDocManager : ChapterUIDocManagerParent
{
    /// <summary>
    /// Format string whose {0} takes a section suffix. For example, the suffix GasLaws yields
    /// Physics/Part1/Ch10/PhysPart1Ch10GasLaws, the name handed to ReplaceContentsAsync.
    /// </summary>
    public const string UI_RESOURCE_ROOT = "Physics/Part1/Ch10/PhysPart1Ch10{0}";

    /// <summary>
    /// Section components, each looked up from contentSections when its section is enabled and
    /// replaced on every later visit. The click handlers read these fields when they fire, so they
    /// act on the component looked up most recently.
    /// </summary>
    GasLawsController gasLawsController;
    StpController stpController;
    IdealGasEquationController idealGasEquationController;
    MagnitudeOfGasConstant magnitudeOfGasConstant;
    VariationOfDensityWithTemperatureAndPressure densityGraph;
    BasicPostulatesOfMolecules basicPostulatesOfMolecules;
    KineticTheoryOfGases kineticTheoryOfGases;
    MeanVelocity meanVelocity;
    ExpressionForPerfectGasController expressionForPerfectGas;
    KineticTheoryOfGasIdealGasController kineticTheoryOfGasController;
    MeanFreePath meanFreePath;
    DegreesOfFreedom degreesOfFreedom;
    RelationBetweenVapourPressureAndAirPressure relationBetweenVapourPressure;
    Humidity humidity;
    FewPhenomenaRelatedToHygrometry relatedToHygrometry;
    /// <summary>
    /// Shows section 0 at startup; InitAChapter is called before anything touches navButtons or
    /// loads content.
    /// </summary>
    protected void Start()
    {
      
        InitAChapter();
        // The load is started but not awaited, so the highlight and page-info update below run
        // while the layout may still be loading. Any exception from this task is not observed
        // here.
        _ = ConfigSection1(0);
        // Highlights the first navigation button to match the section just requested; navButtons
        // must have at least one entry.
        navButtons[0].style.backgroundColor = activeNavButtonColor;
        _pdfDynamicSetup?.UpdatePageInfo(0);
    }


    /// <summary>
    /// Converts the clicked navigation name to its position in sectionNames and starts the matching
    /// ConfigSection without awaiting it. Position n goes to ConfigSection(n+1), which reads
    /// contentSections[n], so sectionNames, this switch and contentSections must stay in the same
    /// order. For example, the name at position 12 loads VapourAndAirPressureRelation and reads
    /// contentSections[12].
    /// </summary>
    protected override void SetASection(string buttonName)
    {
        // IndexOf compares against sectionNames, so a button name must equal its entry exactly to
        // be found.
        int buttonIndex = sectionNames.IndexOf(buttonName);

        // A position outside 0 to 14, including a no-match result from IndexOf, hits no case and
        // loads nothing.
        switch (buttonIndex)
        {
            case 0:
                _ = ConfigSection1(buttonIndex);
                break;
            case 1:
                _ = ConfigSection2(buttonIndex);
                break;
            case 2:
                _ = ConfigSection3(buttonIndex);
                break;
            case 3:
                _ = ConfigSection4(buttonIndex);
                break;
            case 4:
                _ = ConfigSection5(buttonIndex);
                break;
            case 5:
                _ = ConfigSection6(buttonIndex);
                break;
            case 6:
                _ = ConfigSection7(buttonIndex);
                break;
            case 7:
                _ = ConfigSection8(buttonIndex);
                break;
            case 8:
                _ = ConfigSection9(buttonIndex);
                break;
            case 9:
                _ = ConfigSection10(buttonIndex);
                break;
            case 10:
                _ = ConfigSection11(buttonIndex);
                break;
            case 11:
                _ = ConfigSection12(buttonIndex);
                break;
            case 12:
                _ = ConfigSection13(buttonIndex);
                break;
            case 13:
                _ = ConfigSection14(buttonIndex);
                break;
            case 14:
                _ = ConfigSection15(buttonIndex);
                break;
        }

        // Runs for every name, including one that matched no case, and runs right after the load
        // has only been started.
        _pdfDynamicSetup?.UpdatePageInfo(buttonIndex);
    }

   
    /// <summary>
    /// Wiring runs only after the awaited load and SetSectionContents, so the root queries inside
    /// it look at the layout just loaded. Moving the Enable call above the await would query before
    /// the new content is in place.
    /// </summary>
    private async Task ConfigSection15(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Hygrometry"));
        SetSectionContents(buttonIndex);
        EnableSection15UI();
    }

    /// <summary>
    /// Binds the six buttons of the hygrometry layout to the six phenomena strings; the buttons are
    /// named postulate1Button to postulate6Button even though they show phenomena1 to phenomena6. Q
    /// returns null when the layout has no element of that name, and subscribing to clicked on null
    /// throws, so the layout must provide every name queried here.
    /// </summary>
    private void EnableSection15UI()
    {
        // physics hsc part1 ch10 section 15 components
        relatedToHygrometry = contentSections[14].GetComponent<FewPhenomenaRelatedToHygrometry>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button postulate1Button = root.Q<Button>("postulate1Button");
        Button postulate2Button = root.Q<Button>("postulate2Button");
        Button postulate3Button = root.Q<Button>("postulate3Button");
        Button postulate4Button = root.Q<Button>("postulate4Button");
        Button postulate5Button = root.Q<Button>("postulate5Button");
        Button postulate6Button = root.Q<Button>("postulate6Button");


        // Each handler calls ShowHideDefinition on the shared label first and then sets its text,
        // so the label holds the string of whichever button was clicked last.
        postulate1Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena1;

        };

        postulate2Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena2;

        };


        postulate3Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena3;

        };

        postulate4Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena4;

        };

        postulate5Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena5;

        };

        postulate6Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = relatedToHygrometry.phenomena6;

        };
    }

    private async Task ConfigSection14(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Humidity"));
        SetSectionContents(buttonIndex);
        EnableSection14UI();
    }

    /// <summary>
    /// Wires four definition buttons and one slider for the humidity section.
    /// </summary>
    private void EnableSection14UI()
    {
        // physics hsc part1 ch10 section 14 components
        humidity = contentSections[13].GetComponent<Humidity>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button humidityButton = root.Q<Button>("humidityButton");
        Button absoluteHumidity = root.Q<Button>("absoluteHumidityButton");
        Button relativeHumidity = root.Q<Button>("relativeHumidityButton");
        Button dewpointButton = root.Q<Button>("dewpointButton");


        Slider t = root.Q<Slider>("tSlider");
        // Every slider move passes the new value straight to SetParticleNumberForHumidity. Nothing
        // is sent until the slider first changes, so the component keeps its own starting state
        // until then.
        t.RegisterCallback<ChangeEvent<float>>(evt =>
        {
            humidity.SetParticleNumberForHumidity(evt.newValue);
        });


        humidityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = humidity.humidityDefinition;

        };

        absoluteHumidity.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = humidity.absoluteHumidityDefinition;

        };


        relativeHumidity.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = humidity.relativeHumidityDefinition;

        };

        dewpointButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = humidity.dewpointDefinition;

        };

    }

    private async Task ConfigSection13(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "VapourAndAirPressureRelation"));
        SetSectionContents(buttonIndex);
        EnableSection13UI();
    }

    /// <summary>
    /// All six float fields share one recompute, so changing any of them refreshes resultLabel from
    /// the current values of all six.
    /// </summary>
    private void EnableSection13UI()
    {
        // physics hsc part1 ch10 section 13 components
        relationBetweenVapourPressure = contentSections[12].GetComponent<RelationBetweenVapourPressureAndAirPressure>();

        Label resultLabel = root.Q<Label>("resultLabel");

        FloatField pFloatField = root.Q<FloatField>("pFloatField");
        FloatField daFloatField = root.Q<FloatField>("daFloatField");
        FloatField tFloatField = root.Q<FloatField>("tFloatField");
        FloatField doFloatField = root.Q<FloatField>("doFloatField");
        FloatField toFloatField = root.Q<FloatField>("toFloatField");
        FloatField poFloatField = root.Q<FloatField>("poFloatField");

        // Register callback for value changes
        pFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        daFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        tFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        doFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        toFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        poFloatField.RegisterCallback<ChangeEvent<float>>(evt => {

            UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
        });

        // Computes once at setup, so resultLabel shows a value from the fields' starting contents
        // before any edit.
        UpdateVapourPressure(resultLabel, pFloatField, daFloatField, tFloatField, doFloatField, toFloatField, poFloatField);
    }

    /// <summary>
    /// Reads each field's current value and passes them to GetVapourPressure in the order p, da, t,
    /// do, to, po. Writes the result with two decimals after an equals sign, so 12.3456 is shown as
    /// " = 12.35". Swapping argument positions would feed the wrong quantity to the formula without
    /// any error.
    /// </summary>
    void UpdateVapourPressure(Label resultLabel, FloatField pFloatField, FloatField daFloatField, FloatField tFloatField, FloatField doFloatField, FloatField toFloatField, FloatField poFloatField)
    {
        float vapourPressure = relationBetweenVapourPressure.GetVapourPressure(pFloatField.value, daFloatField.value, tFloatField.value, doFloatField.value, toFloatField.value, poFloatField.value);

        resultLabel.text = " = " + vapourPressure.ToString("F2");
    }

    private async Task ConfigSection12(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "DegreesOfFreedom"));
        SetSectionContents(buttonIndex);
        EnableSection12UI();
    }

    /// <summary>
    /// Each button shows its definition and then sets which of three scene objects are visible.
    /// ResetActiveState hides all three, and the handler turns on its own subset.
    /// </summary>
    private void EnableSection12UI()
    {
        // physics hsc part1 ch10 section 12 components
        degreesOfFreedom = contentSections[11].GetComponent<DegreesOfFreedom>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button degreesOfFreedomButton = root.Q<Button>("degreesOfFreedomButton");
        Button equalDivisionOfPowerButton = root.Q<Button>("equalDivisionOfPowerButton");
        Button steamAndGasButton = root.Q<Button>("steamAndGasButton");
        Button vapourPressureButton = root.Q<Button>("vapourPressureButton");


        degreesOfFreedomButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = degreesOfFreedom.degreesOfFreedomDefinition;
            // Resets before enabling so that objects left on by an earlier button are hidden;
            // after this click only DegreeOfFreedom is active.
            ResetActiveState();
            degreesOfFreedom.DegreeOfFreedom.SetActive(true);
        };

        equalDivisionOfPowerButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = degreesOfFreedom.equalDivisionOfPowerDifinition;
            ResetActiveState();
            // Equal division shows DegreeOfFreedom and Equipartition together.
            degreesOfFreedom.DegreeOfFreedom.SetActive(true);
            degreesOfFreedom.Equipartition.SetActive(true);
        };


        steamAndGasButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = degreesOfFreedom.steamAndGasDefinition;
            ResetActiveState();
            // Steam and gas shows only SteamnGas.
            degreesOfFreedom.SteamnGas.SetActive(true);

        };

        vapourPressureButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = degreesOfFreedom.saturatedAndUnsaturatedVapourPressureDefinition;
            // The vapour pressure definition leaves all three objects hidden.
            ResetActiveState();
        };

        // Local function that reads the degreesOfFreedom field at call time; if any of the three
        // objects is null it throws here.
        void ResetActiveState()
        {
            degreesOfFreedom.Equipartition.SetActive(false);
            degreesOfFreedom.DegreeOfFreedom.SetActive(false);
            degreesOfFreedom.SteamnGas.SetActive(false);
        }
    }



    private async Task ConfigSection11(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "MeanFreePath"));
        SetSectionContents(buttonIndex);
        EnableSection11UI();
    }

    /// <summary>
    /// Single-button section that only shows the mean free path definition.
    /// </summary>
    private void EnableSection11UI()
    {
        // physics hsc part1 ch10 section 11 components
        meanFreePath = contentSections[10].GetComponent<MeanFreePath>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button definitionButton = root.Q<Button>("definitionButton");

        definitionButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = meanFreePath.definition;

        };
    }

    private async Task ConfigSection10(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "KineticTheoryOfGasIdealGas"));
        SetSectionContents(buttonIndex);
        EnableSection10UI();
    }

    /// <summary>
    /// Same wiring as section 1 (five law buttons, pause and reset), but against
    /// KineticTheoryOfGasIdealGasController.
    /// </summary>
    private void EnableSection10UI()
    {
        // physics hsc part1 ch10 section 10 components
        kineticTheoryOfGasController = contentSections[9].GetComponent<KineticTheoryOfGasIdealGasController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button boylesLawButton = root.Q<Button>("boylesLawButton");
        Button charlesLawButton = root.Q<Button>("charlesLawButton");
        Button pressureLawButton = root.Q<Button>("pressureLawButton");
        Button idealGasEquationButton = root.Q<Button>("idealGasEquationButton");
        Button avogadrosLawButton = root.Q<Button>("avogadrosLawButton");
        Button pauseButton = root.Q<Button>("pauseButton");
        Button resetButton = root.Q<Button>("resetButton");


        boylesLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGasController.boylesLaw;

        };

        charlesLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGasController.charlesLaw;

        };

        pressureLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGasController.lawOfPressure;

        };

        idealGasEquationButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGasController.idealGasEquation;

        };

        avogadrosLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGasController.avogadrosLaw;

        };
        // The button's own text holds the pause state. Pause means running, so a click pauses the
        // simulation and relabels the button Resume; a click on Resume does the reverse. Any
        // starting text other than exactly Pause or Resume makes the click do nothing.
        pauseButton.clicked += () =>
        {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                kineticTheoryOfGasController.PauseSimulation();
            }
            else if (pauseButton.text == "Resume")
            {
                pauseButton.text = "Pause";
                kineticTheoryOfGasController.ResumeSimulation();
            }
        };

        // Reset only calls ResetSimulation and leaves the pause button's text unchanged.
        resetButton.clicked += () =>
        {
            kineticTheoryOfGasController.ResetSimulation();
        };
    }



    private async Task ConfigSection9(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "ExpressionForPerfectGas"));
        SetSectionContents(buttonIndex);
        EnableSection9UI();
    }

    /// <summary>
    /// The button names do not match the strings they show: meanVelocityButton displays
    /// areaDefinition and meanSquareVelocityButton displays tempDefinition.
    /// </summary>
    private void EnableSection9UI()
    {
        // physics hsc part1 ch10 section 9 components
        expressionForPerfectGas = contentSections[8].GetComponent<ExpressionForPerfectGasController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button meanVelocityButton = root.Q<Button>("meanVelocityButton");
        Button meanSquareVelocityButton = root.Q<Button>("meanSquareVelocityButton");
        Button pauseButton = root.Q<Button>("pauseButton");


        meanVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = expressionForPerfectGas.areaDefinition;

        };

        meanSquareVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = expressionForPerfectGas.tempDefinition;

        };


        // Same text-keyed pause toggle as section 10; this section has no reset button.
        pauseButton.clicked += () => {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                expressionForPerfectGas.PauseSimulation();
            }
            else if (pauseButton.text == "Resume")
            {
                pauseButton.text = "Pause";
                expressionForPerfectGas.ResumeSimulation();
            }
   
        };

    }

    private async Task ConfigSection8(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "MeanVelocity"));
        SetSectionContents(buttonIndex);
        EnableSection8UI();
    }

    /// <summary>
    /// Four velocity buttons and a pause toggle; mostProbableVelocityButton shows the
    /// mostProbableVelocity string.
    /// </summary>
    private void EnableSection8UI()
    {
        // physics hsc part1 ch10 section 8 components
        meanVelocity = contentSections[7].GetComponent<MeanVelocity>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button meanVelocityButton = root.Q<Button>("meanVelocityButton");
        Button meanSquareVelocityButton = root.Q<Button>("meanSquareVelocityButton");
        Button rootMeanSquareVelocityButton = root.Q<Button>("rootMeanSquareVelocityButton");
        Button mostProbableVelocityButton = root.Q<Button>("mostProbableVelocityButton");
        Button pauseButton = root.Q<Button>("pauseButton");


        meanVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = meanVelocity.meanVelocityDifinition;

        };

        meanSquareVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = meanVelocity.meanSquareVelocityDefinition;

        };


        rootMeanSquareVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = meanVelocity.rootMeanSquareVelocityDefinition;

        };

        mostProbableVelocityButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = meanVelocity.mostProbableVelocity;

        };

        pauseButton.clicked += () => {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                meanVelocity.PauseSimulation();
            }
            else if (pauseButton.text == "Resume")
            {
                pauseButton.text = "Pause";
                meanVelocity.ResumeSimulation();
            }
        };
    }

    private async Task ConfigSection7(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "KineticTheoryOfGases"));
        SetSectionContents(buttonIndex);
        EnableSection7UI();
    }

    /// <summary>
    /// This section's pause toggle is queried as resumeButton, but its handler still keys off the
    /// texts Pause and Resume like the other sections.
    /// </summary>
    private void EnableSection7UI()
    {
        // physics hsc part1 ch10 section 7 components
        kineticTheoryOfGases = contentSections[6].GetComponent<KineticTheoryOfGases>();

        Label definitionLabel = root.Q<Label>("definitionLabel");
        Button definitionButton = root.Q<Button>("definitionButton");
        Button resumeButton = root.Q<Button>("resumeButton");


        definitionButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = kineticTheoryOfGases.theory;

        };

        // The layout must give this button the starting text Pause or Resume for the toggle to
        // respond.
        resumeButton.clicked += () =>
        {
            if (resumeButton.text == "Pause")
            {
                resumeButton.text = "Resume";
                kineticTheoryOfGases.PauseSimulation();
            }
            else if (resumeButton.text == "Resume")
            {

                resumeButton.text = "Pause";
                kineticTheoryOfGases.ResumeSimulation();
            }


        };
    }

    private async Task ConfigSection6(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "BasicPostulatesOfMolecules"));
        SetSectionContents(buttonIndex);
        EnableSection6UI();
    }

    /// <summary>
    /// Seven postulate buttons each show one postulate string, plus the text-keyed pause toggle.
    /// </summary>
    private void EnableSection6UI()
    {
        // physics hsc part1 ch10 section 6 components
        basicPostulatesOfMolecules = contentSections[5].GetComponent<BasicPostulatesOfMolecules>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button postulate1Button = root.Q<Button>("postulate1Button");
        Button postulate2Button = root.Q<Button>("postulate2Button");
        Button postulate3Button = root.Q<Button>("postulate3Button");
        Button postulate4Button = root.Q<Button>("postulate4Button");
        Button postulate5Button = root.Q<Button>("postulate5Button");
        Button postulate6Button = root.Q<Button>("postulate6Button");
        Button postulate7Button = root.Q<Button>("postulate7Button");
        Button pauseButton = root.Q<Button>("pauseButton");

        postulate1Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate1;

        };

        postulate2Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate2;

        };


        postulate3Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate3;

        };

        postulate4Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate4;

        };

        postulate5Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate5;

        };

        postulate6Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate6;

        };

        postulate7Button.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = basicPostulatesOfMolecules.postulate7;

        };

        pauseButton.clicked += () => {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                basicPostulatesOfMolecules.PauseSimulation();
            }
            else if (pauseButton.text == "Resume")
            {
                pauseButton.text = "Pause";
                basicPostulatesOfMolecules.ResumeSimulation();
            }
        };
    }

    /// <summary>
    /// Loads the DensityGraph layout and sets contents but wires no controls, so this class
    /// attaches no handlers for this section.
    /// </summary>
    private async Task ConfigSection5(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "DensityGraph"));
        SetSectionContents(buttonIndex);
    }



    private async Task ConfigSection4(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "GasConstant"));
        SetSectionContents(buttonIndex);
        EnableSection4UI();
    }

    /// <summary>
    /// Recomputes the gas constant whenever pressure, volume, amount or temperature changes.
    /// </summary>
    private void EnableSection4UI()
    {
        // physics hsc part1 ch10 section 4 components
        magnitudeOfGasConstant = contentSections[3].GetComponent<MagnitudeOfGasConstant>();

        Label resultLabel = root.Q<Label>("resultLabel");

        FloatField pFloatField = root.Q<FloatField>("pFloatField");
        FloatField vFloatField = root.Q<FloatField>("vFloatField");
        FloatField nFloatField = root.Q<FloatField>("nFloatField");
        FloatField tFloatField = root.Q<FloatField>("tFloatField");

        // Register callback for value changes
        pFloatField.RegisterCallback<ChangeEvent<float>>(evt => {
            // The changed field supplies evt.newValue and the other three fields supply their
            // current value. CalculateR takes its arguments as p, v, t, n, so the temperature
            // field goes third and the amount field fourth, unlike the order the fields are
            // queried in.
            resultLabel.text = " = " + magnitudeOfGasConstant.CalculateR(evt.newValue, vFloatField.value, tFloatField.value, nFloatField.value).ToString("F4");
        });

        vFloatField.RegisterCallback<ChangeEvent<float>>(evt => {
            resultLabel.text = " = " + magnitudeOfGasConstant.CalculateR(pFloatField.value, evt.newValue, tFloatField.value, nFloatField.value).ToString("F4");
        });

        nFloatField.RegisterCallback<ChangeEvent<float>>(evt => {
            resultLabel.text = " = " + magnitudeOfGasConstant.CalculateR(pFloatField.value, vFloatField.value, tFloatField.value, evt.newValue).ToString("F4");
        });

        tFloatField.RegisterCallback<ChangeEvent<float>>(evt => {
            resultLabel.text = " = " + magnitudeOfGasConstant.CalculateR(pFloatField.value, vFloatField.value, evt.newValue, nFloatField.value).ToString("F4");
        });

        // Initial computation so the label is filled before any edit, shown to four decimals:
        // 1.23456 appears as " = 1.2346".
        resultLabel.text = " = " + magnitudeOfGasConstant.CalculateR(pFloatField.value, vFloatField.value, tFloatField.value, nFloatField.value).ToString("F4");
    }

    private async Task ConfigSection3(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "IdealGasEquation"));
        SetSectionContents(buttonIndex);
        EnableSection3UI();
    }

    /// <summary>
    /// Each toggle forwards its new checked state to the matching Set method. No value is pushed at
    /// setup, so the controller keeps its own initial state until a toggle first changes.
    /// </summary>
    private void EnableSection3UI()
    {
        // physics hsc part1 ch10 section 3 components
        idealGasEquationController = contentSections[2].GetComponent<IdealGasEquationController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button idealGasButton = root.Q<Button>("idealGasButton");
        Toggle isobarsToggle = root.Q<Toggle>("isobarsToggle");
        Toggle isothermsToggle = root.Q<Toggle>("isothermsToggle");
        Toggle isochorsToggle = root.Q<Toggle>("isochorsToggle");



        idealGasButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = idealGasEquationController.idealGasDefinition;

        };

        isobarsToggle.RegisterCallback<ChangeEvent<bool>>(evt => {
            idealGasEquationController.SetIsobars(evt.newValue);
        });

        isothermsToggle.RegisterCallback<ChangeEvent<bool>>(evt => {
            idealGasEquationController.SetIsotherms(evt.newValue);
        });

        isochorsToggle.RegisterCallback<ChangeEvent<bool>>(evt => {
            idealGasEquationController.SetIsochors(evt.newValue);
        });
    }

    private async Task ConfigSection2(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "Stp"));
        SetSectionContents(buttonIndex);
        EnableSection2UI();
    }

    /// <summary>
    /// Besides the definition, pause and reset buttons, this section has stpButton, which calls
    /// SetStp on the controller.
    /// </summary>
    private void EnableSection2UI()
    {
        // physics hsc part1 ch10 section 2 components
        stpController = contentSections[1].GetComponent<StpController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button definitionButton = root.Q<Button>("definitionButton");
        Button pauseButton = root.Q<Button>("pauseButton");
        Button resetButton = root.Q<Button>("resetButton");
        Button stpButton = root.Q<Button>("stpButton");


        definitionButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = stpController.stpDefinition;

        };

        pauseButton.clicked += () =>
        {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                stpController.PauseSimulation();
            }
            else if (pauseButton.text == "Resume"){
                pauseButton.text = "Pause";
                stpController.ResumeSimulation();
            }
        };

        // Reset leaves the pause button's text as it is, so it can still read Resume after a
        // reset.
        resetButton.clicked += () =>
        {
            stpController.ResetSimulation();
        };

        stpButton.clicked += () =>
        {
            stpController.SetStp();
        };
    }

    /// <summary>
    /// Also the startup path, because Start calls this with index 0 without awaiting it.
    /// </summary>
    private async Task ConfigSection1(int buttonIndex)
    {
        SetMainCameraToOrthographic();
        await ReplaceContentsAsync(string.Format(UI_RESOURCE_ROOT, "GasLaws"));
        SetSectionContents(buttonIndex);
        EnableSection1UI();
    }

    /// <summary>
    /// Five law buttons show definition strings from GasLawsController, pauseButton toggles the
    /// simulation by its text, and resetButton calls ResetSimulation.
    /// </summary>
    private void EnableSection1UI()
    {
        // physics hsc part1 ch10 section 1 components
        gasLawsController = contentSections[0].GetComponent<GasLawsController>();

        Label definitionLabel = root.Q<Label>("definitionLabel");

        Button boylesLawButton = root.Q<Button>("boylesLawButton");
        Button charlesLawButton = root.Q<Button>("charlesLawButton");
        Button pressureLawButton = root.Q<Button>("pressureLawButton");
        Button idealGasEquationButton = root.Q<Button>("idealGasEquationButton");
        Button avogadrosLawButton = root.Q<Button>("avogadrosLawButton");
        Button pauseButton = root.Q<Button>("pauseButton");
        Button resetButton = root.Q<Button>("resetButton");


        boylesLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = gasLawsController.boylesLaw;

        };

        charlesLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = gasLawsController.charlesLaw;

        };

        pressureLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = gasLawsController.lawOfPressure;

        };

        idealGasEquationButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = gasLawsController.idealGasEquation;

        };

        avogadrosLawButton.clicked += () =>
        {
            ShowHideDefinition(definitionLabel);
            definitionLabel.text = gasLawsController.avogadrosLaw;

        };

        // Same text-keyed pause toggle: the branch taken depends only on the label's current text,
        // never on the controller's state.
        pauseButton.clicked += () => {
            if (pauseButton.text == "Pause")
            {
                pauseButton.text = "Resume";
                gasLawsController.PauseSimulation();
            }
            else if (pauseButton.text == "Resume")
            {
                pauseButton.text = "Pause";
                gasLawsController.ResumeSimulation();
            }
        };

        resetButton.clicked += () =>
        {
            gasLawsController.ResetSimulation();
        };
    }
}
