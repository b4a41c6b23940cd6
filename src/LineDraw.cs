/*
 * Records a freehand stroke: while the left mouse button is held, each frame turns the pointer
 * into a world point and appends it to the LineRenderer. A point is appended only once it lies at
 * least thresholdToDraw from the last appended point and a camera ray hits an object tagged
 * GraphPaper. Each append raises OnUpdateDistanceAndDisplacement so listeners can read GetDistance
 * and GetDisplacement from the same stored points. Start must run first to empty the renderer and
 * cache the camera.
 */
using System.Collections;
using UnityEngine;

public class LineDraw : MonoBehaviour
{
    private LineRenderer lineRenderer;
    public delegate void DrawEnd();
    public event DrawEnd OnDrawEnd;
    public delegate void UpdateDistanceAndDisplacement();
    public event UpdateDistanceAndDisplacement OnUpdateDistanceAndDisplacement;
    public event System.Action<bool> DrawOnGraphPaper;

    public float thresholdToDraw;
    private Vector2 previousPosition;
    private Camera mainCamera;

    GameObject graphPlane;

    float minX;
    float maxX;
    float minY;
    float maxY;
    Bounds graphPlaneBounds;



    // Start is called before the first frame update 
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 0;

        // The first appended point must lie at least thresholdToDraw from the object's own
        // position.
        previousPosition = transform.position;
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 touchPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            // The && checks the distance first, so the ray is cast only after enough movement.
            // With threshold 0.1 and a 0.05 move, nothing is appended and previousPosition stays
            // put, so small moves add up until they reach 0.1.
            if (Vector2.Distance(touchPosition, previousPosition) >= thresholdToDraw && Physics.Raycast(ray, out RaycastHit hit))
            {
                if (hit.collider.gameObject.CompareTag("GraphPaper"))
                {
                    lineRenderer.positionCount++;
                    // The Vector2 widens to a Vector3 with z = 0, so every stored point lies in
                    // the z = 0 plane.
                    lineRenderer.SetPosition(lineRenderer.positionCount - 1, touchPosition);
                    previousPosition = touchPosition;
                    OnUpdateDistanceAndDisplacement();
                }
            }
        }
    }

    public float GetDistance()
    {
        float distance = 0;
        int positionsCount = lineRenderer.positionCount;
        if (positionsCount > 1)
        {
            // Sums the lengths of consecutive segments: points (0,0), (3,0), (3,4) give 3 + 4 = 7.
            for (int i = 1; i < positionsCount; i++)
            {
                distance += Vector2.Distance(lineRenderer.GetPosition(i), lineRenderer.GetPosition(i - 1));
            }
        }

        return distance;
    }

    public float GetDisplacement()
    {
        int positionsCount = lineRenderer.positionCount;
        // Uses only the last and first points, so the path above gives 5, not 7.
        float displacement = Vector2.Distance(lineRenderer.GetPosition(positionsCount - 1), lineRenderer.GetPosition(0));
        return displacement;
    }

    public void DrawStraightLineFromStartToEndOverTime()
    {
        StartCoroutine(DrawLineOverTime());
    }
    IEnumerator DrawLineOverTime()
    {
        yield return new WaitForEndOfFrame();
    }

    public Vector2 GetFirstPosition()
    {
        // A stroke with fewer than two points reports zero rather than its single point;
        // GetLastPosition does the same.
        if (lineRenderer.positionCount >= 2)
        {
            return lineRenderer.GetPosition(0);
        }
        else
        {
            return Vector2.zero;
        }
    }

    public Vector2 GetLastPosition()
    {
        if (lineRenderer.positionCount >= 2)
        {
            return lineRenderer.GetPosition(lineRenderer.positionCount - 1);
        }
        else
        {
            return Vector2.zero;
        }
    }



}
