/*
 * Lets a learner explore several physics topics through sliders, buttons and text readouts: wire
 * resistance R = ρL/A, parallel-plate capacitance and stored energy, series and parallel capacitor
 * networks, electric flux EAcosθ, and Gauss's law field and flux. The sub-section handler raises
 * OnSubSectionAdded with its button and panel lists. The manager stores those lists, and
 * AssignSections clears old click listeners, hides panels, resets the camera and switches on the
 * section index to a ConfigSection method. Each ConfigSection method finds its controller
 * component on contentSections[currentSectionIndex] and adds listeners to subButtons by position.
 * Those handlers hide every panel, show a definition and one panel, and fetch the pooled controls
 * that panel needs. State kept across calls includes the button and panel lists, the current
 * index, four capacitor value lists and the Gauss flux drag handler, which OnDestroy removes from
 * the static drag event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Start, OnEnable and OnDisable call their PhysHSCChapterManager versions first. contentSections,
/// uIInteractionController, SetDefinition, SetCameraPerspective and the GetCurrentSection* pool
/// accessors used below are inherited from that base class.
/// </summary>
public class PhysHSCPart2Ch3UIDocManager : PhysHSCChapterManager
{
    /// <summary>
    /// Source of the sub-section button and panel lists. If it is left unassigned, Start logs an
    /// error and skips its listener reset, OnEnable skips subscribing, and OnSectionChanged returns
    /// at once.
    /// </summary>
    [Header("References")]
    [SerializeField] private Utilities.UIManagerSubSectionHandler uiManagerSubSectionHandler;

    /// <summary>
    /// Index of the section being configured. AssignSubSectionFunctions writes it, and every
    /// ConfigSection method reads contentSections at this index to find its controller component.
    /// </summary>
    private int currentSectionIndex = 0;
    /// <summary>
    /// Replaced by the handler's own list on each OnSubSectionAdded, so this field refers to that
    /// list rather than to a copy. ConfigSection methods index it by position, so the handler must
    /// supply at least as many buttons as the section uses.
    /// </summary>
    private List<Button> subButtons = new List<Button>();
    /// <summary>
    /// SetPanelsOff walks this list. Before the first OnSubSectionAdded it is the empty initial
    /// list, so hiding panels then does nothing. Handlers show one entry by position; for example,
    /// ConfigSection4 maps button 1 to panel 0 and so on up to button 5 to panel 4.
    /// </summary>
    private List<GameObject> subPanels = new List<GameObject>();


    /// <summary>
    /// Controller components cached by the ConfigSection methods through GetComponent and read
    /// later by their click and slider handlers. The number in a field's name is not the
    /// ConfigSection number that fills it: ConfigSection6 fills sec13ElectricFieldIntensity,
    /// ConfigSection7 fills sec6ElectricDipoleController, ConfigSection8 fills
    /// sec7ConductorCapacitanceController, and ConfigSection9, 10 and 11 fill the sec12, sec14 and
    /// sec15 fields.
    /// </summary>
    Sec1EffectofTemperatureonResistanceController sec1EffectofTemperatureonResistanceController;
    Sec2CoulombsLawController sec2CoulombsLawController;
    Sec3ElectricFieldController sec3ElectricFieldController;
    Sec4ElectricFieldLinesController sec4ElectricFieldLinesController;
    Sec5ElectricPotentialController sec5ElectricpotentialController;
    Sec6ElectricDipoleController sec6ElectricDipoleController;
    Sec7ConductorCapacitanceController sec7ConductorCapacitanceController;
    Sec12ConductorInsulatorandDielectricController sec12InsulatorandDielectricController;
    Sec13ElectricFieldIntensity sec13ElectricFieldIntensity;
    Sec14ElectricFluxController sec14ElectricFluxController;
    Sec15GaussLawController sec15GaussLawController;
    // The Gauss law panel's flux handler on the static drag event, so a reopened panel or a
    // destroyed manager removes it.
    Action updateFlux;

    protected override void Start()
    {
        base.Start();
        if (uiManagerSubSectionHandler == null)
        {
            Debug.LogError("[PhysHSCPart2Ch2UIDocManager] UIManagerSubSectionHandler not assigned!");
            return;
        }

        // Records the current index and clears listeners on any buttons already delivered. If
        // OnSubSectionAdded has not fired yet, subButtons is still the empty initial list, and the
        // call returns after storing the index.
        AssignSubSectionFunctions(CurrentSectionIndex());
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Without a handler there is no event to join, so no sub-section lists ever arrive and
        // AssignSections never runs from here.
        if (uiManagerSubSectionHandler == null) return;
        // This subscription is paired with the unsubscribe in OnDisable, which uses the same field.
        uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Removing a handler that was never added leaves the event's invocation list unchanged in
        // C#.
        uiManagerSubSectionHandler.OnSubSectionAdded -= UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    // The drag event is static, so the flux handler leaves it with this manager.
    private void OnDestroy()
    {
        // If updateFlux was never assigned it is null, and removing null leaves the event
        // unchanged.
        Utilities.ObjectDragController.OnDragging -= updateFlux;
    }

    /// <summary>
    /// Assigns the sections to the respective one
    /// </summary>
    /// <param name="subButtonList"></param>
    /// <param name="subPanelList"></param>
    private void UiManagerSubSectionHandler_OnSubSectionAdded(List<Button> subButtonList, List<GameObject> subPanelList)
    {
        // The lists are stored before AssignSections runs, because AssignSections clears listeners
        // on subButtons and hides subPanels. Reversing the order would clear and configure the
        // previous lists instead of the new ones.
        subButtons = subButtonList;
        subPanels = subPanelList;
        AssignSections(CurrentSectionIndex());
    }

    protected override void OnSectionChanged(int sectionIndex)
    {
        // Returns early when the handler is missing. Otherwise it blanks the definition text, so a
        // definition shown in one section is not left on screen after a switch.
        if (uiManagerSubSectionHandler == null) return;
        SetDefinition("");
    }


    /// <summary>
    /// Assign Sections 
    /// </summary>
    /// <param name="sectionIndex"></param>
    private void AssignSections(int sectionIndex)
    {

        // Must run before any ConfigSection call. It sets currentSectionIndex, which the config
        // reads to find its controller. It also removes runtime listeners from the pooled
        // sub-buttons, so a re-run adds handlers to clean buttons instead of stacking a second
        // copy.
        AssignSubSectionFunctions(CurrentSectionIndex());
        // The pooled controls and their listeners are cleared too, so a tab gets only its own.
        SetPanelsOff();
        // Each assignment starts from the non-perspective camera setting. ConfigSection9's first
        // sub-button switches it to true, and its second sub-button switches it back to false.
        SetCameraPerspective(false);

        switch (sectionIndex)
        {
            case 0:
                {
                    // Section content 0 is set before ConfigSection1 reads the current section's
                    // sliders, text fields and controller.
                    SetSectionContents(0);
                    ConfigSection1();
                    break;
                }

            case 1:
                {
                    break;
                }

            case 2:
                {
                    break;
                }

            case 3:
                {
                    break;
                }

            case 4:
                {
                    break;
                }
            case 5:
                {
                    break;
                }
            case 6:
                {
                    break;
                }
            case 7:
                {
                    break;
                }
            case 8:
                {
                    break;
                }
            case 9:
                {
                    break;
                }
            case 10:
                {
                    break;
                }
        }
    }


    /// <summary>
    /// Assigns the button clicks to button lists 
    /// </summary>
    /// <param name="sectionIndex"></param>
    private void AssignSubSectionFunctions(int sectionIndex)
    {
        // Stored before the empty-list return, so the index is current even when no buttons have
        // been delivered.
        currentSectionIndex = sectionIndex;

        if (subButtons == null || subButtons.Count == 0) return;

        for (int i = 0; i < subButtons.Count; i++)
        {
            // RemoveAllListeners drops only listeners added in code with AddListener. Persistent
            // listeners set up in the Unity inspector stay attached.
            subButtons[i].onClick.RemoveAllListeners();
        }


    }

    /// <summary>
    /// Uses Resistance Equation
    /// </summary>
    private void ConfigSection1()
    {
        // GetComponent returns null when the current content section lacks this component. The
        // handlers below dereference the field without a check.
        sec1EffectofTemperatureonResistanceController = contentSections[currentSectionIndex].GetComponent<Sec1EffectofTemperatureonResistanceController>();

        // The pooled lists are indexed by position, so the order in which these accessors return
        // controls decides what each control drives. Sliders 0 to 3 become resistivity, length,
        // area and heat, and text fields 0 to 2 become formula, calculation and result.
        List<UISliders> sliders = GetCurrentSectionSliders(4);
        List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(3);

        UITMPTextGUIs formula = textFields[0];
        UITMPTextGUIs calculation = textFields[1];
        UITMPTextGUIs result = textFields[2];

        UISliders resistivitySlider = sliders[0];
        UISliders lenghtSlider = sliders[1];
        UISliders areaSlider = sliders[2];
        UISliders heatSlider = sliders[3];

        // These locals are captured by the three slider listeners. Each listener refreshes its own
        // value and then recomputes with the latest values of the other two, so every result uses
        // all three current slider positions.
        float resistivityVal, lengthVal, areaVal;

        formula.SetTexts("R=ρ(L/A)");

        // The bounds passed here are 2 to 10 for resistivity, 0.1 to 1 for length and 0.2 to 1 for
        // area. The second label string is replaced by a value readout once the slider moves.
        resistivitySlider.SetSliderMinMaxValueNumType(2, 10);
        resistivitySlider.SetSliderTexts("Av‡cwÿK †iva", "Ωcm");
        lenghtSlider.SetSliderMinMaxValueNumType(0.1f, 1f);
        lenghtSlider.SetSliderTexts("ˆ`N¨©", "cm)");
        areaSlider.SetSliderMinMaxValueNumType(0.2f, 1);
        areaSlider.SetSliderTexts("†ÿÎdj", " cm²");
        // The heat slider gets no range and no value listener here. It stays non-interactable
        // until sub-button 2 enables it together with the heat source.
        heatSlider.SetSliderTexts("ZvcgvÎv", " °C");
        heatSlider.GetSlider().interactable = false;

        // The starting values are read once, so the first listener call has all three operands.
        // ApplyTexts is not run at setup, so the calculation and result texts stay unset until a
        // slider moves.
        resistivityVal = GetSliderValue(resistivitySlider);
        lengthVal = GetSliderValue(lenghtSlider);
        areaVal = GetSliderValue(areaSlider);

        // Computes R = ρL/A from its arguments and rewrites all three text fields. Example: ρ = 4,
        // L = 0.5 and A = 0.2 give R = 4 × 0.5 / 0.2 = 10, shown as R = 4.00 (0.50/0.20) and R=
        // 10.00 Ω(ohms).
        void ApplyTexts(float rval, float lval, float aval)
        {
            float r = (rval * (lval) / (aval));

            formula.SetTexts("R=ρ(L/A)");
            calculation.SetTexts(string.Format("R = {0:F2} ({1:F2}/{2:F2})", rval, lval, aval));
            result.SetTexts(string.Format("R= {0:F2} Ω(ohms)", r));
        }

        // The heat source starts off on every setup, and only sub-button 2 turns it on.
        sec1EffectofTemperatureonResistanceController.SetHeatsourceActive(false);


        // The float argument is ignored and the slider is read through GetSliderValue. The
        // controller is updated first, then the label gets the value with two decimals, and then
        // the result is recomputed.
        resistivitySlider.GetSlider().onValueChanged.AddListener((float t) =>
        {
            sec1EffectofTemperatureonResistanceController.SetResistivity(GetSliderValue(resistivitySlider));

            resistivityVal = GetSliderValue(resistivitySlider);

            resistivitySlider.SetSliderTexts("Av‡cwÿK †iva", string.Format("  {0:F2} Ωcm(ρ)", resistivityVal));

            ApplyTexts(resistivityVal, lengthVal, areaVal);

        }
        );


        lenghtSlider.GetSlider().onValueChanged.AddListener((float t) =>
        {
            sec1EffectofTemperatureonResistanceController.SetCableLength(GetSliderValue(lenghtSlider));

            lengthVal = GetSliderValue(lenghtSlider);

            lenghtSlider.SetSliderTexts("ˆ`N¨©", string.Format("   {0:F2} cm(L)", lengthVal));

            ApplyTexts(resistivityVal, lengthVal, areaVal);

        }
        );


        areaSlider.GetSlider().onValueChanged.AddListener((float t) =>
        {
            sec1EffectofTemperatureonResistanceController.SetCableArea(GetSliderValue(areaSlider));

            areaVal = GetSliderValue(areaSlider);

            areaSlider.SetSliderTexts("†ÿÎdj", string.Format("   {0:F2} cm²(A)", areaVal));

            ApplyTexts(resistivityVal, lengthVal, areaVal);

        }
        );

        // Sub-buttons 0 and 1 show the controller's two definition strings. subButtons needs at
        // least three entries here, or the indexing throws.
        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition( sec1EffectofTemperatureonResistanceController.resistanceDef);
        });

        subButtons[1].onClick.AddListener(() =>
        {
            SetDefinition(sec1EffectofTemperatureonResistanceController.heatResestanceDef);
        });

        subButtons[2].onClick.AddListener(() =>
        {
            sec1EffectofTemperatureonResistanceController.SetHeatsourceActive(true);
            heatSlider.GetSlider().interactable = true;
        });

    }

    /// <summary>
    /// Uses Coulombs law attraction and repultion
    /// </summary>
    private void ConfigSection2()
    {
        // Buttons 1 to 3 each pass a mode number from 1 to 3 to the controller and show panel 0 to
        // 2, one below the button index. Every handler first hides all panels, so at most one of
        // them is visible at a time.
        sec2CoulombsLawController = contentSections[currentSectionIndex].GetComponent<Sec2CoulombsLawController>();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            // Button 0 shows only the definition text, with no panel. Buttons 2 and 3 show their
            // own definitions alongside their panels, and button 1 sets no definition.
            SetDefinition(sec2CoulombsLawController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].SetActive(true);
            sec2CoulombsLawController.SetCurrentAttractionRepultionForce(1);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec2CoulombsLawController.positiveDef);
            subPanels[1].SetActive(true);
            sec2CoulombsLawController.SetCurrentAttractionRepultionForce(2);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec2CoulombsLawController.negativeDef);
            subPanels[2].SetActive(true);
            sec2CoulombsLawController.SetCurrentAttractionRepultionForce(3);
        });

    }


    /// <summary>
    /// Uses Electric field
    /// </summary>
    private void ConfigSection3()
    {

        // Uses the same button and panel layout as ConfigSection2, but these handlers change only
        // panels and definitions and leave the controller's state alone.
        sec3ElectricFieldController = contentSections[currentSectionIndex].GetComponent<Sec3ElectricFieldController>();

        // Panels are hidden once at setup, so none stays visible from a previous section before a
        // sub-button is pressed.
        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec3ElectricFieldController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].SetActive(true);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec3ElectricFieldController.positiveDef);
            subPanels[1].SetActive(true);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec3ElectricFieldController.negativeDef);
            subPanels[2].SetActive(true);
        });

    }

    /// <summary>
    /// Uses electric field lines
    /// </summary>
    private void ConfigSection4()
    {

        // Six sub-buttons are used. Button 0 shows the definition, and buttons 1 to 5 each show
        // the panel whose index is the button index minus one. subButtons needs six entries and
        // subPanels needs five.
        sec4ElectricFieldLinesController = contentSections[currentSectionIndex].GetComponent<Sec4ElectricFieldLinesController>();

        SetPanelsOff();
        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec4ElectricFieldLinesController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].SetActive(true);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[1].SetActive(true);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[2].SetActive(true);
        });
        subButtons[4].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[3].SetActive(true);
        });
        subButtons[5].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[4].SetActive(true);
        });
    }

    /// <summary>
    /// Uses electric potentials
    /// </summary>
    private void ConfigSection5()
    {
        // Buttons 0 and 1 each pair a definition with panel 0 or panel 1 respectively.
        sec5ElectricpotentialController = contentSections[currentSectionIndex].GetComponent<Sec5ElectricPotentialController>();

        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec5ElectricpotentialController.definition);
            subPanels[0].gameObject.SetActive(true);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec5ElectricpotentialController.equiPotentialSurfaceDef);
            subPanels[1].gameObject.SetActive(true);
            // The pooled controls are fetched after panel 1 is switched on, on every press, and
            // their labels and texts are reset each time.
            List<UIButtons> buttons = GetCurrentSectionUIButtons(1);
            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(2);

            UITMPTextGUIs workDone = textFields[0];
            UITMPTextGUIs voltageDifference = textFields[1];

            // The work and voltage texts are fixed strings, because moving along an equipotential
            // surface involves no potential difference. No value is computed for them.
            workDone.SetTexts("No Work Done");
            voltageDifference.SetTexts("ΔV = 0");

            UIButtons switchButton = buttons[0];

            switchButton.SetButtonText("Switch Surface");

            // The switch button asks the controller's EquipotentialSurface to select surfaces.
            // This manager keeps no record of which surface is current.
            switchButton.GetButton().onClick.AddListener(() =>
            {
                sec5ElectricpotentialController.EquipotentialSurface.SelectSurfaces();
            });
        });
    }

    /// <summary>
    /// Uses Electric intensity
    /// </summary>
    private void ConfigSection6()
    {
        // The reset button is fetched and labelled at setup rather than on a sub-button press, so
        // it is wired as soon as the section is configured.
        sec13ElectricFieldIntensity = contentSections[currentSectionIndex].GetComponent<Sec13ElectricFieldIntensity>();

        SetPanelsOff();

        List<UIButtons> buttons = GetCurrentSectionUIButtons(1);
        UIButtons switchButton = buttons[0];

        switchButton.SetButtonText("Reset Position");

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec13ElectricFieldIntensity.definition);
        });

        switchButton.GetButton().onClick.AddListener(() =>
        {
            sec13ElectricFieldIntensity.ResetPosition();
        });
    }

    /// <summary>
    /// Uses Electric dipoles
    /// </summary>
    private void ConfigSection7()
    {

        // Sub-button 1 shows the field sensor and hides the voltage sensor, and sub-button 2 does
        // the reverse. Both refresh the readings at once and then again on every raise of the
        // static OnDragging event.
        sec6ElectricDipoleController = contentSections[currentSectionIndex].GetComponent<Sec6ElectricDipoleController>();

        SetPanelsOff();

        // Runs before either button subscribes UpdateSensor. Removing a delegate that has no equal
        // subscription leaves the event unchanged.
        Utilities.ObjectDragController.OnDragging -= UpdateSensor;

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec6ElectricDipoleController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec6ElectricDipoleController.efDef);
           
            sec6ElectricDipoleController.electricFieldSensor.gameObject.SetActive(true);
            sec6ElectricDipoleController.voltageSensor.gameObject.SetActive(false);

            UpdateSensor();

            Utilities.ObjectDragController.OnDragging += UpdateSensor;
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec6ElectricDipoleController.potentialDef);
           
            sec6ElectricDipoleController.electricFieldSensor.gameObject.SetActive(false);
            sec6ElectricDipoleController.voltageSensor.gameObject.SetActive(true);

            UpdateSensor();

            Utilities.ObjectDragController.OnDragging += UpdateSensor;
        });

        // Reads both sensor values from GetSensorReadings, using Item1 as field intensity in N/C
        // and Item2 as potential in V, and writes them with two decimals to text fields 0 and 1.
        // The text fields are fetched anew on every call.
        void UpdateSensor()
        {

            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(2);

            UITMPTextGUIs eFI = textFields[0];
            UITMPTextGUIs eP = textFields[1];

            eFI.SetTexts(string.Format(" Electric Field Intensity{0:F2} N/C", sec6ElectricDipoleController.GetSensorReadings().Item1));

            eP.SetTexts(string.Format(" Electric Potential {0:F2} V", sec6ElectricDipoleController.GetSensorReadings().Item2));

        }


    }

    /// <summary>
    /// Uses Capacitance Equations
    /// </summary>
    private void ConfigSection8()
    {
        // Seven sub-buttons are used. Buttons 0 to 2 show definitions only; 3 opens the
        // parallel-plate capacitor, 4 the series chain, 5 the parallel group and 6 the
        // series-parallel combination, on panels 0 to 3.
        sec7ConductorCapacitanceController = contentSections[currentSectionIndex].GetComponent<Sec7ConductorCapacitanceController>();

        // Shared by the parallel-plate closures: ApplyCapacitance writes both, the switch handler
        // passes both to Charge, and the discharge handler passes timeConstant to Discharge.
        // Because they belong to this ConfigSection8 call, they persist across presses of
        // sub-button 3.
        float timeConstant = 0, energy = 0;

        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.definition);
        });


        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defCapacitor);

        });

        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defCapacitance);
        });

        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defParallelPlateCapacitor);
            subPanels[0].gameObject.SetActive(true);

            #region Section Parallel Plate Capacitor
            void CPPSection()
            {

                List<UIButtons> buttons = GetCurrentSectionUIButtons(2);
                List<UISliders> sliders = GetCurrentSectionSliders(4);

                List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(4);

                UIButtons switchButton = buttons[0];
                UIButtons dischargeButton = buttons[1];

                // Sliders are taken by position as plate distance in mm, plate area in m², voltage
                // and resistance. The VVal, DVal, AVal and RVal locals mirror them for
                // ApplyCapacitance.
                UISliders distanceSlider = sliders[0];
                UISliders areaSlider = sliders[1];
                UISliders voltageSlider = sliders[2];
                UISliders resistanceSlider = sliders[3];

                float VVal, DVal, AVal, RVal;


                distanceSlider.SetSliderMinMaxValueNumType(0.5f, 1f);
                distanceSlider.SetSliderTexts("cv‡Zi `~iZ¡", "(mm)");

                areaSlider.SetSliderMinMaxValueNumType(1, 5f);
                areaSlider.SetSliderTexts("cv‡Zi †ÿÎ ", "(m²)");

                voltageSlider.SetSliderMinMaxValueNumType(0.1f, 5f);
                voltageSlider.SetSliderTexts("†fv‡ëR", "(V)");

                resistanceSlider.SetSliderMinMaxValueNumType(1, 10f);
                resistanceSlider.SetSliderTexts("†iva", "(Ω)");

                switchButton.SetButtonText("Swtich On");
                dischargeButton.SetButtonText("Discharge");

                // Discharge starts disabled. It is enabled, with a fresh listener, only after the
                // switch turns off.
                dischargeButton.GetButton().interactable = false;

                // The four values are read once, so ApplyCapacitance can run at setup before any
                // slider moves.
                VVal = GetSliderValue(sliders[2]);
                DVal = GetSliderValue(sliders[0]);
                AVal = GetSliderValue(sliders[1]);
                RVal = GetSliderValue(sliders[3]);

                distanceSlider.GetSlider().onValueChanged.AddListener((float f) =>
                {
                    sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetPlateDistance(GetSliderValue(distanceSlider));

                    // The assignment inside the argument list updates the captured DVal and passes
                    // the new value in one step. The other three listeners do the same for their
                    // own variable.
                    ApplyCapacitance(VVal, DVal = GetSliderValue(distanceSlider), AVal, RVal);

                    // The label shows one decimal; for example, 0.72 mm appears as (0.7mm).
                    distanceSlider.SetSliderTexts("cv‡Zi `~iZ¡", string.Format("({0:0.0}mm)", DVal));

                });

                areaSlider.GetSlider().onValueChanged.AddListener((float f) =>
                {
                    sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetSurfaceScale(GetSliderValue(areaSlider));

                    ApplyCapacitance(VVal, DVal, AVal = GetSliderValue(areaSlider), RVal);

                    areaSlider.SetSliderTexts("cv‡Zi †ÿÎ", string.Format("({0:0.0}m²)", AVal));

                });


                voltageSlider.GetSlider().onValueChanged.AddListener((float f) =>
                {
                    // The voltage and resistance listeners leave their slider labels unchanged,
                    // unlike the distance and area listeners.
                    sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetVoltage(GetSliderValue(voltageSlider));

                    ApplyCapacitance(VVal = GetSliderValue(voltageSlider), DVal, AVal, RVal);

                });


                resistanceSlider.GetSlider().onValueChanged.AddListener((float f) =>
                {
                    sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetResistor(GetSliderValue(resistanceSlider));

                    ApplyCapacitance(VVal, DVal, AVal, RVal = GetSliderValue(resistanceSlider));

                });

                textFields[0].SetTexts("C = EA/d");
                // Running once at setup fills the result texts and gives energy and timeConstant
                // computed values before the switch can be pressed.
                ApplyCapacitance(VVal, DVal, AVal, RVal);

                switchButton.GetButton().onClick.AddListener(() =>
                {
                    // SetSwitchOnOff toggles the circuit, and a true result is handled as switched
                    // on. Charging then starts with the current energy and time constant, and
                    // Discharge is disabled.
                    if (sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetSwitchOnOff())
                    {
                        sec7ConductorCapacitanceController.ParallelPlateCapacitorController.Charge(energy, timeConstant);

                        dischargeButton.GetButton().interactable = false;
                        switchButton.SetButtonText("Swtich Off");
                    }
                    else
                    {
                        switchButton.SetButtonText("Swtich On");

                        dischargeButton.GetButton().interactable = true;

                        // The discharge handler is registered each time the switch is turned off, in
                        // place of the one registered before.
                        dischargeButton.GetButton().onClick.RemoveAllListeners();
                        dischargeButton.GetButton().onClick.AddListener(() =>
                        {
                            sec7ConductorCapacitanceController.ParallelPlateCapacitorController.Discharge(timeConstant);
                        });
                    }

                });

                // Computes C = ε0·A/d with ε0 = 8.854e-12 and d converted from mm to m. Example: A
                // = 1 m² and d = 1 mm give 8.854e-12 / 1e-3 = 8.854e-9 F, shown as 8.85 nF. With V
                // = 5 the energy is about 8.854 × 25 / 2 ≈ 110.7, shown in nJ because C is in nF.
                void ApplyCapacitance(float vval, float dval, float aval, float rval)
                {
                    float epsilon = 8.854f * Mathf.Pow(10, -12);
                    float d = dval * Mathf.Pow(10, -3);
                    float capacitance = epsilon * (aval) / (d);
                    float capacitanceInNF = capacitance * 1e9f;

                    textFields[0].SetTexts("C = EA/d");
                    textFields[1].SetTexts(string.Format("C = {0:F2} nF", capacitanceInNF));
                    // energy is assigned inside the format call, so the displayed value and the
                    // value later passed to Charge are the same number.
                    textFields[2].SetTexts(string.Format("Energy Stored,\nE = 1/2 CV² = {0:F2} nJ", energy = ((capacitanceInNF * vval * vval) / 2)));
                    // The time constant RC is in seconds, because capacitance here is in farads
                    // rather than nF. Example: 1 Ω × 1.77e-8 F = 1.77e-8 s.
                    // timeConstant is captured by the switch and discharge handlers. It and energy are
                    // worked out once at setup too, so they never keep their starting value of 0.
                    timeConstant = rval * capacitance;

                }
            }

            CPPSection();
            #endregion
        });
        subButtons[4].onClick.AddListener(() =>
        {

            SetPanelsOff();
            subPanels[1].gameObject.SetActive(true);

            SetDefinition(sec7ConductorCapacitanceController.defSeriesCapacitor);

            #region Section Series Capacitor
            void SCSection()
            {

                // Runs on every press of sub-button 4. It relabels the pooled input field and the
                // two buttons, then wires add and remove to the series controller.
                List<UIButtons> buttons = GetCurrentSectionUIButtons(2);
                List<UISliders> sliders = GetCurrentSectionSliders(0);

                List<UIInputFields> inputFields = GetCurrentSectionUIInputFields(1);

                List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(4);

                UIButtons addButton = buttons[0];
                UIButtons removeButton = buttons[1];

                UIInputFields addFarad = inputFields[0];

                UITMPTextGUIs formula = textFields[0];
                UITMPTextGUIs calculations = textFields[1];
                UITMPTextGUIs currentEquivalent = textFields[2];

                // Holds the controller's capacitor count, refreshed by each add or remove;
                // ApplyCapacitors treats zero as nothing connected. It starts at 0 on each press
                // of sub-button 4, even if capacitorValues still holds values from before.
                float numberOfCapacitors = 0;


                addFarad.SetTitle("Add Farad");
                addButton.SetButtonText("Add");
                removeButton.SetButtonText("Remove");

                addButton.GetButton().onClick.AddListener(() =>
                {
                    string farad = addFarad.GetInputField().text;
                    // An empty input counts as 0. Text that is not a number adds no capacitor, so
                    // it is read before the controller adds one. The number is parsed with the
                    // current culture's decimal separator.
                    if (!decimal.TryParse(string.IsNullOrEmpty(farad) ? "0" : farad, out decimal faradValue)) return;
                    numberOfCapacitors = sec7ConductorCapacitanceController.SeriesCapacitorConnectionController.AddDiscardCapacitors(1);
                    // The series section keeps its values in capacitorValues and the parallel
                    // section in parallelCapacitorValues, each in step with its own controller.
                    capacitorValues.Add(faradValue);

                    // Example: the list held 3 values and the controller now reports 3, meaning it
                    // added none. After the append the list has 4, so the new value is dropped and
                    // the display keeps its last state.
                    if (capacitorValues.Count != numberOfCapacitors)
                    {
                        capacitorValues.RemoveAt(capacitorValues.Count - 1);
                    }
                    else
                    {
                        ApplyCapacitors(capacitorValues.ToArray());
                    }
                });


                removeButton.GetButton().onClick.AddListener(() =>
                {
                    // The controller count is decremented before the list, so ApplyCapacitors sees
                    // the new count. Removal from an empty list is skipped, and the display then
                    // reports that no capacitors are connected.
                    numberOfCapacitors = sec7ConductorCapacitanceController.SeriesCapacitorConnectionController.AddDiscardCapacitors(-1);
                    if (capacitorValues.Count > 0)
                    {
                        capacitorValues.RemoveAt(capacitorValues.Count - 1);
                    }
                    ApplyCapacitors(capacitorValues.ToArray());
                });


                // Updates the formula and equivalent capacitance (Ceq) display
                void ApplyCapacitors(decimal[] values)
                {
                    // Case: No capacitors connected
                    if (numberOfCapacitors == 0 || values.Length == 0)
                    {
                        formula.SetTexts("No capacitors connected.");
                        calculations.SetTexts("");
                        return;
                    }

                    // Formula parts
                    string formulaText = "1/C = ";
                    string calcText = "1/C = ";
                    // Accumulates the sum of 1/Ci in decimal. Zero values are shown as 1/0 but
                    // left out of the sum. Example: 2 and 3 give 1/2 + 1/3 = 0.8333…, so Ceq =
                    // 1.2000; all-zero inputs give a sum of 0 and a Ceq of 0.
                    decimal sum = 0;

                    for (int i = 0; i < values.Length; i++)
                    {
                        // Add plus sign if not the first term
                        if (i > 0)
                        {
                            formulaText += " + ";
                            calcText += " + ";
                        }

                        // Add static formula part
                        formulaText += $"1/C{i + 1}";

                        // Add actual numeric value
                        decimal current = values[i];
                        calcText += current > 0 ? $"1/{current}" : "1/0";

                        // Compute sum for Ceq (1/C = ...)
                        if (current != 0)
                            sum += 1m / current;
                    }

                    // Display the static formula
                    formula.SetTexts(formulaText);

                    // Calculate final Ceq
                    decimal ceq = (sum > 0) ? 1m / sum : 0;

                    // Display numeric results
                    calculations.SetTexts($"\n\n{calcText}\n\nCeq = {ceq:F4} uF");
                }

            }

            SCSection();

            #endregion
        });
        subButtons[5].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defParallelCombination);
            subPanels[2].gameObject.SetActive(true);

            #region Parallel Combination Section
            void PCSection()
            {

                List<UIButtons> buttons = GetCurrentSectionUIButtons(2);
                List<UISliders> sliders = GetCurrentSectionSliders(0);

                List<UIInputFields> inputFields = GetCurrentSectionUIInputFields(1);

                List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(4);

                UIButtons addButton = buttons[0];
                UIButtons removeButton = buttons[1];

                UIInputFields addFarad = inputFields[0];

                UITMPTextGUIs formula = textFields[0];
                UITMPTextGUIs calculations = textFields[1];
                UITMPTextGUIs currentEquivalent = textFields[2];

                float numberOfCapacitors = 0;
                // This is the parallelCapacitorValues field itself, not a copy. Inside this
                // function it hides the capacitorValues field name, so every list call here
                // changes the parallel list only.
                List<decimal> capacitorValues = parallelCapacitorValues;


                addFarad.SetTitle("Add Farad");
                addButton.SetButtonText("Add");
                removeButton.SetButtonText("Remove");

                addButton.GetButton().onClick.AddListener(() =>
                {
                    string farad = addFarad.GetInputField().text;
                    if (!decimal.TryParse(string.IsNullOrEmpty(farad) ? "0" : farad, out decimal faradValue)) return;
                    numberOfCapacitors = sec7ConductorCapacitanceController.ParallelCapacitorConnectionController.AddDiscardCapacitors(1);
                    capacitorValues.Add(faradValue);

                    if (capacitorValues.Count != numberOfCapacitors)
                    {
                        capacitorValues.RemoveAt(capacitorValues.Count - 1);
                    }
                    else
                    {
                        ApplyCapacitors(capacitorValues.ToArray());
                    }
                });


                removeButton.GetButton().onClick.AddListener(() =>
                {
                    numberOfCapacitors = sec7ConductorCapacitanceController.ParallelCapacitorConnectionController.AddDiscardCapacitors(-1);
                    if (capacitorValues.Count > 0)
                    {
                        capacitorValues.RemoveAt(capacitorValues.Count - 1);
                    }
                    ApplyCapacitors(capacitorValues.ToArray());
                });


                void ApplyCapacitors(decimal[] values)
                {
                    if (numberOfCapacitors == 0 || values.Length == 0)
                    {
                        formula.SetTexts("No capacitors connected.");
                        calculations.SetTexts("");
                        return;
                    }

                    // Parallel capacitance is the plain sum. Example: 2 and 3 give the formula C =
                    // C1 + C2, shown as C = 2 + 3 with Ceq = 5.0000. Values not above zero are
                    // displayed as 0.
                    string formulaText = "C = ";
                    string calcText = "C = ";
                    decimal sum = 0m;

                    for (int i = 0; i < values.Length; i++)
                    {
                        if (i > 0)
                        {
                            formulaText += " + ";
                            calcText += " + ";
                        }

                        formulaText += $"C{i + 1}";

                        decimal current = values[i];
                        calcText += current > 0 ? $"{current}" : "0";

                        if (current != 0) sum += current; // parallel => sum values
                    }

                    formula.SetTexts(formulaText);
                    // A total of zero or below is displayed as 0.
                    decimal ceq = (sum > 0) ? sum : 0;
                    calculations.SetTexts($"\n\n{calcText}\n\nCeq = {ceq:F4} uF");
                }
            }

            PCSection();

            #endregion

        });
        subButtons[6].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defEquivalantCapacitance);
            subPanels[3].gameObject.SetActive(true);
            #region Series-Parallel Combination Section
            void SPCSection()
            {

                // Four pooled buttons are used by position: add series, add parallel, remove
                // series and remove parallel. All four talk to one controller, and its bool
                // argument picks the series chain (true) or the parallel group (false).
                List<UIButtons> buttons = GetCurrentSectionUIButtons(4);
                List<UISliders> sliders = GetCurrentSectionSliders(0);

                List<UIInputFields> inputFields = GetCurrentSectionUIInputFields(1);

                List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(4);

                UIButtons addSButton = buttons[0];
                UIButtons addPButton = buttons[1];
                UIButtons removeSButton = buttons[2];
                UIButtons removePButton = buttons[3];

                UIInputFields addFarad = inputFields[0];

                UITMPTextGUIs formula = textFields[0];
                UITMPTextGUIs calculations = textFields[1];
                UITMPTextGUIs currentEquivalent = textFields[2];

                addFarad.SetTitle("Add Farad (uF)");
                addSButton.SetButtonText("Add Series");
                addPButton.SetButtonText("Add Parallel");
                removeSButton.SetButtonText("Remove Series");
                removePButton.SetButtonText("Remove Parallel");

                // Holds the counts returned by the controller for each group. Each count is
                // compared with its list's length to decide whether a typed value is kept.
                float numberOfCapacitorsSeries = 0;
                float numberOfCapacitorsParallel = 0;
                // Holds the last total computed by ApplyCapacitors, and is reset to 0 when both
                // lists are empty.
                decimal currentEquivalent_ = 0m;

                // The lists are fields, so a reopened panel still holds the capacitors its
                // controller draws.
                List<decimal> seriesCaps = combinationSeriesCapacitorValues;
                List<decimal> parallelCaps = combinationParallelCapacitorValues;

                // -----------------------------
                // Add / Remove Series Capacitors
                // -----------------------------
                addSButton.GetButton().onClick.AddListener(() =>
                {
                    string farad = addFarad.GetInputField().text;
                    if (!decimal.TryParse(string.IsNullOrEmpty(farad) ? "0" : farad, out decimal faradValue)) return;
                    numberOfCapacitorsSeries =
                        sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(1, true);

                    // As in the series and parallel sections, a value is kept only if the
                    // controller's count matches the list length after the append.
                    seriesCaps.Add(faradValue);
                    if (seriesCaps.Count != numberOfCapacitorsSeries)
                    {
                        seriesCaps.RemoveAt(seriesCaps.Count - 1);
                        return;
                    }
                    ApplyCapacitors();
                });

                removeSButton.GetButton().onClick.AddListener(() =>
                {
                    numberOfCapacitorsSeries =
                        sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(-1, true);

                    if (seriesCaps.Count > 0)
                        seriesCaps.RemoveAt(seriesCaps.Count - 1);

                    ApplyCapacitors();
                });

                // -----------------------------
                // Add / Remove Parallel Capacitors
                // -----------------------------
                addPButton.GetButton().onClick.AddListener(() =>
                {
                    string farad = addFarad.GetInputField().text;
                    if (!decimal.TryParse(string.IsNullOrEmpty(farad) ? "0" : farad, out decimal faradValue)) return;
                    numberOfCapacitorsParallel =
                        sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(1, false);

                    parallelCaps.Add(faradValue);
                    if (parallelCaps.Count != numberOfCapacitorsParallel)
                    {
                        parallelCaps.RemoveAt(parallelCaps.Count - 1);
                        return;
                    }
                    ApplyCapacitors();
                });

                removePButton.GetButton().onClick.AddListener(() =>
                {
                    numberOfCapacitorsParallel =
                        sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(-1, false);

                    if (parallelCaps.Count > 0)
                        parallelCaps.RemoveAt(parallelCaps.Count - 1);

                    ApplyCapacitors();
                });

                // -----------------------------
                // Apply Series-Parallel Combination
                // -----------------------------
                void ApplyCapacitors()
                {
                    // With both lists empty the texts are cleared. The remove handlers reach this
                    // case after the last capacitor is taken away.
                    if (seriesCaps.Count == 0 && parallelCaps.Count == 0)
                    {
                        formula.SetTexts("No capacitors connected.");
                        calculations.SetTexts("");
                        currentEquivalent_ = 0;
                        return;
                    }

                    string formulaText = "Equivalent Capacitance:\n";
                    string calcText = "";
                    decimal totalParallel = 0m;

                    // Parallel portion (adds up directly)
                    if (parallelCaps.Count > 0)
                    {
                        // The parallel group collapses into one total first. calcText lists only
                        // the parallel terms and their sum.
                        formulaText += "Parallel: C = ";
                        for (int i = 0; i < parallelCaps.Count; i++)
                        {
                            if (i > 0) formulaText += " + ";
                            formulaText += $"C{i + 1}";
                            calcText += $"{parallelCaps[i]}";
                            if (i < parallelCaps.Count - 1) calcText += " + ";
                            totalParallel += parallelCaps[i];
                        }
                        formulaText += $"\nCeq_parallel = {totalParallel:F4} µF\n\n";
                        calcText += $" = {totalParallel:F4} µF\n\n";
                    }

                    // Series portion (reciprocal sum)
                    List<decimal> seriesCombined = new List<decimal>(seriesCaps);
                    // The parallel total joins the series chain as one more term. Example:
                    // parallel 2 and 3 give 5; with series 10 the chain is 10 and 5, so 1/C = 0.1
                    // + 0.2 = 0.3 and Ceq = 3.3333 µF. With no series values the chain is just 5,
                    // and Ceq = 5.
                    if (totalParallel > 0) seriesCombined.Add(totalParallel);

                    decimal reciprocalSum = 0;
                    if (seriesCombined.Count > 0)
                    {
                        formulaText += "Series: 1/C = ";
                        // Term numbering restarts at C1 here. When a parallel group exists, its
                        // total is the last term.
                        for (int i = 0; i < seriesCombined.Count; i++)
                        {
                            if (i > 0) formulaText += " + ";
                            formulaText += $"1/C{i + 1}";
                            // Series terms at or below zero add nothing to the reciprocal sum.
                            reciprocalSum += seriesCombined[i] > 0 ? (1m / seriesCombined[i]) : 0;
                        }
                    }

                    // When the reciprocal sum is 0, as with only zero-valued capacitors, Ceq falls
                    // back to totalParallel.
                    decimal ceq = reciprocalSum > 0 ? (1m / reciprocalSum) : totalParallel;

                    formulaText += $"\nCeq_total = 1 / ({reciprocalSum:F6}) = {ceq:F4} µF";
                    calculations.SetTexts(calcText + $"\nFinal Ceq = {ceq:F4} µF");

                    currentEquivalent_ = ceq;

                    formula.SetTexts(formulaText);
                    Debug.Log($"Updated Ceq = {ceq} µF (Series: {seriesCaps.Count}, Parallel: {parallelCaps.Count})");
                }

            }

            SPCSection();

            #endregion


        });
    }


    /// <summary>
    /// Uses Dielectric 
    /// </summary>
    private void ConfigSection9()
    {
        // Sub-button 0 shows the conductor and insulator panel with the perspective camera.
        // Sub-button 1 shows the dielectric panel with the camera set back.
        sec12InsulatorandDielectricController = contentSections[currentSectionIndex].GetComponent<Sec12ConductorInsulatorandDielectricController>();

        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetCameraPerspective(true);
            SetPanelsOff();
            SetDefinition(sec12InsulatorandDielectricController.conductorNInsulatorDefinition);
            subPanels[0].SetActive(true);

            // One pooled button is used, and it is relabelled (-) Charged on every press of
            // sub-button 0. Each click then sets its label from the controller's
            // IsPositivelyCharged result, read when the click is handled.
            List<UIButtons> buttons = GetCurrentSectionUIButtons(1);
            UIButtons posNegButton = buttons[0];

            posNegButton.SetButtonText("(-) Charged");

            posNegButton.GetButton().onClick.AddListener(() =>
            {
                if(sec12InsulatorandDielectricController.ConductorInsulatorController.IsPositivelyCharged())
                {
                    posNegButton.SetButtonText("(+) Charged");
                }
                else
                {
                    posNegButton.SetButtonText("(-) Charged");
                }
            });
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetCameraPerspective(false);

            SetPanelsOff();
            SetDefinition(sec12InsulatorandDielectricController.dielctricDefinition);
            subPanels[1].SetActive(true);

            // Uses the same on/off and discharge pattern as the parallel-plate capacitor, but no
            // Charge call is made on switch-on, and Discharge takes no argument.
            List<UIButtons> buttons = GetCurrentSectionUIButtons(2);
            UIButtons switchButton = buttons[0];
            UIButtons dischargeButton = buttons[1];

            switchButton.SetButtonText("Swtich On");
            dischargeButton.SetButtonText("Discharge");
            dischargeButton.GetButton().interactable = false;

            switchButton.GetButton().onClick.AddListener(() =>
            {
                if (sec12InsulatorandDielectricController.DielectricController.SetSwitchOnOff())
                {
                    dischargeButton.GetButton().interactable = false;
                    switchButton.SetButtonText("Swtich Off");
                }
                else
                {
                    switchButton.SetButtonText("Swtich On");
                    dischargeButton.GetButton().interactable = true;

                    dischargeButton.GetButton().onClick.RemoveAllListeners();
                    dischargeButton.GetButton().onClick.AddListener(() =>
                    {
                        sec12InsulatorandDielectricController.DielectricController.Discharge();
                    });

                }
            });
        });
    }


    /// <summary>
    /// Uses Electric Flux
    /// </summary>
    private void ConfigSection10()
    {

        // Sub-buttons 1 to 3 turn the surface to orientations 1 to 3 and show a matching sentence.
        // Sub-button 4 selects orientation 4 and opens the adjustable E, A and angle sliders.
        sec14ElectricFluxController = contentSections[currentSectionIndex].GetComponent<Sec14ElectricFluxController>();

        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec14ElectricFluxController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            sec14ElectricFluxController.SetSurfaceRotation(1);
            ApplyDirections(1);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            sec14ElectricFluxController.SetSurfaceRotation(2);
            ApplyDirections(2);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            sec14ElectricFluxController.SetSurfaceRotation(3);
            ApplyDirections(3);
        });
        subButtons[4].onClick.AddListener(() =>
        {
            SetPanelsOff();
            sec14ElectricFluxController.SetSurfaceRotation(4);
            ApplyFlux();
        });

        #region Function

        // Takes a direction number from 1 to 3 and writes the matching flux sentence to the first
        // pooled text field. Any other number leaves the text as it was.
        void ApplyDirections(int directionButtonID)
        {

            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(1);

            UITMPTextGUIs condition = textFields[0];

            switch (directionButtonID)
            {
                case 1:
                    condition.SetTexts("the electric flux is at its maximum value.");
                    break;
                case 2:
                    condition.SetTexts("the electric flux is changable");
                    break;
                case 3:
                    condition.SetTexts("the electric flux is zero");
                    break;
                default:

                    return;
            }

        }

        void ApplyFlux()
        {
            // Runs on each press of sub-button 4. It takes three sliders by position as area,
            // field strength and angle, with bounds of 0 to 10, 0 to 5 and 0 to 180 degrees.
            List<UISliders> sliders = GetCurrentSectionSliders(3);
            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(3);

            sliders[0].SetSliderMinMaxValueNumType(0, 10);
            sliders[0].SetSliderTexts("†ÿÎ", "A(m²)");
            sliders[1].SetSliderMinMaxValueNumType(0, 5);
            sliders[1].SetSliderTexts("ˆe`y¨wZK †ÿÎ ", "E(V/m)");
            sliders[2].SetSliderMinMaxValueNumType(0, 180, true);
            sliders[2].SetSliderTexts("†KvY", " θ°");

            UISliders aSlider = sliders[0];
            UISliders eSlider = sliders[1];
            UISliders angleSlider = sliders[2];

            UITMPTextGUIs formula = textFields[0];
            UITMPTextGUIs calculation = textFields[1];
            UITMPTextGUIs flux = textFields[2];


            // Captured by the three listeners, so each recomputation uses the latest value of all
            // three sliders. They start from the slider positions read just below.
            float EVal = 0, AVal = 0, angleVal = 0;

            AVal = GetSliderValue(sliders[0]);
            EVal = GetSliderValue(sliders[1]);
            angleVal = GetSliderValue(sliders[2]);

            aSlider.GetSlider().onValueChanged.AddListener((float f) =>
            {
                sec14ElectricFluxController.SetSurfaceScale(GetSliderValue(aSlider));

                AVal = GetSliderValue(aSlider);
                ApplyFormulaStrings(EVal,AVal ,angleVal);
            });

            eSlider.GetSlider().onValueChanged.AddListener((float f) =>
            {
                sec14ElectricFluxController.SetElectricField(GetSliderValue(eSlider));

                EVal = GetSliderValue(eSlider);

                ApplyFormulaStrings(EVal, AVal, angleVal);
            });

            angleSlider.GetSlider().onValueChanged.AddListener((float f) =>
            {

                sec14ElectricFluxController.SetSurfaceAngle(GetSliderValue(angleSlider));

                angleVal = GetSliderValue(angleSlider);

                ApplyFormulaStrings(EVal, AVal, angleVal);
            });

            // Computes Φ = E·A·cosθ with θ converted from degrees. Example: E = 2, A = 5 and θ =
            // 60 give cos 0.5, shown as = 2.0 x 5.0 x cos 60 and = 5.0 Vm. An angle of 180 gives a
            // negative flux.
            void ApplyFormulaStrings(float eval, float aval, float angleval)
            {
                float cos = Mathf.Cos(angleval * Mathf.Deg2Rad);
                Debug.Log(cos);

                calculation.SetTexts(string.Format("  = {0:0.0} x {1:0.0} x cos {2}", eval, aval, angleval));

                flux.SetTexts(string.Format("  = {0:0.0} Vm", eval * aval * cos));
            }

            // Only the formula text is set at setup. The calculation and flux lines appear after
            // the first slider change.
            formula.SetTexts("Φ = EAcosθ");

        }

        #endregion
    }


    /// <summary>
    /// Uses Gauss Law
    /// </summary>
    private void ConfigSection11()
    {

        // Sub-button 0 opens panel 0 with the sphere or cube flux demo. Sub-button 1 opens panel 1
        // with the scenario calculator, starting on definition gaussLawUsage[0].
        sec15GaussLawController = contentSections[currentSectionIndex].GetComponent<Sec15GaussLawController>();

        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].gameObject.SetActive(true);
            SetDefinition(sec15GaussLawController.definition);
            GaussLaw();
        });
        subButtons[1].onClick.AddListener(() =>
        {

            SetPanelsOff();
            subPanels[1].gameObject.SetActive(true);
            SetDefinition(sec15GaussLawController.gaussLawUsage[0]);
            GaussLawScenerio();
        });


        void GaussLaw()
        {
            // Two buttons, two text fields and one slider are taken by position: the sphere and
            // cube buttons, the charge and answer texts, and the charge slider.
            List<UIButtons> buttons = GetCurrentSectionUIButtons(2);

            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(2);

            List<UISliders> sliders = GetCurrentSectionSliders(1);


            UIButtons sphereButton = buttons[0];
            UIButtons boxButton = buttons[1];

            UITMPTextGUIs chargeText = textFields[0];
            UITMPTextGUIs answerText = textFields[1];


            UISliders chargeSlider = sliders[0];


            chargeSlider.SetSliderTexts("PvR© ", string.Format("(c) {0:0.0}", GetSliderValue(chargeSlider)));

           

            chargeText.SetTexts("Φ = EAcosθ");

 

            sphereButton.SetButtonText("Sphere");
            boxButton.SetButtonText("Cube");

            sphereButton.GetButton().onClick.AddListener(() =>
            {

                sec15GaussLawController.sphereGauss.gameObject.SetActive(true);
                sec15GaussLawController.cubeGauss.gameObject.SetActive(false);

                // Unsubscribing the last handler, of this setup or an earlier one, before
                // subscribing keeps exactly one OnDragging subscription, however often the Sphere
                // or Cube button is pressed.
                Utilities.ObjectDragController.OnDragging -= updateFlux;
                updateFlux = UpdateFlux;
                Utilities.ObjectDragController.OnDragging += updateFlux;

            });
            boxButton.GetButton().onClick.AddListener(() =>
            {
                sec15GaussLawController.sphereGauss.gameObject.SetActive(false);
                sec15GaussLawController.cubeGauss.gameObject.SetActive(true);

                Utilities.ObjectDragController.OnDragging -= updateFlux;
                updateFlux = UpdateFlux;
                Utilities.ObjectDragController.OnDragging += updateFlux;
            });


            chargeSlider.GetSlider().onValueChanged.AddListener((float t) =>
            {

                // InverseLerp clamps the slider value to 0–1, and Lerp maps it onto −10 to 10.
                // Example: 0.25 gives −5.0 C, and 0.5 gives 0.
                float Value = Mathf.Lerp(-10, 10, Mathf.InverseLerp(0f, 1f, GetSliderValue(chargeSlider)));
                chargeSlider.SetSliderTexts("PvR", string.Format("(C) {0:0.0}", Value));

                // The charge goes to whichever surface the controller reports as active. Anything
                // other than the sphere's transform is treated as the cube.
                if (sec15GaussLawController.ActiveGaussSurfae == sec15GaussLawController.sphereGauss.transform)
                {
                    sec15GaussLawController.sphereGauss.UpdateCharegeValue(Value);
                }
                else
                {
                    sec15GaussLawController.cubeGauss.UpdateCharegeValue(Value);
                }


                // The flux text is refreshed straight after the charge update. It is also
                // refreshed on each drag once the Sphere or Cube button has subscribed UpdateFlux.
                UpdateFlux();
            });

            // Reads the controller's flux and prints it in exponential format with three decimals;
            // for example, 1234.5 becomes 1.235e+003 N·m²/C.
            void UpdateFlux()
            {

                float fluxValue = sec15GaussLawController.GetfluxValue;

                answerText.SetTexts(string.Format("Φ = {0:e3} N·m²/C", fluxValue));


            }


        }

        void GaussLawScenerio()
        {
            // Runs on each press of sub-button 1. It takes three sliders by position as charge,
            // radius and density, plus one dropdown and three text fields.
            List<UISliders> sliders = GetCurrentSectionSliders(3);
            List<UIDropdowns> dropdowns = GetCurrentSectionUIDropdowns(1);
            List<UITMPTextGUIs> textFields = GetCurrentSectionInfoTextFields(3);

            UISliders chargeSlider = sliders[0];
            UISliders radiusSlider = sliders[1];
            UISliders densitySlider = sliders[2];

           

            UIDropdowns useScenario = dropdowns[0];

            UITMPTextGUIs formula = textFields[0];
            UITMPTextGUIs electricIntensity = textFields[1];
            UITMPTextGUIs electricFlux = textFields[2];


            chargeSlider.SetSliderTexts("PvR", string.Format("(C) {0:0.0}", GetSliderValue(chargeSlider)));
            radiusSlider.SetSliderTexts("`~iZ¡", string.Format("(m) {0:0.0}", GetSliderValue(radiusSlider)));
            densitySlider.SetSliderTexts("NbZ¡", string.Format("(C/m²) {0:0.0}", GetSliderValue(densitySlider)));

            formula.SetTexts("E = Q / 4πεr²");


            chargeSlider.GetSlider().onValueChanged.AddListener((float t) =>
            {

                // Each slider is mapped from 0–1 onto its own range before the value reaches the
                // simulator: charge −50 to 50, radius 0.5 to 12 and density 0.1 to 10. Example:
                // 0.5 gives charge 0, radius 6.25 and density 5.05.
                float Value = Mathf.Lerp(-50, 50, Mathf.InverseLerp(0f, 1f, GetSliderValue(chargeSlider)));
                sec15GaussLawController.GaussSimulator.SetCharge(Value);
                chargeSlider.SetSliderTexts("PvR", string.Format("(C) {0:0.0}", Value));

                // Each change pushes the value to GaussSimulator first, so UpdateIntensityAndFlux
                // reads results that include it.
                UpdateIntensityAndFlux();
            });

            radiusSlider.GetSlider().onValueChanged.AddListener((float t) =>
            {

                float Value = Mathf.Lerp(0.5f, 12, Mathf.InverseLerp(0f, 1f, GetSliderValue(radiusSlider)));
                sec15GaussLawController.GaussSimulator.SetRadius(Value);
                radiusSlider.SetSliderTexts("`~iZ¡", string.Format("(m) {0:0.0}", Value));

                UpdateIntensityAndFlux();
            });

            densitySlider.GetSlider().onValueChanged.AddListener((float t) =>
            {

                float Value = Mathf.Lerp(0.1f, 10, Mathf.InverseLerp(0f, 1f, GetSliderValue(densitySlider)));
                sec15GaussLawController.GaussSimulator.SetDensity(Value);
                densitySlider.SetSliderTexts("NbZ¡", string.Format("(C/m²) {0:0.0}", Value));

                UpdateIntensityAndFlux();
            });


            // Reads intensity (Item1) and flux (Item2) from the simulator and shows both through
            // FormatScientific.
            void UpdateIntensityAndFlux() 
            {
                float efvalue = sec15GaussLawController.GaussSimulator.GetIntensityAndFlux().Item1;
                float fluxValue = sec15GaussLawController.GaussSimulator.GetIntensityAndFlux().Item2;

                electricIntensity.SetTexts("Intensity > E = " + FormatScientific(efvalue) + " N/C");
                electricFlux.SetTexts("Flux > E = " + FormatScientific(fluxValue) + " N·m²/C");

            }


            // Dropdown options are rebuilt from the Scenario enum names, which Enum.GetNames lists
            // in value order. Option index i is passed straight to SetCurrentScenario and used for
            // gaussLawUsage[i] and the formula switch, so all three must follow the same order.
            List<string> scenarioTypes = new List<string>(Enum.GetNames(typeof(GaussSimulator.Scenario)));

            useScenario.GetTMP_Dropdown().ClearOptions();
            useScenario.GetTMP_Dropdown().AddOptions(scenarioTypes);


            // The handler's int argument is ignored, and the dropdown's value property is read
            // instead; both hold the selected index.
            useScenario.GetTMP_Dropdown().onValueChanged.AddListener((int t) =>
            {
                int currentValue = useScenario.GetTMP_Dropdown().value;

                sec15GaussLawController.GaussSimulator.SetCurrentScenario(currentValue);
                SetDefinition(sec15GaussLawController.gaussLawUsage[currentValue]);

                // Indices 0 to 5 each set a formula. Any other index leaves the previous formula
                // text.
                switch (useScenario.GetTMP_Dropdown().value)
                {
                    case 0:
                        {
                            formula.SetTexts("E = λ/(2πεr)");
                            break;
                        }

                    case 1:
                        {
                            formula.SetTexts("E = q/(4πεr²)");
                            break;
                        }
                    case 2:
                        {
                            formula.SetTexts("E = 0");
                            break;
                        }

                    case 3:
                        {
                            formula.SetTexts("E = qr/(4πεR³)");
                            break;
                        }
                    case 4:
                        {
                            formula.SetTexts("E = σ/(2ε)");
                            break;
                        }

                    case 5:
                        {
                            formula.SetTexts("E = σ/ε");
                            break;
                        }

                }

            });


        }
    }


    private void SetPanelsOff()
    {
        // Hides every sub-panel, skipping entries that are null or destroyed, since Unity's ==
        // null is true for destroyed objects. It then resets the right-hand info area and hides
        // the interaction controller when one is present. Sub-button handlers call this first, so
        // only their own panel remains shown.
        foreach (GameObject g in subPanels)
        {
            if (g == null) continue;
            g.gameObject.SetActive(false);
        }

        ResetUiInfoSectionRight();

        if (uIInteractionController == null) return;
        uIInteractionController.gameObject.SetActive(false);
    }


    /// <summary>
    /// Capacitor values for the series section, the parallel section and the two groups of the
    /// combination section. As fields, they outlive each press of the sub-buttons, so a reopened
    /// panel continues from the values already added.
    /// </summary>
    [SerializeField] private List<decimal> capacitorValues = new List<decimal>();
    [SerializeField] private List<decimal> parallelCapacitorValues = new List<decimal>();
    [SerializeField] private List<decimal> combinationSeriesCapacitorValues = new List<decimal>();
    [SerializeField] private List<decimal> combinationParallelCapacitorValues = new List<decimal>();

    /// <summary>
    /// Formats a value as mantissa and power of ten, rounded to the given significant figures
    /// </summary>
    private static string FormatScientific(float value, int sigFigures = 3)
    {
        // Log10 of 0 is negative infinity, so zero is handled before the exponent is taken.
        if (value == 0f) return "0";

        // The exponent is the floor of log10 of the magnitude, and the mantissa is scaled to one
        // digit before the point, then rounded to sigFigures digits with Math.Round's default
        // round-half-to-even. Example: 12345 gives exponent 4 and mantissa 1.2345, scaled to
        // 123.45 and rounded to 123, so the result is 1.23e^4. Likewise, −0.00456 gives −4.56e^-3.
        int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)));
        double mantissa = value / Math.Pow(10, exponent);
        double scale = Math.Pow(10, sigFigures - 1);
        mantissa = Math.Round(mantissa * scale) / scale;

        return string.Format("{0}e^{1}", mantissa, exponent);
    }
}
