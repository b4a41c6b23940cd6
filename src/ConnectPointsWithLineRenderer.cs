using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws one separate segment from each listed point to a shared target, redrawn every frame so
/// moving points are followed.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class ConnectPointsWithLineRenderer : MonoBehaviour
{
    public Transform targetPoint; // The point to connect the other points to
    private LineRenderer lineRenderer;
    private Material lineMaterial; // Made once, so redrawing every frame allocates no material
    public Color vectorColor;

    public List<Transform> pointsToConnect = new List<Transform>();


    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>(); // Get the LineRenderer component
        // Ensure there are points to connect and a target point
        if (targetPoint == null || pointsToConnect.Count == 0)
        {
            Debug.LogError("Please assign a target point and points to connect.");
            return;
        }

        // Set the number of points in the LineRenderer (2 points per connection: start point and target point)
        lineRenderer.positionCount = pointsToConnect.Count * 2;

        // Draw the lines from the points to the target point
        DrawLines();
    }

    /// <summary>
    /// Uses localPosition, so the line only lines up with the points when they share a parent frame
    /// with this LineRenderer's space settings.
    /// </summary>
    void DrawLines()
    {
        // Loop through all points to connect
        for (int i = 0; i < pointsToConnect.Count; i++)
        {
            // Set the width of the lines (you can change the value to adjust the thickness of the line)
            lineRenderer.startWidth = 0.1f; // Start width
            lineRenderer.endWidth = 0.1f;   // End width

            // Optionally, set the material of the LineRenderer to create a visible line
            if (lineMaterial == null) lineRenderer.material = lineMaterial = new Material(Shader.Find("Sprites/Default")); // Edit color or material as needed

            lineRenderer.startColor = vectorColor;
            lineRenderer.endColor = vectorColor;

            // Set the position of the line vertices (start and end points)
            // The first point is the current point from the list, and the second point is the target point
            lineRenderer.SetPosition(i * 2, pointsToConnect[i].localPosition);     // Set the position of the start point
            lineRenderer.SetPosition(i * 2 + 1, targetPoint.localPosition);        // Set the position of the target point
        }
    }

    /// <summary>
    /// When Start returned early, positionCount stays unchanged and SetPosition is called out of
    /// range or on a null target.
    /// </summary>
    void Update()
    {
        // If the points or target point move, update the lines dynamically
        DrawLines(); // Draw the lines dynamically
    }
}
