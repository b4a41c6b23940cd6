/*
 * Drives a fourteen-section thermodynamics chapter in a Unity UI Toolkit view. A selected section
 * name is turned into an index, and each index has its own routine. That routine sets the camera
 * projection, awaits the swap to a UI resource whose path comes from one format string, calls
 * SetSectionContents, and then wires the named buttons to a component taken from contentSections
 * at the same index. The fields keep the current section's component, and the click lambdas read
 * those fields when a button is pressed. Start must call InitAChapter before anything touches
 * navButtons, sectionNames or root.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Chapter manager built on ChapterUIDocManagerParent, which supplies root, navButtons,
/// sectionNames, contentSections, _pdfDynamicSetup, the camera switches and the content-loading
/// helpers used here. Section indices are zero-based: index 0 is "Section1" and index 13 is
/// "Section 14".
/// </summary>
public class PhysHscPart2Ch1UIDocManager : ChapterUIDocManagerParent
    {
        /// <summary>
        /// Format pattern for every section's UI resource path, with {0} as the only slot. For
        /// example, String.Format with "Refrigerator" gives
        /// "Physics/Part2/Ch1/PhysPart2Ch1Refrigerator". Each ConfigSection routine passes its own
        /// suffix.
        /// </summary>
        public const string UI_RESOURCE_ROOT = "Physics/Part2/Ch1/PhysPart2Ch1{0}";
        /// <summary>
        /// Per-section scene components, each set by its SetSectionNUI from
        /// contentSections[buttonIndex]. The lambdas read these fields when a button is clicked
        /// rather than capturing a local copy. A click therefore reaches whatever component the
        /// field holds at that moment, which is the one from the last time that section was
        /// configured.
        /// </summary>
        private PrincipleOfMeasurementOfTemperature principleOfMeasurementOfTemperature;
        private SystemController systemController;
        private ReversibleAndIrreversibleProcessController reversibleAndIrreversibleProcess;
        private FirstLawOfThermodynamics firstLawOfThermodynamics;
        private HeatEngineEfficiency heatEngineEfficiency;
        private EntropyController entropyController;
        private CarnotCycleController carnotCycleController;
        private SecondLawOfThermodynamics secondLawOfThermodynamics;
        private InternalEnergyController internalEnergyController;
        private RelationAmongHeatInternalEnergyAndWork relationAmongHeatInternalEnergyAndWork;
        private RefrigeratorController refrigeratorController;
        private AdiabaticVsIsothermalCurve adiabaticVsIsothermalCurve;
        private RelativeTemperature relativeTemperature;
        /// <summary>
        /// A second component of section 6, taken from the same content object as
        /// relativeTemperature. The section's pause and reset buttons drive this one, while
        /// relativeTemperature only supplies the definition texts.
        /// </summary>
        private RelationAmongHeatInternalEnergyAndWork relativeTemperatureWork;

        /// <summary>
        /// Unity entry point. InitAChapter runs first so that the inherited lists and root exist
        /// before section 1 is built, the first nav button is highlighted and the nav font sizes
        /// are changed.
        /// </summary>
        void Start()
        {
            InitAChapter();

            // The returned Task is not awaited, so Start goes on to the nav styling while section
            // 1's content may still be loading. Only the button wiring in SetSection1UI waits for
            // the load.
            ConfigSection1(0);

            // prep-up default settings
            navButtons[0].style.backgroundColor = activeNavButtonColor;
            // Indexes navButtons directly up to index 9, so the chapter must have at least ten nav
            // buttons by this point.
            AdjustNavButtonFontSize();
            // The null-conditional call skips the PDF page update when no _pdfDynamicSetup is
            // assigned.
            _pdfDynamicSetup?.UpdatePageInfo(0); // pdf setup
        }

        /// <summary>
        /// Maps a nav button's name to its section routine by its position in sectionNames. A name
        /// that is not found gives -1, which matches no case, so nothing is loaded, but
        /// UpdatePageInfo still receives -1.
        /// </summary>
        protected override void SetASection(string buttonName)
        {
            // The order of sectionNames sets the index, and that index also selects
            // contentSections[index] inside each routine. The two lists must therefore line up.
            var index = sectionNames.IndexOf(buttonName);
            // Each ConfigSection call returns at its first await, so this switch finishes before
            // the section's content and buttons are ready.
            switch (index)
            {
                case 0: // Section1
                    ConfigSection1(index);
                    break;

                case 1: // Section 2
                    ConfigSection2(index);
                    break;

                case 2: // Section 3
                    ConfigSection3(index);
                    break;

                case 3: // Section 4
                    ConfigSection4(index);
                    break;

                case 4: // Section 5
                    ConfigSection5(index);
                    break;

                case 5: // Section 6
                    ConfigSection6(index);
                    break;

                case 6: // Section 7
                    ConfigSection7(index);
                    break;

                case 7: // Section 8
                    ConfigSection8(index);
                    break;

                case 8: // Section 9
                    ConfigSection9(index);
                    break;

                case 9: // Section 10
                    ConfigSection10(index);
                    break;

                case 10: // Section 11
                    ConfigSection11(index);
                    break;

                case 11: // Section 12
                    ConfigSection12(index);
                    break;

                case 12: // Section 13
                    ConfigSection13(index);
                    break;

                case 13: // Section 14
                    ConfigSection14(index);
                    break;
            }

            // Runs right after the switch, without waiting for the chosen section to finish
            // loading.
            _pdfDynamicSetup?.UpdatePageInfo(index); // pdf setup
        }

        /// <summary>
        /// Relative temperature and specific heats (section 6, index 5), shown with an orthographic
        /// camera.
        /// </summary>
        private async Task ConfigSection6(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            // Awaiting the swap before SetSectionContents and SetSection6UI makes the root queries
            // below run against the newly loaded resource.
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "RelativeTemperature"));
            SetSectionContents(buttonIndex);
            SetSection6UI(buttonIndex);
        }

        /// <summary>
        /// Uses two components on one content object: relativeTemperature provides four definition
        /// strings, and relativeTemperatureWork runs the simulation.
        /// </summary>
        private void SetSection6UI(int buttonIndex)
        {
            relativeTemperature = contentSections[buttonIndex].GetComponent<RelativeTemperature>();
            relativeTemperatureWork = contentSections[buttonIndex].GetComponent<RelationAmongHeatInternalEnergyAndWork>();
            // root.Q returns null when no element has the given name. Each name queried here must
            // therefore exist in the loaded resource, or the clicked subscription below throws.
            var definitionLabel = root.Q<Label>("definitionLabel");
            var definitionButton = root.Q<Button>("definitionButton");
            var constantPressureButton = root.Q<Button>("constantPressureButton");
            var constantVolumeButton = root.Q<Button>("constantVolumeButton");
            var cpcvButton = root.Q<Button>("cpcvButton");
            var pauseButton = root.Q<Button>("pauseButton");
            var resetButton = root.Q<Button>("resetButton");

            // The four definition buttons share one label. Each calls ShowHideDefinition on it and
            // then overwrites its text, so the last button pressed decides what it shows.
            definitionButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = relativeTemperature.definition;
            };

            constantPressureButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = relativeTemperature.definition2;
            };

            constantVolumeButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = relativeTemperature.definition3;
            };

            cpcvButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = relativeTemperature.definitionCpCv;
            };

            // The button's caption holds the pause state. "Pause" pauses and switches the caption
            // to "Resume", and "Resume" does the reverse. Any other caption makes a click do
            // nothing.
            pauseButton.clicked += () =>
            {
                if (pauseButton.text == "Pause")
                {
                    pauseButton.text = "Resume";
                    relativeTemperatureWork.PauseSimulation();
                }
                else if (pauseButton.text == "Resume")
                {
                    pauseButton.text = "Pause";
                    relativeTemperatureWork.ResumeSimulation();
                }
            };

            resetButton.clicked += () =>
            {
                pauseButton.text = "Pause"; // reset if the simulation were paused
                relativeTemperatureWork.ResetSimulation();
            };
        }

        /// <summary>
        /// Thermodynamic variables (section 7, index 6) only loads its content. No buttons are
        /// wired and no component field is set.
        /// </summary>
        private async Task ConfigSection7(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "ThermodynamicVariables"));
            SetSectionContents(buttonIndex);
        }

        /// <summary>
        /// Adiabatic versus isothermal curves (section 8, index 7), shown with an orthographic
        /// camera.
        /// </summary>
        private async Task ConfigSection8(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "AdiabaticVsIsothermalCurve"));
            SetSectionContents(buttonIndex);
            SetSection8UI(buttonIndex);
        }

        /// <summary>
        /// Three buttons drive the curve component: one per curve type, plus a reset.
        /// </summary>
        private void SetSection8UI(int buttonIndex)
        {
            adiabaticVsIsothermalCurve = contentSections[buttonIndex].GetComponent<AdiabaticVsIsothermalCurve>();
            var isothermalButton = root.Q<Button>("isothermalButton");
            var adiabaticButton = root.Q<Button>("adiabaticButton");
            var resetButton = root.Q<Button>("resetButton");
            
            // Each curve button calls its Stop method before its Start method on every click,
            // including the first.
            isothermalButton.clicked += () =>
            {
                adiabaticVsIsothermalCurve.StopIsothermalDrawing();
                adiabaticVsIsothermalCurve.StartIsothermalDrawing();
            };
            adiabaticButton.clicked += () =>
            {
                adiabaticVsIsothermalCurve.StopAdiabaticCurveDrawing();
                adiabaticVsIsothermalCurve.StartAdiabaticCurveDrawing();
            };
            // Reset calls ClearLines and then ResetGamma. It does not call either Stop method.
            resetButton.clicked += () =>
            {
                adiabaticVsIsothermalCurve.ClearLines();
                adiabaticVsIsothermalCurve.ResetGamma();
            };
        }

        /// <summary>
        /// Refrigerator (section 13, index 12), shown with an orthographic camera.
        /// </summary>
        private async Task ConfigSection13(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "Refrigerator"));
            SetSectionContents(buttonIndex);
            SetSection13UI(buttonIndex);
        }

        /// <summary>
        /// One button starts, pauses and resumes the animation, and a second resets it.
        /// </summary>
        private void SetSection13UI(int buttonIndex)
        {
            refrigeratorController = contentSections[buttonIndex].GetComponent<RefrigeratorController>();
            var startButton = root.Q<Button>("startButton");
            var resetButton = root.Q<Button>("resetButton");

            // Three-state caption cycle: "Start" runs StartAnimation and shows "Pause"; "Pause"
            // runs PauseAnimation and shows "Resume"; "Resume" runs StartAnimation again and shows
            // "Pause". StartAnimation serves both the first start and every resume.
            startButton.clicked += () =>
            {
                if (startButton.text == "Start")
                {
                    startButton.text = "Pause";
                    refrigeratorController.StartAnimation();
                }
                else if(startButton.text == "Pause")
                {
                    startButton.text = "Resume";
                    refrigeratorController.PauseAnimation();
                }
                else if (startButton.text == "Resume")
                {
                    startButton.text = "Pause";
                    refrigeratorController.StartAnimation();
                }
            };
            // Putting the caption back to "Start" makes the next click take the first branch
            // again.
            resetButton.clicked += () =>
            {
                startButton.text = "Start";
                refrigeratorController.ResetAnimation();
            };
        }

        /// <summary>
        /// Relation among heat, internal energy and work (section 5, index 4), shown with an
        /// orthographic camera. This component type is also the one section 6 uses for its
        /// simulation.
        /// </summary>
        private async Task ConfigSection5(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "RelationAmongHeatInternalEnergyAndWork"));
            SetSectionContents(buttonIndex);
            SetSection5UI(buttonIndex);
        }

        /// <summary>
        /// Same caption-driven pause toggle as section 6, applied to
        /// relationAmongHeatInternalEnergyAndWork.
        /// </summary>
        private void SetSection5UI(int buttonIndex)
        {
            relationAmongHeatInternalEnergyAndWork = contentSections[buttonIndex].GetComponent<RelationAmongHeatInternalEnergyAndWork>();
            var pauseButton = root.Q<Button>("pauseButton");
            var resetButton = root.Q<Button>("resetButton");

            // Clicks act only when the caption reads exactly "Pause" or "Resume".
            pauseButton.clicked += () =>
            {
                if (pauseButton.text == "Pause")
                {
                    pauseButton.text = "Resume";
                    relationAmongHeatInternalEnergyAndWork.PauseSimulation();
                }
                else if (pauseButton.text == "Resume")
                {
                    pauseButton.text = "Pause";
                    relationAmongHeatInternalEnergyAndWork.ResumeSimulation();
                }
            };
            resetButton.clicked += () =>
            {
                // The reset simulation runs again, so the caption goes back to "Pause", as in section 6.
                pauseButton.text = "Pause";
                relationAmongHeatInternalEnergyAndWork.ResetSimulation();
            };
        }

        /// <summary>
        /// Second law of thermodynamics (section 9, index 8), shown with a perspective camera.
        /// </summary>
        private async Task ConfigSection9(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "SecondLawOfThermodynamics"));
            SetSectionContents(buttonIndex);
            SetSection9UI(buttonIndex);
        }

        /// <summary>
        /// Four statement buttons share one label, and a reset button acts on a nested object of
        /// the component.
        /// </summary>
        private void SetSection9UI(int buttonIndex)
        {
            secondLawOfThermodynamics = contentSections[buttonIndex].GetComponent<SecondLawOfThermodynamics>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var carnotsStatementButton = root.Q<Button>("carnotsStatementButton");
            var plancksStatementButton = root.Q<Button>("plancksStatementButton");
            var clausiusStatementButton = root.Q<Button>("clausiusStatementButton");
            var kelvinsStatementButton = root.Q<Button>("kelvinsStatementButton");
            var resetButton = root.Q<Button>("resetButton");

            // Each statement button calls ShowHideDefinition and then sets the label to the
            // matching string field of secondLawOfThermodynamics.
            carnotsStatementButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = secondLawOfThermodynamics.carnotsStatement;
            };

            plancksStatementButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = secondLawOfThermodynamics.plancksStatement;
            };

            clausiusStatementButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = secondLawOfThermodynamics.clausiusStatement;
            };

            kelvinsStatementButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = secondLawOfThermodynamics.kelvinsStatement;
            };

            // Reset reaches through the component's billiardController field and calls ResetBoard.
            // That field must be set on the component in the loaded content.
            resetButton.clicked += () =>
            {
                secondLawOfThermodynamics.billiardController.ResetBoard();
            };
        }

        /// <summary>
        /// Carnot cycle (section 11, index 10), shown with an orthographic camera.
        /// </summary>
        private async Task ConfigSection11(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "CarnotCycle"));
            SetSectionContents(buttonIndex);
            SetSection11UI(buttonIndex);
        }

        /// <summary>
        /// Three definition buttons, the start and reset buttons and the cycle's phase events all
        /// write to one label, so its text is whatever was written last.
        /// </summary>
        private void SetSection11UI(int buttonIndex)
        {
            carnotCycleController = contentSections[buttonIndex].GetComponent<CarnotCycleController>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var startButton = root.Q<Button>("startButton");
            var resetButton = root.Q<Button>("resetButton");
            var heatEngineDefinition = root.Q<Button>("heatEngineDefinition");
            var carnotEngineDefinition = root.Q<Button>("carnotEngineDefinition");
            var carnotCycleDefinition = root.Q<Button>("carnotCycleDefinition");

            // Definition buttons go through ShowHideDefinition before setting text. The start and
            // reset buttons below set the label's visibility directly instead.
            heatEngineDefinition.clicked += () => 
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = carnotCycleController.heatEngineDefinition;
            };

            carnotEngineDefinition.clicked += () => 
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = carnotCycleController.carnotEngineDefinition;
            };

            carnotCycleDefinition.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = carnotCycleController.carnotCycleDefinition;
            };


            // Start sets the label's style to Visible and then starts the simulation, so the phase
            // texts sent through OnPhaseChange are visible.
            startButton.clicked += () => {
                definitionLabel.style.visibility = Visibility.Visible;
                carnotCycleController.StartSimulation();
            };
            
            // Reset sets the label's style to Hidden before resetting the simulation.
            resetButton.clicked += () => {
                definitionLabel.style.visibility = Visibility.Hidden;
                carnotCycleController.ResetSimulation();
            };
            
            // Subscribes to the controller's phase event. While the cycle runs, each phase change
            // replaces the label text, including any definition shown before.
            carnotCycleController.OnPhaseChange += (phase) =>
            {
                switch (phase)
                {
                    case CarnotCycleController.Phase.One:
                        definitionLabel.text = carnotCycleController.step1IsothermalExpansion;
                        break;

                    case CarnotCycleController.Phase.Two:
                        definitionLabel.text = carnotCycleController.step2AdiabaticExpansion;
                        break;

                    case CarnotCycleController.Phase.Three:
                        definitionLabel.text = carnotCycleController.step3IsothermalCompression;
                        break;

                    case CarnotCycleController.Phase.Four:
                        definitionLabel.text = carnotCycleController.step4AdiabaticCompression;
                        break;

                    // Any Phase value other than One to Four shows a fixed fallback text.
                    default:
                        definitionLabel.text = "Unknown Phase!";
                        break;
                }
            };
            
        }

        /// <summary>
        /// Entropy (section 14, index 13), shown with a perspective camera.
        /// </summary>
        private async Task ConfigSection14(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "Entropy"));
            SetSectionContents(buttonIndex);
            SetSection14UI(buttonIndex);
        }

        /// <summary>
        /// One button shows the entropy definition in the shared label.
        /// </summary>
        private void SetSection14UI(int buttonIndex)
        {
            entropyController = contentSections[buttonIndex].GetComponent<EntropyController>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var definitionButton = root.Q<Button>("definitionButton");
            definitionButton.clicked += () =>
            {
                // view entropy
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = entropyController.definition;
            };
        }

        /// <summary>
        /// Heat engine efficiency (section 12, index 11), shown with a perspective camera.
        /// </summary>
        private async Task ConfigSection12(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "HeatEngineEfficiency"));
            SetSectionContents(buttonIndex);
            SetSection12UI(buttonIndex);
        }

        /// <summary>
        /// One button shows the efficiency definition. The label and button names are the same as
        /// in sections 4 and 14, so each resource defines its own elements with those names.
        /// </summary>
        private void SetSection12UI(int buttonIndex)
        {
            heatEngineEfficiency = contentSections[buttonIndex].GetComponent<HeatEngineEfficiency>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var definitionButton = root.Q<Button>("definitionButton");
            definitionButton.clicked += () =>
            {
                // view definition
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = heatEngineEfficiency.definition;
            };
        }

        /// <summary>
        /// First law of thermodynamics (section 2, index 1), shown with an orthographic camera.
        /// </summary>
        private async Task ConfigSection2(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "FirstLawOfThermodynamics"));
            SetSectionContents(buttonIndex);
            SetSection2UI(buttonIndex);
        }

        /// <summary>
        /// Four process-definition buttons share one label. Pause and reset act on the
        /// firstLawOfThermodynamics component.
        /// </summary>
        private void SetSection2UI(int buttonIndex)
        {
            firstLawOfThermodynamics = contentSections[buttonIndex].GetComponent<FirstLawOfThermodynamics>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var isothermalButton = root.Q<Button>("isothermalButton");
            var adiabaticButton = root.Q<Button>("adiabaticButton");
            var isochoricButton = root.Q<Button>("isochoricButton");
            var isobaricButton = root.Q<Button>("isobaricButton");
            var pauseButton = root.Q<Button>("pauseButton");
            var resetButton = root.Q<Button>("resetButton");

            // Each process button calls ShowHideDefinition and then writes the matching definition
            // string from the component.
            isothermalButton.clicked += () =>
            {
                // view isothermal process
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = firstLawOfThermodynamics.isothermalProcessDefinition;
            };
            adiabaticButton.clicked += () =>
            {
                // view adiabatic process
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = firstLawOfThermodynamics.adiabaticProcessDefinition;
            };
            isochoricButton.clicked += () =>
            {
                // view isochoric process
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = firstLawOfThermodynamics.isochoricProcessDefinition;
            };
            isobaricButton.clicked += () =>
            {
                // view isobaric process
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = firstLawOfThermodynamics.isobaricProcessDefinition;
            };
            // Same caption-driven toggle as sections 5 and 6: "Pause" switches to "Resume" and
            // pauses, and "Resume" switches back and resumes.
            pauseButton.clicked += () =>
            {
                if (pauseButton.text == "Pause")
                {
                    pauseButton.text = "Resume";
                    firstLawOfThermodynamics.PauseSimulation();
                }
                else if (pauseButton.text == "Resume")
                {
                    pauseButton.text = "Pause";
                    firstLawOfThermodynamics.ResumeSimulation();
                }
            };
            // Reset calls only ResetSimulation and does not set pauseButton's caption.
            resetButton.clicked += () =>
            {
                firstLawOfThermodynamics.ResetSimulation();
            };
        }

        /// <summary>
        /// Reversible and irreversible processes (section 10, index 9), shown with a perspective
        /// camera.
        /// </summary>
        private async Task ConfigSection10(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "ReversibleAndIrreversibleProcess"));
            SetSectionContents(buttonIndex);
            SetSection10UI(buttonIndex);
        }

        /// <summary>
        /// Each process button updates the label and also tells the component which process to
        /// show. Reset acts on a nested controller.
        /// </summary>
        private void SetSection10UI(int buttonIndex)
        {
            reversibleAndIrreversibleProcess = contentSections[buttonIndex].GetComponent<ReversibleAndIrreversibleProcessController>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var reversibleButton = root.Q<Button>("reversibleButton");
            var irreversibleButton = root.Q<Button>("irreversibleButton");
            var resetButton = root.Q<Button>("resetButton");

            // The definition text is set before ShowReversibleProcess is called, and the
            // irreversible button follows the same order.
            reversibleButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = reversibleAndIrreversibleProcess.reversibleProcessDefinition;
                reversibleAndIrreversibleProcess.ShowReversibleProcess();
            };
            irreversibleButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = reversibleAndIrreversibleProcess.irreversibleProcessDefinition;
                reversibleAndIrreversibleProcess.ShowIrreversibleProcess();
            };
            // Reset goes through the component's SlidingFrictionController property and only calls
            // ResetStaticFrictionObjPosition.
            resetButton.clicked += () =>
            {
                reversibleAndIrreversibleProcess.SlidingFrictionController.ResetStaticFrictionObjPosition();
            };
        }

        /// <summary>
        /// Internal energy (section 4, index 3), shown with a perspective camera.
        /// </summary>
        private async Task ConfigSection4(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "InternalEnergy"));
            SetSectionContents(buttonIndex);
            SetSection4UI(buttonIndex);
        }

        /// <summary>
        /// One definition button writes internalEnergyController.definition into the shared label.
        /// </summary>
        private void SetSection4UI(int buttonIndex)
        {
            internalEnergyController = contentSections[buttonIndex].GetComponent<InternalEnergyController>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var definitionButton = root.Q<Button>("definitionButton");
            definitionButton.clicked += () =>
            {
                // view internal energy
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = internalEnergyController.definition;
            };
        }

        /// <summary>
        /// Systems (section 3, index 2), shown with a perspective camera.
        /// </summary>
        private async Task ConfigSection3(int buttonIndex)
        {
            SetMainCameraToPerspective();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "System"));
            SetSectionContents(buttonIndex);
            SetSection3UI(buttonIndex);
        }

        /// <summary>
        /// Four buttons write the general, open, closed and isolated system definitions from
        /// systemController into one label. The element name "isolatedSytemButton" must match the
        /// resource exactly as written.
        /// </summary>
        private void SetSection3UI(int index)
        {
            systemController = contentSections[index].GetComponent<SystemController>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var definitionButton = root.Q<Button>("definitionButton");
            var openSystemButton = root.Q<Button>("openSystemButton");
            var closedSystemButton = root.Q<Button>("closedSystemButton");
            var isolatedSytemButton = root.Q<Button>("isolatedSytemButton");

            definitionButton.clicked += () => 
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = systemController.systemDefinition;
            };

            openSystemButton.clicked += () => 
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = systemController.openSystemDefinition;
            };

            closedSystemButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = systemController.closedSystemDefinition;
            };

            isolatedSytemButton.clicked += () =>
            {
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = systemController.isolatedSystemDefinition;
            };
            
        }

        /// <summary>
        /// Principle of measurement of temperature (section 1, index 0). Start calls this without
        /// awaiting it. It begins with an orthographic camera, and its buttons then switch the
        /// projection per topic.
        /// </summary>
        private async Task ConfigSection1(int buttonIndex)
        {
            SetMainCameraToOrthographic();
            await ReplaceContentsAsync(String.Format(UI_RESOURCE_ROOT, "Principle"));
            SetSectionContents(buttonIndex);
            SetSection1UI(buttonIndex);
        }

        /// <summary>
        /// Sixteen topic buttons follow the same four steps: set the camera projection, call
        /// ShowHideDefinition, write the topic's definition string, and call the component's method
        /// for that topic.
        /// </summary>
        private void SetSection1UI(int buttonIndex)
        {
            principleOfMeasurementOfTemperature = contentSections[buttonIndex].GetComponent<PrincipleOfMeasurementOfTemperature>();
            var definitionLabel = root.Q<Label>("definitionLabel");
            var thermalEquilibriumButton = root.Q<Button>("thermalEquilibriumButton");
            var thermometerButton = root.Q<Button>("thermometerButton");
            var zeroLawButton = root.Q<Button>("zeroLawButton");
            var heatMeterButton = root.Q<Button>("heatMeterButton");
            var thermoplasticMaterialButton = root.Q<Button>("thermoplasticMaterialButton");
            var temperatureScaleButton = root.Q<Button>("temperatureScaleButton");
            var lowerFixedPointButton = root.Q<Button>("lowerFixedPointButton");
            var upperFixedPointButton = root.Q<Button>("upperFixedPointButton");
            var mercuryThermometerButton = root.Q<Button>("mercuryThermometerButton");
            var resistanceThermometerButton = root.Q<Button>("resistanceThermometerButton");
            var clinicalThermometerButton = root.Q<Button>("clinicalThermometerButton");
            var tripplePointButton = root.Q<Button>("tripplePointButton");
            var waterTripplePointButton = root.Q<Button>("waterTripplePointButton");
            var kelvinButton = root.Q<Button>("kelvinButton");
            var absoluteScaleButton = root.Q<Button>("absoluteScaleButton");
            var internationalScaleButton = root.Q<Button>("internationalScaleButton");
            
            // Projection per topic: mercury thermometer, temperature scale, thermal equilibrium
            // and zeroth law switch to orthographic, and the other twelve switch to perspective.
            // The camera is changed before the component method runs.
            internationalScaleButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.internationalScaleDefinition;
                principleOfMeasurementOfTemperature.InternationalScale();

            };

            absoluteScaleButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.absoluteScaleDefinition;
                principleOfMeasurementOfTemperature.AbsoluteScale();

            };

            kelvinButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.kelvinDefinition;
                principleOfMeasurementOfTemperature.KelvinScale();

            };

            waterTripplePointButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.waterTripplePointDefinition;
                principleOfMeasurementOfTemperature.WaterTripplePoint();

            };

            tripplePointButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.tripplePointDefinition;
                principleOfMeasurementOfTemperature.TripplePoint();

            };

            clinicalThermometerButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.clinicalThermometerDefinition;
                principleOfMeasurementOfTemperature.ClinicalThermometer();

            };

            resistanceThermometerButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.resistanceThermometerDefinition;
                principleOfMeasurementOfTemperature.ResistanceThermometer();

            };

            // One of the four orthographic topics, unlike the perspective buttons around it.
            mercuryThermometerButton.clicked += () =>
            {
                SetMainCameraToOrthographic();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.mercuryThermometerDefinition;
                principleOfMeasurementOfTemperature.MercuryThermometer();

            };

            upperFixedPointButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.upperFixedPointDefinition;
                principleOfMeasurementOfTemperature.UpperFixedPoint();

            };

            lowerFixedPointButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.lowerFixedPointDefinition;
                principleOfMeasurementOfTemperature.LowerFixedPoint();

            };

            temperatureScaleButton.clicked += () =>
            {
                SetMainCameraToOrthographic();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.temperatureScaleDefinition;
                principleOfMeasurementOfTemperature.TemperatureScale();

            };

            thermoplasticMaterialButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.thermoplasticMaterialDefinition;
                principleOfMeasurementOfTemperature.ThermoplasticMaterial();

            };

            thermalEquilibriumButton.clicked += () =>
            {
                SetMainCameraToOrthographic();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.thermalEquilibriumDefinition;
                principleOfMeasurementOfTemperature.ThermalEquilibrium();

            };

            thermometerButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.thermometerDefinition;
                principleOfMeasurementOfTemperature.Thermometers();

            };

            zeroLawButton.clicked += () =>
            {
                SetMainCameraToOrthographic();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.zeroLawDefinition;
                principleOfMeasurementOfTemperature.ZerothLawOfThermodynamics();

            };

            heatMeterButton.clicked += () =>
            {
                SetMainCameraToPerspective();
                ShowHideDefinition(definitionLabel);
                definitionLabel.text = principleOfMeasurementOfTemperature.heatMeterDefinition;
                principleOfMeasurementOfTemperature.HeatMeter();

            };
        }

        /// <summary>
        /// Sets a 24 font size on nav buttons 1, 4, 6, 7 and 9, which are the buttons for sections
        /// 2, 5, 7, 8 and 10. The other buttons keep their existing size.
        /// </summary>
        private void AdjustNavButtonFontSize()
        {
            navButtons[1].style.fontSize = 24;
            navButtons[4].style.fontSize = 24;
            navButtons[6].style.fontSize = 24;
            navButtons[7].style.fontSize = 24;
            navButtons[9].style.fontSize = 24;
        }
    }
