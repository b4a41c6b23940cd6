/*
 * Zooms a Cinemachine camera from three buttons by dividing the lens's starting orthographic size
 * by currentZoom. It also holds helpers that draw a debug grid with axes and build TextMeshPro
 * axis labels keyed by integer grid position under an AxisLabels child. UpdateAxisValues relabels
 * those entries as position divided by zoom.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InfiniteZoomGrids : MonoBehaviour
{
    [Header("Grid Settings")]
    public float minZoom = 0.5f;
    public float maxZoom = 2f;
    /// <summary>
    /// This is the zoom factor the camera divides by: 2 halves the orthographic size and 0.5
    /// doubles it.
    /// </summary>
    public float currentZoom = 1f;
    public float zoomStep = 0.1f;
    public int gridSize = 10;
    public float gridSpacing = 1f;
    public float axisThickness = 2f;
    public float markingThickness = 1f;

    [Header("Visual Settings")]
    public Color gridColor = new Color(0.5f, 0.5f, 0.5f, 0.3f);
    public Color axisColor = Color.black;
    public Color textColor = Color.black;
    public float fontSize = 0.3f;

    [Header("UI References")]
    public Button zoomInButton;
    public Button zoomOutButton;
    public Button resetButton;

    [SerializeField] private CinemachineCamera virtualCamera;
    /// <summary>
    /// Keys run from -gridSize to gridSize and skip 0, and UpdateAxisValues rebuilds each label's
    /// text from its key.
    /// </summary>
    private Dictionary<int, TextMeshPro> xAxisLabels = new Dictionary<int, TextMeshPro>();
    private Dictionary<int, TextMeshPro> yAxisLabels = new Dictionary<int, TextMeshPro>();
    private GameObject axisLabelsParent;
    /// <summary>
    /// This is captured in Start and is the base that every zoom divides, but it is set only if a
    /// camera was found.
    /// </summary>
    private float initialOrthoSize;


    void Start()
    {
        // This replaces any Inspector reference with the first CinemachineCamera found.
        virtualCamera = FindObjectOfType<CinemachineCamera>();
        if (virtualCamera != null)
        {
            initialOrthoSize = virtualCamera.Lens.OrthographicSize;
        }

        zoomInButton.onClick.AddListener(() => { ZoomIn(); });
        zoomOutButton.onClick.AddListener(ZoomOut);
        resetButton.onClick.AddListener(ResetZoom);

        // All labels are parented under this node, so they follow this object.
        axisLabelsParent = new GameObject("AxisLabels");
        axisLabelsParent.transform.SetParent(transform);
    }

    void Update()
    {
    }

    void DrawGrid()
    {
        Debug.DrawLine(new Vector3(-gridSize, 0, 0), new Vector3(gridSize, 0, 0), axisColor);
        Debug.DrawLine(new Vector3(0, -gridSize, 0), new Vector3(0, gridSize, 0), axisColor);

        // For each x the inner loop visits every y, so lines are redrawn many times; with gridSize
        // 10 and spacing 1 that is 21 × 21 passes. The zero lines are skipped because the axes are
        // drawn above in axisColor.
        for (float x = -gridSize; x <= gridSize; x += gridSpacing)
        {
            for (float y = -gridSize; y <= gridSize; y += gridSpacing)
            {
                if (x != 0)
                {
                    Debug.DrawLine(new Vector3(x, -gridSize, 0), new Vector3(x, gridSize, 0), gridColor);
                }
                if (y != 0)
                {
                    Debug.DrawLine(new Vector3(-gridSize, y, 0), new Vector3(gridSize, y, 0), gridColor);
                }
            }
        }
    }

    void CreateAxisLabels()
    {
        for (int i = -gridSize; i <= gridSize; i++)
        {
            if (i != 0)
            {
                TextMeshPro xLabel = CreateLabel($"{i}", new Vector3(i, -0.3f, 0), axisLabelsParent.transform);
                xAxisLabels[i] = xLabel;

                TextMeshPro yLabel = CreateLabel($"{i}", new Vector3(-0.3f, i, 0), axisLabelsParent.transform);
                yAxisLabels[i] = yLabel;
            }
        }
    }

    TextMeshPro CreateLabel(string text, Vector3 position, Transform parent, bool isOrigin = false)
    {
        GameObject labelObject = new GameObject("Label_" + text);
        labelObject.transform.SetParent(parent);
        labelObject.transform.localPosition = position;

        TextMeshPro tmp = labelObject.AddComponent<TextMeshPro>();
        tmp.text = text;
        tmp.fontSize = fontSize;
        tmp.color = textColor;
        tmp.alignment = TextAlignmentOptions.Center;
        tmp.rectTransform.sizeDelta = new Vector2(1, 1);

        // Anything left of the origin right-aligns: the x label for -3 at (-3, -0.3), and every y
        // label, since they all sit at x = -0.3.
        if (!isOrigin && position.x < 0)
        {
            tmp.alignment = TextAlignmentOptions.Right;
        }

        return tmp;
    }

    void UpdateAxisValues()
    {
        foreach (var kvp in xAxisLabels)
        {
            int gridPos = kvp.Key;
            TextMeshPro label = kvp.Value;

            // This is float division of the key by the zoom: key 4 shows 2.0 at zoom 2 and 8.0 at
            // zoom 0.5.
            float displayValue = gridPos / currentZoom; // Just shows the coefficient
            label.text = $"{displayValue:F1}";
        }

        foreach (var kvp in yAxisLabels)
        {
            int gridPos = kvp.Key;
            TextMeshPro label = kvp.Value; 

            float displayValue = gridPos / currentZoom; // Just shows the coefficient
            label.text = $"{displayValue:F1}";
        }
    }

    public void ZoomIn()
    {
        // The limit is tested before stepping, so the zoom can overshoot by up to one step; for
        // example 1.95 + 0.1 gives 2.05.
        if (currentZoom < maxZoom)
        {
            currentZoom += zoomStep;
            UpdateCameraZoom();
        }
    }

    public void ZoomOut()
    {
        if (currentZoom > minZoom)
        {
            currentZoom -= zoomStep;
            UpdateCameraZoom();
        }
    }

    public void ResetZoom()
    {
        currentZoom = 1f;
        UpdateCameraZoom();
    }

    void UpdateCameraZoom()
    {
        // For example, an initial size of 5 at zoom 1.25 gives an orthographic size of 4.
        virtualCamera.Lens.OrthographicSize = initialOrthoSize / currentZoom;
    }
}
