using TMPro;
using UnityEngine;

/// <summary>
/// A vector drawn from one handle to the other: sphere1 is its tail and sphere2 its head. Pressing the left button on a
/// handle drags it with the pointer; the line and the coordinate label follow. The label's dimension is shared by every
/// vector and saved under the same "DisplayDimension" key as VectorPoint's.
/// </summary>
public class LineRendererControllerr : MonoBehaviour
{
    public Transform sphere1;
    public Transform sphere2;
    public LineRenderer lineRenderer;
    public TMP_Text coordinateText;
    public Color vectorColor = Color.red;

    /// <summary>
    /// When false, a dragged handle keeps its z, so the vector can only change within its plane.
    /// </summary>
    public bool allowZ;

    const string DisplayDimensionKey = "DisplayDimension";
    private static int displayDimension = 2;
    private Transform dragged;

    private void Awake()
    {
        displayDimension = PlayerPrefs.GetInt(DisplayDimensionKey, 2);
    }

    private void Start()
    {
        Redraw();
    }

    private void Update()
    {
        HandleDragging();
        Redraw();
    }

    private void HandleDragging()
    {
        Camera cam = Camera.main;
        if (cam == null) return;

        if (Input.GetMouseButtonDown(0) && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            dragged = hit.collider.transform == sphere1 || hit.collider.transform == sphere2 ? hit.collider.transform : null;
        }
        if (Input.GetMouseButtonUp(0))
        {
            dragged = null;
        }
        if (dragged == null) return;

        // The handle stays at its depth from the camera, under the pointer.
        float depth = cam.WorldToScreenPoint(dragged.position).z;
        Vector3 point = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depth));
        if (!allowZ) point.z = dragged.position.z;
        dragged.position = point;
    }

    /// <summary>
    /// The vector from the tail to the head.
    /// </summary>
    public Vector3 GetVector() => sphere2.position - sphere1.position;

    public void SetVector(Vector3 start, Vector3 end)
    {
        sphere1.position = start;
        sphere2.position = end;
        Redraw();
    }

    private void Redraw()
    {
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, sphere1.position);
        lineRenderer.SetPosition(1, sphere2.position);
        lineRenderer.startColor = vectorColor;
        lineRenderer.endColor = vectorColor;
        UpdateCoordinateText();
    }

    /// <summary>
    /// Also saved, so the chosen dimension is read back when the next vectors wake.
    /// </summary>
    public static void SetGlobalDisplayDimension(int dimension)
    {
        displayDimension = dimension;
        PlayerPrefs.SetInt(DisplayDimensionKey, displayDimension);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows the vector's components in F1: "(x)", "(x, y)" or "(x, y, z)" by the shared dimension.
    /// </summary>
    public void UpdateCoordinateText()
    {
        Vector3 v = GetVector();
        switch (displayDimension)
        {
            case 1:
                coordinateText.text = $"({v.x:F1})";
                break;
            case 2:
                coordinateText.text = $"({v.x:F1}, {v.y:F1})";
                break;
            case 3:
                coordinateText.text = $"({v.x:F1}, {v.y:F1}, {v.z:F1})";
                break;
        }
    }
}
