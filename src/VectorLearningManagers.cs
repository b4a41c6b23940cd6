/*
 * Holds a list of vector lessons with per-dimension support flags and redraws a visualization
 * under vectorVisualizerContainer when the chosen dimension changes. Start appends four built-in
 * lessons to the serialized list and wires three toggles to SetDimension. A redraw happens only
 * when currentLessonIndex points into the list and that lesson supports the current dimension. It
 * then clears the container and picks a builder by matching lessonName against fixed strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VectorLearningManagers : MonoBehaviour
{
    [System.Serializable]
    public class VectorLesson
    {
        public string lessonName;
        public string description;
        public bool supports1D;
        public bool supports2D;
        public bool supports3D;
    }

    [Header("Vector Lessons")]
    public List<VectorLesson> vectorLessons = new List<VectorLesson>();

    [Header("UI References")]
    public Toggle dimension1Toggle;
    public Toggle dimension2Toggle;
    public Toggle dimension3Toggle;

    public Transform vectorVisualizerContainer;

    private int currentDimension = 2;  // Default to 2D
    /// <summary>
    /// -1 means no lesson is active, which makes UpdateVectorVisualization return without drawing.
    /// </summary>
    private int currentLessonIndex = -1;

    public GameObject lessonButtonPrefab;

    void Start()
    {
        InitializeLessons();
        SetupDimensionToggles();
    }

    /// <summary>
    /// Adds rather than replaces, so lessons set in the Inspector stay first in the list and these
    /// four follow them, shifting their indexes by the count already present.
    /// </summary>
    void InitializeLessons()
    {
        // Define the vector learning lessons with dimension support
        vectorLessons.Add(new VectorLesson {
            lessonName = "Basic Vector",
            description = "Learn about single vector representation",
            supports1D = true,
            supports2D = true,
            supports3D = true
        });

        vectorLessons.Add(new VectorLesson {
            lessonName = "Vector Addition",
            description = "Add vectors in different dimensions (A + B)",
            supports1D = true,
            supports2D = true,
            supports3D = true
        });

        vectorLessons.Add(new VectorLesson {
            lessonName = "Triangle Method",
            description = "Visualize vector addition using triangles",
            supports1D = false,  // Triangle method less applicable in 1D
            supports2D = true,
            supports3D = true
        });

        vectorLessons.Add(new VectorLesson {
            lessonName = "Dot Product",
            description = "A·B = |A||B|cos(θ)",
            supports1D = true,
            supports2D = true,
            supports3D = true
        });
    }

    void SetupDimensionToggles()
    {
        // Only a change to true calls SetDimension; switching a toggle off leaves the dimension as
        // it was.
        dimension1Toggle.onValueChanged.AddListener((value) => { if (value) SetDimension(1); });
        dimension2Toggle.onValueChanged.AddListener((value) => { if (value) SetDimension(2); });
        dimension3Toggle.onValueChanged.AddListener((value) => { if (value) SetDimension(3); });
    }

    public void SetDimension(int dimension)
    {
        currentDimension = dimension;
        UpdateVectorVisualization();
    }

    void UpdateVectorVisualization()
    {
        // Only update if a lesson is currently active
        if (currentLessonIndex < 0 || currentLessonIndex >= vectorLessons.Count)
            return;

        // Any dimension other than 1 or 2 is checked against supports3D in the test below.
        VectorLesson currentLesson = vectorLessons[currentLessonIndex];

        // Validate dimension support for current lesson
        bool isDimensionSupported =
            currentDimension == 1 ? currentLesson.supports1D :
            currentDimension == 2 ? currentLesson.supports2D :
            currentLesson.supports3D;

        // A rejected dimension leaves the previous visualization in the container untouched; for
        // example, picking 1D on Triangle Method only logs a warning.
        if (!isDimensionSupported)
        {
            Debug.LogWarning($"Lesson {currentLesson.lessonName} doesn't support {currentDimension}D visualization");
            return;
        }

        UpdateVisualization(currentLesson);
    }

    private void UpdateVisualization(VectorLesson lesson)
    {
        // Destroy takes effect at the end of the frame, so the old children are still present
        // while the new visualization is built.
        foreach (Transform child in vectorVisualizerContainer)
        {
            Destroy(child.gameObject);
        }

        // Dispatch is by exact lessonName text, so renaming a lesson in InitializeLessons or the
        // Inspector sends it to the default warning branch.
        switch (lesson.lessonName)
        {
            case "Basic Vector":
                CreateBasicVectorVisualization();
                break;
            case "Vector Addition":
                CreateVectorAdditionVisualization();
                break;
            case "Triangle Method":
                CreateTriangleMethodVisualization();
                break;
            case "Dot Product":
                CreateDotProductVisualization();
                break;
            default:
                Debug.LogWarning($"Visualization not implemented for lesson: {lesson.lessonName}");
                break;
        }
    }

    void CreateBasicVectorVisualization()
    {
        GameObject vectorArrow = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        vectorArrow.transform.SetParent(vectorVisualizerContainer);

        // Each case thins the cylinder on X and Z and sets its world rotation: 90 degrees about Z
        // lays its axis along the X line, 45 about Z tilts it within the XY plane, and 45 on every
        // axis also lifts it out of that plane. A dimension outside 1 to 3 leaves the default
        // upright, unscaled cylinder.
        switch (currentDimension)
        {
            case 1:
                vectorArrow.transform.localScale = new Vector3(0.1f, 1, 0.1f);
                vectorArrow.transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case 2:
                vectorArrow.transform.localScale = new Vector3(0.1f, 1, 0.1f);
                vectorArrow.transform.rotation = Quaternion.Euler(0, 0, 45);
                break;
            case 3:
                vectorArrow.transform.localScale = new Vector3(0.1f, 1, 0.1f);
                vectorArrow.transform.rotation = Quaternion.Euler(45, 45, 45);
                break;
        }
    }

    void CreateVectorAdditionVisualization()
    {
    }

    void CreateTriangleMethodVisualization()
    {
    }

    void CreateDotProductVisualization()
    {
    }
}
