/*
 * Drives a menu of lessons and a panel where the user types a vector's components. Start shows
 * only the main menu, attaches input sanitizers, builds one button per serialized lesson, and
 * wires the dimension toggles. Choosing a lesson switches panels and creates a VectorVisualizer on
 * first use, reusing it afterwards. UpdateVector then reads the fields, drops components beyond
 * the chosen dimension and passes the vector on.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VectorUIManagers : MonoBehaviour
{
    /// <summary>
    /// Uses the nested VectorLesson class declared at the bottom of this class, not the one inside
    /// VectorLearningManagers.
    /// </summary>
    public List<VectorLesson> vectorLessons = new List<VectorLesson>();

    [Header("Main UI Elements")]
    public GameObject mainMenuPanel;
    public GameObject lessonPanel;
    public GameObject vectorControlPanel;
    
    [Header("Vector Input Controls")]
    public TMP_InputField xInput;
    public TMP_InputField yInput;
    public TMP_InputField zInput;
    public GameObject zInputContainer;
    
    [Header("Dimension Controls")]
    public ToggleGroup dimensionToggles;
    public Toggle toggle1D;
    public Toggle toggle2D; 
    public Toggle toggle3D;
    
    [Header("Lesson Grid")]
    public Transform lessonGridContainer;
    public GameObject lessonButtonPrefab;

    [Header("Visual Feedback")]
    public TextMeshProUGUI resultText;
    public TextMeshProUGUI descriptionText;

    private VectorVisualizer currentVisualizer;

    void Start()
    {
        InitializeUI();
        SetupLessons();
        SetupDimensionControls();
    }

    void InitializeUI()
    {
        mainMenuPanel.SetActive(true);
        lessonPanel.SetActive(false);
        vectorControlPanel.SetActive(false);
        
        SetupInputFields();
    }

    void SetupInputFields()
    {
        // Listeners go on before the defaults below are set, so each "0" also passes through
        // SanitizeInput.
        xInput.onValueChanged.AddListener((value) => SanitizeInput(value, xInput));
        yInput.onValueChanged.AddListener((value) => SanitizeInput(value, yInput));
        zInput.onValueChanged.AddListener((value) => SanitizeInput(value, zInput));
        
        // Initialize with default values
        xInput.text = "0";
        yInput.text = "0";
        zInput.text = "0";
    }

    void SetupLessons()
    {
        foreach (var lesson in vectorLessons)
        {
            GameObject lessonButton = Instantiate(lessonButtonPrefab, lessonGridContainer);
            Button button = lessonButton.GetComponent<Button>();
            TextMeshProUGUI text = lessonButton.GetComponentInChildren<TextMeshProUGUI>();
            Image background = lessonButton.GetComponent<Image>();

            text.text = lesson.name;
            background.color = lesson.themeColor;
            
            // The foreach variable is fresh on each pass in C#, so every button's handler loads
            // its own lesson.
            button.onClick.AddListener(() => LoadLesson(lesson));
        }
    }

    void SetupDimensionControls()
    {
        toggle1D.onValueChanged.AddListener((isOn) => { if (isOn) UpdateDimension(1); });
        toggle2D.onValueChanged.AddListener((isOn) => { if (isOn) UpdateDimension(2); });
        toggle3D.onValueChanged.AddListener((isOn) => { if (isOn) UpdateDimension(3); });

        // If toggle2D was off, this raises its listener and UpdateDimension(2) runs; no visualizer
        // exists yet, so only the input rows change.
        toggle2D.isOn = true;
    }

    void UpdateDimension(int dimension)
    {
        // Hides the y field's parent object in 1D and shows it for 2D and 3D; the z container is
        // shown only in 3D.
        yInput.transform.parent.gameObject.SetActive(dimension >= 2);
        zInputContainer.SetActive(dimension == 3);
        
        if (currentVisualizer != null)
        {
            currentVisualizer.UpdateDimension(dimension);
        }
    }

    public void LoadLesson(VectorLesson lesson)
    {
        mainMenuPanel.SetActive(false);
        lessonPanel.SetActive(true);
        vectorControlPanel.SetActive(true);

        descriptionText.text = lesson.description;

        // The visualizer is created once and kept across lessons and returns to the menu;
        // InitializeForLesson runs on every load.
        if (currentVisualizer == null)
        {
            GameObject visualizerObj = new GameObject("VectorVisualizer");
            currentVisualizer = visualizerObj.AddComponent<VectorVisualizer>();
        }

        currentVisualizer.InitializeForLesson(lesson.name);
    }

    public void ReturnToMainMenu()
    {
        mainMenuPanel.SetActive(true);
        lessonPanel.SetActive(false);
        vectorControlPanel.SetActive(false);
    }

    public void UpdateVector()
    {
        if (currentVisualizer == null) return;
        
        // Unparsable text becomes 0; float.TryParse uses the current culture's number format.
        float x = float.TryParse(xInput.text, out float xVal) ? xVal : 0;
        float y = float.TryParse(yInput.text, out float yVal) ? yVal : 0;
        float z = float.TryParse(zInput.text, out float zVal) ? zVal : 0;

        // Only use values based on current dimension
        if (!toggle2D.isOn && !toggle3D.isOn) y = 0;
        // With 2D on and fields "1.5", "abc", "7": x is 1.5, y falls back to 0, and z is dropped,
        // giving (1.5, 0, 0).
        if (!toggle3D.isOn) z = 0;

        Vector3 vector = new Vector3(x, y, z);
        currentVisualizer.UpdateVector(vector);
    }

    internal static void SanitizeInput(string value, TMP_InputField inputField)
    {
        // Empty text and a lone "-" are allowed so the user can clear a field or start a negative
        // number while typing; any other entry that fails to parse is replaced by "0".
        if (string.IsNullOrEmpty(value) || value == "-") return;
        if (!float.TryParse(value, out _))
        {
            // Writing the text raises onValueChanged again with "0", which parses and ends the
            // cycle; "12a" becomes "0" this way.
            inputField.text = "0";
        }
    }

    [System.Serializable]
    public class VectorLesson
    {
        public string name;
        public string description;
        public Sprite icon;
        public Color themeColor = Color.blue;
    }
}
