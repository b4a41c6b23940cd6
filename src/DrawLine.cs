using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public float thresholdToDraw = 0.1f;
    private LineRenderer lineRenderer;

    private Vector2 previousPosition;

    private Camera mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        lineRenderer = GetComponent<LineRenderer>();
        previousPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Adds a point while the left button is held and the pointer has moved more than
        // thresholdToDraw in world units. For example, with 0.1 a move of 0.05 adds nothing and
        // 0.15 adds one point.
        if (Input.GetMouseButton(0))
        {
            // Only x and y are kept from the world point, so all points lie in the z = 0 plane.
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Increment the position count and update the line's position
            if (Vector2.Distance(mousePosition, previousPosition) > thresholdToDraw)
            {
                // positionCount starts at the LineRenderer's own count, so any points it already
                // has are kept and new ones follow them.
                lineRenderer.positionCount++;
                lineRenderer.SetPosition(lineRenderer.positionCount - 1, mousePosition);
                previousPosition = mousePosition;
            }

        }
    }

    private void UpdateLine()
    {
        Vector2 mousePosition;
        mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);

        // Increment the position count and update the line's position
        if (Vector2.Distance(mousePosition, previousPosition) > thresholdToDraw)
        {
            lineRenderer.positionCount++;
            lineRenderer.SetPosition(lineRenderer.positionCount - 1, mousePosition);
            previousPosition = mousePosition;
        }
    }

    public float GetDistance()
    {
        return 0;
    }

}
