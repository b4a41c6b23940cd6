using UnityEngine;

/// <summary>
/// Puts an arrowhead instance at the last point of a LineRenderer every frame and keeps a label
/// canvas beside it, both turned to follow the final segment.
/// </summary>
public class LineWithArrows : MonoBehaviour
{
    // Reference to the LineRenderer component
    public LineRenderer lineRenderer;

    // Prefab for the arrow
    public GameObject arrowPrefab;

    public Color vectorColor;

    private GameObject arrowInstance;
    private SpriteRenderer arrowSprite;
    private LineRendererControllerr _vector;
    public GameObject _canvas;


    void Start()
    {
        // Tints the sprite on the prefab asset before instantiating, so the copy made below
        // carries the color.
        arrowSprite = arrowPrefab.GetComponentInChildren<SpriteRenderer>();
        // Needs a LineRendererControllerr on this object or a parent; without one the color lookup
        // below throws.
        _vector = GetComponentInParent<LineRendererControllerr>();
        vectorColor = _vector.vectorColor;
        arrowSprite.color = vectorColor;

        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>(); // Fallback in case this script is attached to the same GameObject
        }

        if (arrowPrefab != null)
        {
            // Parenting to the line's object keeps the arrow in that hierarchy, though its world
            // position is set each frame.
            arrowInstance = Instantiate(arrowPrefab, lineRenderer.gameObject.transform);
            arrowInstance.SetActive(false); // Start with arrow inactive
        }
    }

    void Update()
    {
        // Draw a line with an arrow at the end
        DrawLineWithArrow();
    }

    void DrawLineWithArrow()
    {
        // Ensure we have at least two points to draw a line and direction
        if (lineRenderer.positionCount < 2 || arrowInstance == null)
            return;

        // Get the last two points of the LineRenderer
        Vector3 start = lineRenderer.GetPosition(lineRenderer.positionCount - 2);
        Vector3 end = lineRenderer.GetPosition(lineRenderer.positionCount - 1);

        // Set the position of the arrow at the end of the line
        arrowInstance.transform.position = end;

        // Label offset from the tip in world units, e.g. tip (2,3,0) puts the canvas at
        // (3.75,3.5,1).
        _canvas.transform.position = end + new Vector3(1.75f, 0.5f, 1);

        // Calculate the direction of the arrow (from start to end)
        Vector3 direction = (end - start).normalized;

        // Rotate the arrow to point in the direction of the line
        arrowInstance.transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);


        // LookRotation with forward fixed on +Z turns the local up axis toward the segment, a
        // 2D-style heading in the XY plane.
        _canvas.transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);

        // Make sure the arrow is visible (in case it was hidden earlier)
        if (!arrowInstance.activeSelf)
        {
            arrowInstance.SetActive(true);
        }
    }
}
