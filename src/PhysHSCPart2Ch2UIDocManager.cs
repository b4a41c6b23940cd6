/*
 * Runs the touch UI for the eleven simulation sections of a physics chapter. When the sub-section
 * handler reports its sub-buttons and sub-panels, the manager stores them, strips the click
 * listeners left by the previous section and wires new ones for the section at the current index.
 * Each listener hides the sub-panels, shows a definition string from that section's controller
 * component and sets up sliders, buttons, text fields or a dropdown from the inherited helpers.
 * Values then flow from those widgets through small local calculation functions into info text
 * fields and back into the section controllers. The static ObjectDragController.OnDragging event
 * is the one piece of shared state outside this object, so its handlers are added and removed here
 * with care.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using Utilities;


/// <summary>
/// Derives from PhysHSCChapterManager, which supplies contentSections, the definition text, the
/// camera perspective switch and the GetCurrentSection* widget lookups called without qualifier
/// below.
/// </summary>
public class PhysHSCPart2Ch2UIDocManager : PhysHSCChapterManager
{
    [Header("References")]

    [SerializeField] UIManagerSubSectionHandler uiManagerSubSectionHandler;

    /// <summary>
    /// Set by AssignSubSectionFunctions and read by every ConfigSection method to pick its
    /// component out of contentSections.
    /// </summary>
    int currentSectionIndex;

    /// <summary>
    /// Replaced by the handler's own lists, not copied. ConfigSection methods index these lists by
    /// fixed positions, so a section with fewer buttons or panels than it expects throws
    /// ArgumentOutOfRangeException when it is configured or clicked.
    /// </summary>
    List<Button> subButtons = new();
    List<GameObject> subPanels = new();


    //Sections 1 to 4
    Sec1PointChargeController sec1PointChargeController;
    Sec2CoulombsLawController sec2CoulombsLawController;
    Sec3ElectricFieldController sec3ElectricFieldController;
    Sec4ElectricFieldLinesController sec4ElectricFieldLinesController;

    //Section 5          
    Sec5ElectricPotentialController sec5ElectricpotentialController;



    //Section 6
    Sec6ElectricDipoleController sec6ElectricDipoleController;


    //Section 7
    Sec7ConductorCapacitanceController sec7ConductorCapacitanceController;


    /// <summary>
    /// These four lists live on the manager rather than in a click closure, so values added to a
    /// capacitor panel stay in the list after the panel is closed and reopened.
    /// </summary>
    [SerializeField] List<decimal> capacitorValues = new List<decimal>();
    [SerializeField] List<decimal> parallelCapacitorValues = new List<decimal>();
    [SerializeField] List<decimal> combinationSeriesCapacitorValues = new List<decimal>();
    [SerializeField] List<decimal> combinationParallelCapacitorValues = new List<decimal>();


    //Section 9
    Sec12ConductorInsulatorandDielectricController sec12InsulatorandDielectricController;

    //Section 10
    Sec13ElectricFieldIntensity sec13ElectricFieldIntensity;

    //Section 11
    Sec14ElectricFluxController sec14ElectricFluxController;

    //Section 12
    Sec15GaussLawController sec15GaussLawController;
    // The Gauss panel's flux handler on the static drag event, so a reopened panel or a destroyed
    // manager removes it.
    Action updateFlux;


    /// <summary>
    /// The base Start runs first, so the section index it sets up is already available to
    /// CurrentSectionIndex below.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (uiManagerSubSectionHandler == null)
        {
            Debug.LogError($"[{nameof(PhysHSCPart2Ch2UIDocManager)}] UIManagerSubSectionHandler not assigned!");
            return;
        }

        // At this point subButtons is usually still empty, so this call only records the index and
        // returns.
        AssignSubSectionFunctions(CurrentSectionIndex());
    }

    // Sub-buttons are wired only once the handler reports them. Until then subButtons is empty,
    // and AssignSubSectionFunctions returns early.
    protected override void OnEnable()
    {
        base.OnEnable();
        if (uiManagerSubSectionHandler == null)
            return;

        uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    /// <summary>
    /// Mirrors OnEnable, so a disabled manager is not rewired when the handler adds sub-sections.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        if (uiManagerSubSectionHandler == null)
            return;

        uiManagerSubSectionHandler.OnSubSectionAdded -= UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    // The drag event is static, so this manager's handlers leave it with the manager.
    private void OnDestroy()
    {
        ObjectDragController.OnDragging -= UpdateUIValues;
        // updateFlux is null until the Gauss panel's Sphere or Cube button is pressed, and
        // removing a null delegate from an event does nothing.
        ObjectDragController.OnDragging -= updateFlux;
    }

    /// <summary>
    /// Wiring is driven from here: the handler supplies fresh button and panel lists, and the
    /// section at the base class's current index is configured against them.
    /// </summary>
    private void UiManagerSubSectionHandler_OnSubSectionAdded(List<Button> subButtonList, List<GameObject> subPanelList)
    {
        subButtons = subButtonList;
        subPanels = subPanelList;
        AssignSections(CurrentSectionIndex());
    }

    /// <summary>
    /// Only the definition text is cleared here. New listeners are wired when the handler next
    /// raises OnSubSectionAdded, not by this override.
    /// </summary>
    protected override void OnSectionChanged(int sectionIndex)
    {
        if (uiManagerSubSectionHandler == null)
            return;

        SetDefinition("");
    }


    /// <summary>
    /// Order matters: old listeners are cleared first, the dipole drag handler is detached and the
    /// camera is reset to its default, and only then are new listeners attached. An index outside 0
    /// to 10 leaves the buttons cleared and unwired.
    /// </summary>
    private void AssignSections(int sectionIndex)
    {
        AssignSubSectionFunctions(CurrentSectionIndex());
        ObjectDragController.OnDragging -= UpdateUIValues;
        SetCameraPerspective(false);
        switch (sectionIndex)
        {
            case 0:
                // Only the first section also calls SetSectionContents(0) before its listeners are
                // attached.
                SetSectionContents(0);
                ConfigSection1();
                break;
            case 1:
                ConfigSection2(); break;
            case 2:
                ConfigSection3(); break;
            case 3:
                ConfigSection4(); break;
            case 4:
                ConfigSection5(); break;
            case 5:
                ConfigSection6(); break;
            case 6:
                ConfigSection7(); break;
            case 7:
                ConfigSection8(); break;
            case 8:
                ConfigSection9(); break;
            case 9:
                ConfigSection10(); break;
            case 10:
                ConfigSection11(); break;

        }
    }
    /// <summary>
    /// Records the index even when no buttons exist yet, because the ConfigSection methods read
    /// currentSectionIndex rather than a parameter.
    /// </summary>
    void AssignSubSectionFunctions(int sectionIndex)
    {
        currentSectionIndex = sectionIndex;

        if (subButtons == null || subButtons.Count == 0)
            return;

        for (int i = 0; i < subButtons.Count; i++)
        {
            // Without this, listeners from the previous section would stay on the same button
            // objects and fire alongside the new ones. RemoveAllListeners removes only listeners
            // added from code, not persistent ones set in the Inspector.
            subButtons[i].onClick.RemoveAllListeners();

        }
    }


    /// <summary>
    /// Sub-buttons 0 and 1 only show definitions, and sub-buttons 2 to 6 each also open one of
    /// sub-panels 0 to 4. The section therefore needs at least seven buttons and five panels.
    /// </summary>
    void ConfigSection1()
    {
        // GetComponent returns null when the content section lacks this component, and the click
        // listeners below would then throw when they read its fields.
        sec1PointChargeController = contentSections[currentSectionIndex].GetComponent<Sec1PointChargeController>();
        // Hides any panel left open by the previously configured section before the new buttons
        // are clicked.
        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.definition);
        });

        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.pointChargeDefinition);
        });

        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.positiveDef);
            subPanels[0].SetActive(true);

        });

        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.negativeDef);
            subPanels[1].SetActive(true);

        });

        subButtons[4].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.negativeDef);
            subPanels[2].SetActive(true);

        });

        subButtons[5].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.negativeDef);
            subPanels[3].SetActive(true);

        });

        subButtons[6].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec1PointChargeController.negativeDef);
            subPanels[4].SetActive(true);

        });

    }
    /// <summary>
    /// Sub-buttons 1 to 3 open sub-panels 0 to 2 and pass 1, 2 and 3 to the controller's force
    /// mode. Sub-button 1 sets no definition of its own.
    /// </summary>
    void ConfigSection2()
    {
        sec2CoulombsLawController = contentSections[currentSectionIndex].GetComponent<Sec2CoulombsLawController>();
        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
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
    /// Sub-button 0 shows the base definition, and sub-buttons 1 to 3 open sub-panels 0 to 2.
    /// Sub-button 1 sets no definition.
    /// </summary>
    void ConfigSection3()
    {
        sec3ElectricFieldController = contentSections[currentSectionIndex].GetComponent<Sec3ElectricFieldController>();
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
    /// Only sub-button 0 shows a definition. Sub-buttons 1 to 5 each open one of sub-panels 0 to 4.
    /// </summary>
    void ConfigSection4()
    {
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
    /// Sub-button 0 opens panel 0 with the definition. Sub-button 1 opens panel 1 and fills its two
    /// info texts and the Switch Surface button.
    /// </summary>
    void ConfigSection5()
    {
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
            // The UI button and info text lists are fetched each time the sub-button is clicked,
            // so the listener attaches to whichever widgets the base class returns at that moment.
            var uIButtons = GetCurrentSectionUIButtons(1);
            var infoText = GetCurrentSectionInfoTextFields(2);
            var infotext0 = infoText[0];
            var infotext1 = infoText[1];

            infotext0.SetTexts("No Work Done");
            infotext1.SetTexts("ΔV = 0");

            //button
            var button = uIButtons[0];
            button.SetButtonText("Switch Surface");
            // Each press asks the equipotential surface object to run SelectSurfaces, and the
            // displayed texts stay fixed.
            button.GetButton().onClick.AddListener(() =>
            {
                sec5ElectricpotentialController.EquipotentialSurface.SelectSurfaces();


            });


        });


    }

    /// <summary>
    /// Index 5 is served by the Sec13ElectricFieldIntensity component. The Reset Position button is
    /// labelled and wired when the section is configured, not when a sub-button is clicked.
    /// </summary>
    void ConfigSection6()
    {
        sec13ElectricFieldIntensity = contentSections[currentSectionIndex].GetComponent<Sec13ElectricFieldIntensity>();
        SetPanelsOff();

        var uIButtons = GetCurrentSectionUIButtons(1);
        var resetButon = uIButtons[0];
        resetButon.SetButtonText("Reset Position");

        // Unlike the other sections, this sub-button sets the definition without calling
        // SetPanelsOff first.
        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec13ElectricFieldIntensity.definition);

        });

        resetButon.GetButton().onClick.AddListener(() =>
        {
            sec13ElectricFieldIntensity.ResetPosition();
        });


    }

    /// <summary>
    /// Index 6 is the dipole section. Sub-buttons 1 and 2 each enable one sensor and disable the
    /// other, then make UpdateUIValues refresh the readings on every drag.
    /// </summary>
    void ConfigSection7()
    {
        sec6ElectricDipoleController = contentSections[currentSectionIndex].GetComponent<Sec6ElectricDipoleController>();
        SetPanelsOff();
        // Ensures no dipole handler is attached before either sensor button is chosen.
        ObjectDragController.OnDragging -= UpdateUIValues;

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
            // Reads the sensor once right away, so the texts are correct before the first drag
            // event.
            UpdateUIValues();
            // Removing before adding keeps a single subscription no matter how often either sensor
            // button is clicked.
            ObjectDragController.OnDragging -= UpdateUIValues;
            ObjectDragController.OnDragging += UpdateUIValues;

        });

        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec6ElectricDipoleController.potentialDef);

            sec6ElectricDipoleController.electricFieldSensor.gameObject.SetActive(false);
            sec6ElectricDipoleController.voltageSensor.gameObject.SetActive(true);
            UpdateUIValues();
            ObjectDragController.OnDragging -= UpdateUIValues;
            ObjectDragController.OnDragging += UpdateUIValues;

        });

    }

    /// <summary>
    /// Index 7 is the capacitor section. Sub-buttons 0 to 2 show definitions, 3 opens the
    /// parallel-plate simulator, 4 the series panel, 5 the parallel panel and 6 the combined panel.
    /// </summary>
    void ConfigSection8()
    {
        sec7ConductorCapacitanceController = contentSections[currentSectionIndex].GetComponent<Sec7ConductorCapacitanceController>();
        // These locals are captured by both the slider calculation and the switch listener, so a
        // charge or discharge uses the values from the most recent calculation.
        float energy = 0;
        float timeConstant = 0;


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
            //UI
            var uiButtonList = GetCurrentSectionUIButtons(2);
            var sliderList = GetCurrentSectionSliders(4);
            var infoTextList = GetCurrentSectionInfoTextFields(4);

            var infoText = infoTextList[0];

            //button
            var switchButton = uiButtonList[0];
            var dischargeButton = uiButtonList[1];

            //sliders
            var distanceSlider = sliderList[0];
            var areaSlider = sliderList[1];
            var voltageSlider = sliderList[2];
            var resistanceSlider = sliderList[3];

            // Slider ranges: plate distance 0.5 to 1 mm, area 1 to 5 m², voltage 0.1 to 5 V and
            // resistance 1 to 10 Ω. Each label is paired with its unit suffix.
            distanceSlider.SetSliderMinMaxValueNumType(0.5f, 1f); distanceSlider.SetSliderTexts("cv‡Zi `~iZ¡", "(mm)");
            areaSlider.SetSliderMinMaxValueNumType(1, 5); areaSlider.SetSliderTexts("cv‡Zi †ÿÎ ", "(m²)");
            voltageSlider.SetSliderMinMaxValueNumType(.10f, 5f); voltageSlider.SetSliderTexts("†fv‡ëR", "(V)");
            resistanceSlider.SetSliderMinMaxValueNumType(1, 10); resistanceSlider.SetSliderTexts("†iva", "(Ω)");


            switchButton.SetButtonText("Swtich On");
            dischargeButton.SetButtonText("Discharge");

            // Discharge stays disabled until the circuit is switched off at least once.
            dischargeButton.GetButton().interactable = false;

            // The four current values are captured once, then each slider listener overwrites only
            // its own variable, so the other three keep their last values.
            float distanceVal = GetSliderValue(sliderList[0]);
            float areaVal = GetSliderValue(sliderList[1]);
            float voltageVal = GetSliderValue(sliderList[2]);
            float resistanceVal = GetSliderValue(sliderList[3]);

            distanceSlider.GetSlider().onValueChanged.AddListener((_) =>

            {
                sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetPlateDistance(GetSliderValue(distanceSlider));
                // The assignment inside the argument list both stores the new distance in the
                // captured variable and passes it to the calculation.
                UpdateCalculations(voltageVal, distanceVal = GetSliderValue(distanceSlider), areaVal, resistanceVal);
                distanceSlider.SetSliderTexts("cv‡Zi `~iZ¡", $"({distanceVal:0.0}mm)");
            });

            areaSlider.GetSlider().onValueChanged.AddListener((_) =>
            {

                sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetSurfaceScale(GetSliderValue(areaSlider));
                UpdateCalculations(voltageVal, distanceVal, areaVal = GetSliderValue(areaSlider), resistanceVal);
                areaSlider.SetSliderTexts("cv‡Zi †ÿÎ", $"({areaVal:0.0}m²)");
            });

            voltageSlider.GetSlider().onValueChanged.AddListener((_) =>
            {

                sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetVoltage(GetSliderValue(voltageSlider));
                UpdateCalculations(voltageVal = GetSliderValue(voltageSlider), distanceVal, areaVal, resistanceVal);

            });

            resistanceSlider.GetSlider().onValueChanged.AddListener((_) =>
            {
                sec7ConductorCapacitanceController.ParallelPlateCapacitorController.SetResistor(GetSliderValue(resistanceSlider));

                UpdateCalculations(voltageVal, distanceVal, areaVal, resistanceVal = GetSliderValue(resistanceSlider));

            });


            // This local function runs on slider changes and once below, so a switch-on before any
            // slider change charges with the energy and time constant of the sliders shown.
            void UpdateCalculations(float vval, float dval, float aval, float rval)
            {

                // Example with d = 0.5 mm, A = 1 m² and V = 5 V: d becomes 5e-4 m, C = 8.854e-12 ×
                // 1 / 5e-4 ≈ 1.7708e-8 F, shown as 17.71 nF. The energy is 17.708 × 25 / 2 ≈
                // 221.35 nJ.
                float epsilon = 8.854f * Mathf.Pow(10, -12); // F/m
                float distanceMeters = dval * Mathf.Pow(10, -3); // Convert mm to meters

                float capacitanceFarads = epsilon * aval / distanceMeters;

                float capacitanceNF = capacitanceFarads * 1e9f; // Convert to nF

                infoText.SetTexts($"C = EA/d");
                infoTextList[1].SetTexts($"C = {capacitanceNF:F2} nF");
                // E = Energy Calculation
                energy = capacitanceNF * vval * vval / 2;

                infoTextList[2].SetTexts($"Energy Stored,\nE = 1/2 CV² = {energy:F2} nJ");

                // Time constant τ = R × C
                timeConstant = rval * capacitanceFarads; // C in farads

            }

            infoText.SetTexts("C = EA/d");
            // Runs once with the sliders' current values, so the texts and the captured energy and
            // time constant are set before any slider moves.
            UpdateCalculations(voltageVal, distanceVal, areaVal, resistanceVal);

            //misc

            switchButton.GetButton().onClick.AddListener(() =>

            {


                // A true return is treated as the switched-on state: the capacitor charges with
                // the captured energy and time constant, and Discharge is disabled. A false return
                // enables Discharge.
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
                    // The Discharge listener of an earlier switch-off is removed before this one is
                    // added, so a click on Discharge runs it once.
                    dischargeButton.GetButton().onClick.RemoveAllListeners();
                    dischargeButton.GetButton().onClick.AddListener(() =>
                    {
                        // The lambda captures the variable rather than its value, so a discharge
                        // uses the time constant from the latest calculation at the moment it is
                        // clicked.
                        sec7ConductorCapacitanceController.ParallelPlateCapacitorController.Discharge(timeConstant);

                    });

                }



            });


        });

        // The series panel keeps the typed values in capacitorValues and asks the series
        // controller for its capacitor count, which it stores in numberOfCapacitors. That local
        // starts at 0 on each opening of the panel.
        subButtons[4].onClick.AddListener(() =>
        {

            SetPanelsOff();
            subPanels[1].gameObject.SetActive(true);
            SetDefinition(sec7ConductorCapacitanceController.defSeriesCapacitor);
            float numberOfCapacitors = 0;


            var uIButtonList = GetCurrentSectionUIButtons(2);
            var sliderList = GetCurrentSectionSliders(0);
            var inputFieldList = GetCurrentSectionUIInputFields(1);
            var textFieldList = GetCurrentSectionInfoTextFields(4);

            var addButton = uIButtonList[0];
            var removeButton = uIButtonList[1];
            var addFaradVal = inputFieldList[0];
            var formula = textFieldList[0];
            var calculations = textFieldList[1];
            var logicTextField = textFieldList[2];

            addFaradVal.SetTitle("Add Farad");

            addButton.SetButtonText("Add");
            removeButton.SetButtonText("Remove");


            addButton.GetButton().onClick.AddListener(() =>
            {
                string inputText = addFaradVal.GetInputField().text;
                // An empty field counts as 0. Text that is not a valid number, such as a lone "-",
                // adds no capacitor, so it is read before the controller adds one.
                if (!decimal.TryParse(string.IsNullOrEmpty(inputText) ? "0" : inputText, out decimal faradValue)) return;
                // The controller is asked to add one capacitor only after the text parses. Its
                // returned count is compared with the list length below.
                numberOfCapacitors = sec7ConductorCapacitanceController.SeriesCapacitorConnectionController.AddDiscardCapacitors(1);
                // The series panel keeps its values in capacitorValues and the parallel panel in
                // parallelCapacitorValues, each in step with its own controller.
                capacitorValues.Add(faradValue);


                // If the controller's count differs from the list length after the add, the value
                // just appended is dropped and the texts are left unchanged.
                if (capacitorValues.Count != numberOfCapacitors)
                {
                    capacitorValues.RemoveAt(capacitorValues.Count - 1); // remove Last Inserted
                    return;
                }


                UpdateCalculations(capacitorValues.ToArray());
            });




            removeButton.GetButton().onClick.AddListener(() =>
            {


                // The controller is asked to remove one capacitor even when the list is empty. In
                // that case nothing is removed from the list and the recalculation shows the empty
                // message.
                numberOfCapacitors = sec7ConductorCapacitanceController.SeriesCapacitorConnectionController.AddDiscardCapacitors(-1);




                if (capacitorValues.Count > 0)
                {
                    capacitorValues.RemoveAt(capacitorValues.Count - 1);
                }

                UpdateCalculations(capacitorValues.ToArray());
            });


            // Example with values 2 and 3: the formula reads "1/C = 1/C1 + 1/C2", the working
            // reads "1/C = 1/2 + 1/3", the sum is 0.8333… and Ceq = 1.2000.
            void UpdateCalculations(decimal[] values)
            {
                if (numberOfCapacitors == 0 || values.Length == 0)
                {
                    formula.SetTexts("No capacitors connected.");
                    calculations.SetTexts("");
                    return;
                }

                string formulaString = "1/C = ";
                string calcString = "1/C = ";
                decimal sumOfReciprocals = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    if (i > 0)
                    {
                        formulaString += " + ";
                        calcString += " + ";
                    }

                    formulaString += $"1/C{i + 1}";
                    decimal val = values[i];

                    // A zero or negative entry is printed as "1/0". Zero is skipped in the sum,
                    // while a negative entry still adds its reciprocal.
                    calcString += val > 0 ? $"1/{val}" : "1/0";

                    if (val != 0)

                        sumOfReciprocals += 1 / val;


                }

                formula.SetTexts(formulaString);

                // If the reciprocals add up to zero or less, Ceq is shown as 0 instead of being
                // divided.
                var result = sumOfReciprocals > 0 ? 1 / sumOfReciprocals : 0;
                calculations.SetTexts($"\n\n{calcString}\n\nCeq = {result:F4} uF");
            }



        });


        subButtons[5].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec7ConductorCapacitanceController.defParallelCombination);
            subPanels[2].gameObject.SetActive(true);
            float numberOfCapacitors = 0;
            // This local refers to the parallelCapacitorValues field itself, not a copy, and it
            // hides the series field of the same name inside this closure.
            var capacitorValues = parallelCapacitorValues;

            var uIButtonList = GetCurrentSectionUIButtons(2);
            var sliderList = GetCurrentSectionSliders(0);
            var inputFieldList = GetCurrentSectionUIInputFields(1);
            var textFieldList = GetCurrentSectionInfoTextFields(4);

            var addButton = uIButtonList[0];
            var removeButton = uIButtonList[1];
            var addFaradVal = inputFieldList[0];
            var formula = textFieldList[0];
            var calculations = textFieldList[1];
            var logicTextField = textFieldList[2];

            addFaradVal.SetTitle("Add Farad");

            addButton.SetButtonText("Add");
            removeButton.SetButtonText("Remove");


            addButton.GetButton().onClick.AddListener(() =>
            {
                string inputText = addFaradVal.GetInputField().text;
                if (!decimal.TryParse(string.IsNullOrEmpty(inputText) ? "0" : inputText, out decimal faradValue)) return;
                // The same add-then-check pattern as the series panel, but against the parallel
                // controller.
                numberOfCapacitors = sec7ConductorCapacitanceController.ParallelCapacitorConnectionController.AddDiscardCapacitors(1);
                capacitorValues.Add(faradValue);


                if (capacitorValues.Count != numberOfCapacitors)
                {
                    capacitorValues.RemoveAt(capacitorValues.Count - 1); // remove Last Inserted
                    return;
                }


                UpdateCalculations(capacitorValues.ToArray());
            });




            removeButton.GetButton().onClick.AddListener(() =>
            {


                numberOfCapacitors = sec7ConductorCapacitanceController.ParallelCapacitorConnectionController.AddDiscardCapacitors(-1);




                if (capacitorValues.Count > 0)
                {
                    capacitorValues.RemoveAt(capacitorValues.Count - 1);
                }

                UpdateCalculations(capacitorValues.ToArray());
            });


            void UpdateCalculations(decimal[] values)
            {
                if (numberOfCapacitors == 0 || values.Length == 0)
                {
                    formula.SetTexts("No capacitors connected.");
                    calculations.SetTexts("");
                    return;
                }

                string formulaString = "C = ";
                string calcString = "C = ";
                decimal sum = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    if (i > 0)
                    {
                        formulaString += " + ";
                        calcString += " + ";
                    }

                    formulaString += $"C{i + 1}";
                    decimal val = values[i];

                    // Here the values are summed directly, which is the parallel rule. Example:
                    // 2 + 3 = 5. A negative entry prints as "0" but is
                    // still added.
                    calcString += val > 0 ? $"{val}" : "0";

                    if (val != 0)

                        sum += val;


                }

                formula.SetTexts(formulaString);

                // A total of zero or less is shown as 0.
                var result = sum > 0 ? sum : 0;
                calculations.SetTexts($"\n\n{calcString}\n\nCeq = {result:F4} uF");
            }



        });

        subButtons[6].onClick.AddListener(() =>
        {
            SetPanelsOff();

            SetDefinition(sec7ConductorCapacitanceController.defEquivalantCapacitance);
            subPanels[3].gameObject.SetActive(true);
            // Set by every recalculation, and reset to 0 when both lists are empty.
            decimal currentEquivalent = 0;

            var uIButtonList = GetCurrentSectionUIButtons(4);
            var sliderList = GetCurrentSectionSliders(0);
            var inputFieldList = GetCurrentSectionUIInputFields(1);
            var textFieldList = GetCurrentSectionInfoTextFields(4);


            var addButtonSeries = uIButtonList[0];
            var addButtonParallel = uIButtonList[1];
            var removeButtonSeries = uIButtonList[2];
            var removeButtonParallel = uIButtonList[3];

            var addFaradVal = inputFieldList[0];
            var formula = textFieldList[0];
            // The combined panel keeps its own series and parallel lists, in fields of their own in
            // step with its controller, so it does not touch capacitorValues.
            var calculations = textFieldList[1];
            var logicTextField = textFieldList[2];
            // Separate counts are kept for the series and parallel groups, each compared only with
            // its own list after an add.
            float numberOfCapacitorsSeries = 0;
            float numberOfCapacitorsParallel = 0;
            List<decimal> seriesCaps = combinationSeriesCapacitorValues;
            List<decimal> parallelCaps = combinationParallelCapacitorValues;
            addFaradVal.SetTitle("Add Farad (uF)");

            addButtonSeries.SetButtonText("Add Series");
            addButtonParallel.SetButtonText("Add Parallel");
            removeButtonSeries.SetButtonText("Remove Series");
            removeButtonParallel.SetButtonText("Remove Parallel");


            addButtonSeries.GetButton().onClick.AddListener(() =>
            {
                string inputText = addFaradVal.GetInputField().text;
                if (!decimal.TryParse(string.IsNullOrEmpty(inputText) ? "0" : inputText, out decimal faradValue)) return;
                // series: true routes the add to the controller's series group, and series: false
                // below routes it to the parallel group.
                numberOfCapacitorsSeries = sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(1, series: true);
                seriesCaps.Add(faradValue);
                if (seriesCaps.Count != numberOfCapacitorsSeries)
                {
                    seriesCaps.RemoveAt(seriesCaps.Count - 1); // remove Last Inserted
                    return;
                }
                UpdateCalculations();
            });



            removeButtonSeries.GetButton().onClick.AddListener(() =>
            {

                numberOfCapacitorsSeries = sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(-1, series: true);
                if (seriesCaps.Count > 0)
                {
                    seriesCaps.RemoveAt(seriesCaps.Count - 1);
                }

                UpdateCalculations();
            });


            addButtonParallel.GetButton().onClick.AddListener(() =>
            {
                string inputText = addFaradVal.GetInputField().text;
                if (!decimal.TryParse(string.IsNullOrEmpty(inputText) ? "0" : inputText, out decimal faradValue)) return;
                numberOfCapacitorsParallel = sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(1, series: false);
                parallelCaps.Add(faradValue);
                if (parallelCaps.Count != numberOfCapacitorsParallel)
                {
                    parallelCaps.RemoveAt(parallelCaps.Count - 1); // remove Last Inserted
                    return;
                }

                UpdateCalculations();
            });





            removeButtonParallel.GetButton().onClick.AddListener(() =>
            {


                numberOfCapacitorsParallel = sec7ConductorCapacitanceController.ParallelSeriesCombinationCapacitorController.AddDiscardCapacitors(-1, series: false);
                if (parallelCaps.Count > 0)
                {
                    parallelCaps.RemoveAt(parallelCaps.Count - 1);
                }

                UpdateCalculations();
            });


            // The parallel group is first summed into one capacitor, which is then appended as the
            // last series element. Example: series [2] with parallel [1, 3] gives a parallel total
            // of 4, a series list of [2, 4], 1/2 + 1/4 = 0.75 and Ceq ≈ 1.3333. With only parallel
            // [1, 3], the series list is [4] and Ceq = 4.
            void UpdateCalculations()
            {
                if (seriesCaps.Count == 0 && parallelCaps.Count == 0)
                {
                    formula.SetTexts("No capacitors connected.");
                    calculations.SetTexts("");
                    currentEquivalent = 0;
                    return;
                }

                string formulaString = "Equivalent Capacitance:\n";
                string calcString = "";

                // Handle Parallel First
                decimal totalParallel = 0;
                if (parallelCaps.Count > 0)
                {
                    formulaString += "Parallel: C = ";
                    for (int i = 0; i < parallelCaps.Count; i++)
                    {
                        if (i > 0) formulaString += " + ";
                        formulaString += $"C{i + 1}";
                        // The working line lists only the parallel values. Series values appear
                        // only as symbols in the formula text.
                        calcString += $"{parallelCaps[i]}";
                        if (i < parallelCaps.Count - 1)
                        {
                            calcString += " + ";
                        }
                        totalParallel += parallelCaps[i];
                    }
                    formulaString += $"\nCeq_parallel = {totalParallel:F4} µF\n\n";
                    calcString += $" = {totalParallel:F4} µF\n\n";
                }

                // Handle Series
                List<decimal> seriesWithParallel = new List<decimal>(seriesCaps);
                // A parallel total of zero is not added, so empty or all-zero parallel groups
                // leave the series list as typed.
                if (totalParallel > 0)
                    seriesWithParallel.Add(totalParallel);

                decimal sumOfReciprocals = 0;
                if (seriesWithParallel.Count > 0)
                {
                    formulaString += "Series: 1/C = ";
                    for (int i = 0; i < seriesWithParallel.Count; i++)
                    {
                        if (i > 0) formulaString += " + ";
                        formulaString += $"1/C{i + 1}";
                        // Entries of zero or less contribute nothing rather than dividing by zero.
                        sumOfReciprocals += seriesWithParallel[i] > 0 ? 1 / seriesWithParallel[i] : 0;
                    }
                }

                // When no positive reciprocal exists, the result falls back to the parallel total,
                // which may itself be 0.
                decimal result = sumOfReciprocals > 0 ? 1 / sumOfReciprocals : totalParallel;
                formulaString += $"\nCeq_total = 1 / ({sumOfReciprocals:F6}) = {result:F4} µF";

                calcString += $"\nFinal Ceq = {result:F4} µF";
                calculations.SetTexts(calcString);
                formula.SetTexts(formulaString);
                currentEquivalent = result;

                Debug.Log($"Updated Ceq = {result} µF (Series: {seriesCaps.Count}, Parallel: {parallelCaps.Count})");
            }



        });



    }





    /// <summary>
    /// Index 8 switches the camera perspective on for the conductor and insulator view and off for
    /// the dielectric view, each with its own panel.
    /// </summary>
    void ConfigSection9()
    {
        sec12InsulatorandDielectricController = contentSections[currentSectionIndex].GetComponent<Sec12ConductorInsulatorandDielectricController>();
        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetCameraPerspective(true);
            SetPanelsOff();
            SetDefinition(sec12InsulatorandDielectricController.conductorNInsulatorDefinition);
            subPanels[0].SetActive(true);
            var uIButtonList = GetCurrentSectionUIButtons(1);

            var posNegButton = uIButtonList[0];

            posNegButton.SetButtonText("(-) Charged");
            // The label is set from the charge state the controller reports when the button is
            // clicked.
            posNegButton.GetButton().onClick.AddListener(() =>
            {
                if (sec12InsulatorandDielectricController.ConductorInsulatorController.IsPositivelyCharged())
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

            var uIButtonList = GetCurrentSectionUIButtons(2);


            var switchButton = uIButtonList[0];
            var dischargeButton = uIButtonList[1];

            switchButton.SetButtonText("Swtich On");
            dischargeButton.SetButtonText("Discharge");

            dischargeButton.GetButton().interactable = false;


            // Same switch and discharge pattern as the parallel-plate capacitor, except that
            // Discharge takes no time constant.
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
                    // Clearing first means each switch-off leaves a single Discharge listener.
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
    /// Index 9 is the flux section. Sub-buttons 1 to 3 set surface rotations 1 to 3 with a matching
    /// sentence, and sub-button 4 sets rotation 4 and opens the interactive flux sliders.
    /// </summary>
    void ConfigSection10()
    {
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



        // Ids other than 1, 2 and 3 leave the text as it was.
        void ApplyDirections(int directionButtonID)
        {
            var textEle = GetCurrentSectionInfoTextFields(1)[0];
            switch (directionButtonID)
            {
                case 1:
                    textEle.SetTexts("the electric flux is at its maximum value.");

                    break;
                case 2:
                    textEle.SetTexts("the electric flux is changable");

                    break;

                case 3:
                    textEle.SetTexts("the electric flux is zero");

                    break;
            }
        }
        void ApplyFlux()
        {
            var sliders = GetCurrentSectionSliders(3);

            var textFields = GetCurrentSectionInfoTextFields(3);

            // Slider ranges: area 0 to 10 m², field 0 to 5 V/m and angle 0 to 180 degrees in whole
            // steps.
            sliders[0].SetSliderMinMaxValueNumType(0f, 10f); sliders[0].SetSliderTexts("†ÿÎ", "A(m²)");
            sliders[1].SetSliderMinMaxValueNumType(0f, 5f); sliders[1].SetSliderTexts("ˆe`y¨wZK †ÿÎ ", "E(V/m)");
            sliders[2].SetSliderMinMaxValueNumType(0, 180f, isInteger: true); sliders[2].SetSliderTexts("†KvY", " θ°");

            // Captured starting values. Each slider listener below updates only its own variable.
            float AVal = GetSliderValue(sliders[0]);
            float EVal = GetSliderValue(sliders[1]);
            float angleVal = GetSliderValue(sliders[2]);


            sliders[0].GetSlider().onValueChanged.AddListener((_) =>
            {
                sec14ElectricFluxController.SetSurfaceScale(GetSliderValue(sliders[0]));
                UpdateCalculations(EVal, AVal = GetSliderValue(sliders[0]), angleVal);

            });

            sliders[1].GetSlider().onValueChanged.AddListener((_) =>
            {
                sec14ElectricFluxController.SetElectricField(GetSliderValue(sliders[1]));
                UpdateCalculations(EVal = GetSliderValue(sliders[1]), AVal, angleVal);


            });

            sliders[2].GetSlider().onValueChanged.AddListener((_) =>
            {
                sec14ElectricFluxController.SetSurfaceAngle(GetSliderValue(sliders[2]));
                UpdateCalculations(EVal, AVal, angleVal = GetSliderValue(sliders[2]));


            });

            // Only the formula line is set here. The two result lines stay empty until a slider
            // first changes, since UpdateCalculations is not called on opening.
            textFields[0].SetTexts($"Φ = EAcosθ");




            // Converts the angle to radians for math.cos. Example with E = 2, A = 5 and θ = 60:
            // cos = 0.5, so the lines read "= 2.0 x 5.0 x cos 60" and "= 5.0 Vm".
            void UpdateCalculations(float eval, float aval, float angleval)
            {
                float val = math.cos(angleval * Mathf.Deg2Rad);
                Debug.Log(val);


                textFields[1].SetTexts($"  = {eval:0.0} x {aval:0.0} x cos {angleval}");

                textFields[2].SetTexts($"  = {eval * aval * val:0.0} Vm");
            }

        }

    }



    /// <summary>
    /// Index 10 is the Gauss's law section. Sub-button 0 opens the closed-surface flux demo, and
    /// sub-button 1 opens the scenario simulator, starting on usage definition 0.
    /// </summary>
    void ConfigSection11()
    {
        sec15GaussLawController = contentSections[currentSectionIndex].GetComponent<Sec15GaussLawController>();
        SetPanelsOff();

        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].gameObject.SetActive(true);
            SetDefinition(sec15GaussLawController.definition);


            UIGausslaw();

        });


        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[1].gameObject.SetActive(true);
            SetDefinition(sec15GaussLawController.gaussLawUsage[0]);

            UsageGauss();
        });


        void UIGausslaw()
        {
            var uIButtonList = GetCurrentSectionUIButtons(2);
            var infoTextList = GetCurrentSectionInfoTextFields(2);
            // Fetched each time the panel opens, so the listeners below attach to the widgets
            // returned for that opening.
            var sliderList = GetCurrentSectionSliders(1);

            //buttons
            var sphereButton = uIButtonList[0];
            var cubeButton = uIButtonList[1];

            sphereButton.SetButtonText("Sphere");
            cubeButton.SetButtonText("Cube");

            var formula = infoTextList[0];
            var answerText = infoTextList[1];
            var chargeSlider = sliderList[0];

            chargeSlider.SetSliderTexts("PvR© ", $"(c) {GetSliderValue(chargeSlider):0.0}");
            formula.SetTexts("Φ = EAcosθ");

            sphereButton.GetButton().onClick.AddListener(() =>
            {
                sec15GaussLawController.sphereGauss.gameObject.SetActive(true);
                sec15GaussLawController.cubeGauss.gameObject.SetActive(false);
                // The last flux handler, of this opening of the panel or an earlier one, is removed
                // before this one is added, so UpdateFlux is never subscribed more than once.
                ObjectDragController.OnDragging -= updateFlux;
                // A new delegate is made for this opening's local UpdateFlux, capturing this
                // opening's answer text. Keeping it in the field lets later clicks and OnDestroy
                // remove it.
                updateFlux = UpdateFlux;
                ObjectDragController.OnDragging += updateFlux;
            });

            cubeButton.GetButton().onClick.AddListener(() =>
            {
                sec15GaussLawController.sphereGauss.gameObject.SetActive(false);
                sec15GaussLawController.cubeGauss.gameObject.SetActive(true);
                ObjectDragController.OnDragging -= updateFlux;
                updateFlux = UpdateFlux;
                ObjectDragController.OnDragging += updateFlux;
            });

            chargeSlider.GetSlider().onValueChanged.AddListener((_) =>
            {
                // The slider's 0 to 1 value is mapped onto -10 to 10. For example, 0.75 gives -10
                // + 20 × 0.75 = 5. InverseLerp clamps, so values outside 0 to 1 land on the ends.
                float val = Mathf.Lerp(-10f, 10f, Mathf.InverseLerp(0f, 1f, GetSliderValue(chargeSlider)));
                chargeSlider.SetSliderTexts("PvR", $"(C) {val:0.0}");

                // The charge goes to the sphere when it is the controller's active surface, and to
                // the cube in every other case.
                if (sec15GaussLawController.ActiveGaussSurfae == sec15GaussLawController.sphereGauss.transform)
                {
                    sec15GaussLawController.sphereGauss.UpdateCharegeValue(val);
                }
                else
                {
                    sec15GaussLawController.cubeGauss.UpdateCharegeValue(val);
                }

                UpdateFlux();
            });


            void UpdateFlux()
            {
                float fluxVal = sec15GaussLawController.GetfluxValue;
                // The e3 format gives three decimals in scientific form. For example, 123450 shows
                // as 1.235e+005.
                answerText.SetTexts($"Φ = {fluxVal:e3} N·m²/C");
            }
        }


        void UsageGauss()
        {
            var infoTextList = GetCurrentSectionInfoTextFields(3);
            var formula = infoTextList[0];
            var electricIntensity = infoTextList[1];
            var electricFlux = infoTextList[2];


            var sliderList = GetCurrentSectionSliders(3);
            var chargeSlider = sliderList[0];
            var radiusSlider = sliderList[1];
            var densitySlider = sliderList[2];


            //dropdown list
            var useScenario = GetCurrentSectionUIDropdowns(1)[0];


            chargeSlider.SetSliderTexts("PvR", $"(C) {GetSliderValue(chargeSlider):0.0}");
            radiusSlider.SetSliderTexts("`~iZ¡", $"(m) {GetSliderValue(radiusSlider):0.0}");
            densitySlider.SetSliderTexts("NbZ¡", $"(C/m²) {GetSliderValue(densitySlider):0.0}");

            formula.SetTexts("E = Q / 4πεr²");


            chargeSlider.GetSlider().onValueChanged.AddListener((_) =>
            {
                // Maps the slider's 0 to 1 value onto a charge of -50 to 50, so 0.5 gives 0.
                float val = Mathf.Lerp(-50f, 50f, Mathf.InverseLerp(0f, 1f, GetSliderValue(chargeSlider)));

                sec15GaussLawController.GaussSimulator.SetCharge(val);
                chargeSlider.SetSliderTexts("PvR", $"(C) {val:0.0}");
                UpdateIntensityAndFlux();

            });

            radiusSlider.GetSlider().onValueChanged.AddListener((_) =>
            {

                // Maps the slider's 0 to 1 value onto a radius of 0.5 to 12 m. For example, 0.25
                // gives 0.5 + 11.5 × 0.25 = 3.375, shown as 3.4.
                float val = Mathf.Lerp(.50f, 12, Mathf.InverseLerp(0f, 1f, GetSliderValue(radiusSlider)));
                sec15GaussLawController.GaussSimulator.SetRadius(val);
                radiusSlider.SetSliderTexts("`~iZ¡", $"(m) {val:0.0}");

                UpdateIntensityAndFlux();

            });

            densitySlider.GetSlider().onValueChanged.AddListener((_) =>
            {
                float val = Mathf.Lerp(0.1f, 10, Mathf.InverseLerp(0f, 1f, GetSliderValue(densitySlider)));
                sec15GaussLawController.GaussSimulator.SetDensity(val);
                densitySlider.SetSliderTexts("NbZ¡", $"(C/m²) {val:0.0}");
                UpdateIntensityAndFlux();

            });


            // Reads the simulator's tuple twice, taking the intensity from the first read and the
            // flux from the second, and formats both with FormatValue.
            void UpdateIntensityAndFlux()
            {
                var intensityVal = sec15GaussLawController.GaussSimulator.GetIntensityAndFlux().Item1;
                var fluxVal = sec15GaussLawController.GaussSimulator.GetIntensityAndFlux().Item2;
                electricIntensity.SetTexts($"Intensity > E = " + FormatValue(intensityVal) + " N/C");
                electricFlux.SetTexts($"Flux > E = " + FormatValue(fluxVal) + " N·m²/C");

            }


            useScenario.GetTMP_Dropdown().onValueChanged.AddListener((_) =>
            {
                // The dropdown index selects the simulator scenario, the usage definition and one
                // of six formula texts. Any other index leaves the formula unchanged.
                int ind = useScenario.GetTMP_Dropdown().value;
                sec15GaussLawController.GaussSimulator.SetCurrentScenario(ind);
                SetDefinition(sec15GaussLawController.gaussLawUsage[ind]);

                switch (useScenario.GetTMP_Dropdown().value)
                {
                    case 0:

                        formula.SetTexts("E = λ/(2πεr)");
                        break;

                    case 1:
                        formula.SetTexts("E = q/(4πεr²)");

                        break;

                    case 2:
                        formula.SetTexts("E = 0");

                        break;
                    case 3:
                        formula.SetTexts("E = qr/(4πεR³)");

                        break;
                    case 4:
                        formula.SetTexts("E = σ/(2ε)");

                        break;
                    case 5:
                        formula.SetTexts("E = σ/ε");

                        break;
                }
            });

            // The options are the scenario enum's names in order of their underlying values, so
            // dropdown index n lines up with the nth enum value passed to SetCurrentScenario.
            List<string> scenarioOption = new(Enum.GetNames(typeof(GaussSimulator.Scenario)));
            useScenario.GetTMP_Dropdown().ClearOptions();
            useScenario.GetTMP_Dropdown().AddOptions(scenarioOption);

        }

    }


    /// <summary>
    /// Hides every sub-panel that still exists and resets the right-hand info area. It also hides
    /// the interaction controller when one is assigned.
    /// </summary>
    void SetPanelsOff()
    {
        foreach (var pan in subPanels)
        {
            // Unity's overloaded null check also skips panels that have been destroyed.
            if (pan != null)
            {
                pan.gameObject.SetActive(false);
            }
        }

        ResetUiInfoSectionRight();

        if (uIInteractionController == null)
            return;

        uIInteractionController.gameObject.SetActive(false);

    }

    /// <summary>
    /// The dipole readings are read on every drag event once a sensor sub-button is chosen. Both
    /// sub-buttons add this handler once, and it is removed whenever a section is configured and
    /// when the manager is destroyed.
    /// </summary>
    void UpdateUIValues()
    {
        var uiInfoTextEles = GetCurrentSectionInfoTextFields(2);
        var info0 = uiInfoTextEles[0];
        var info1 = uiInfoTextEles[1];

        // Takes the field intensity from Item1 and the potential from Item2, each read from a
        // separate GetSensorReadings call.
        info0.SetTexts($" Electric Field Intensity {sec6ElectricDipoleController.GetSensorReadings().Item1:F2} N/C");
        info1.SetTexts($" Electric Potential {sec6ElectricDipoleController.GetSensorReadings().Item2:F2} V");

    }





    /// <summary>
    /// Writes a value as a mantissa and a power of ten. Example with 12345: the exponent is
    /// floor(4.09) = 4, the mantissa is 1.2345 and rounds to 1.23, giving "1.23e^4". Likewise
    /// -0.00456 gives "-4.56e^-3". Math.Round rounds halves to even, and 9996 gives "10e^3".
    /// </summary>
    internal static string FormatValue(float value, int sigFigures = 3)
    {
        // Zero is returned early because Log10 of 0 is negative infinity.
        if (value == 0) return "0";

        int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)));
        double mantissa = value / Math.Pow(10, exponent);

        // Round mantissa to desired significant figures
        double rounded = Math.Pow(10, sigFigures - 1);
        mantissa = Math.Round(mantissa * rounded) / rounded;

        return $"{mantissa}e^{exponent}";
    }
}
