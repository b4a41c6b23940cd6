using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Splines;

/// <summary>
/// Each left press off the UI starts a new line. Releasing over an object tagged GraphPaper draws
/// the straight displacement segment from that line's first point to its last.
/// </summary>
public class LineManager1 : MonoBehaviour
{
    public GameObject linePrefab; 
    public GameObject linesParent;  
    private GameObject lastLine;  

    public GameObject chapterUIDocManagerGO;
    private ChapterUIDocManager chapterUIDocManager;  

    private LineDraw lineDraw;

    public float displacementLineDrawSpeed = 0.1f;

    private LineRenderer displacementLineRenderer;

    private Vector2 displacementPositionStart;

    private Vector2 displacementPositionEnd;
    public GameObject startPointLabel;
    public GameObject endPointLabel;

    private bool drawingOnGraph = false;

    private void OnEnable()
    {
        displacementLineRenderer = GetComponent<LineRenderer>();
    }

    private void Start()
    {
        chapterUIDocManager = chapterUIDocManagerGO.GetComponent<ChapterUIDocManager>();
    }

    void Update()
    {
        // Handle Line Drawing with LineRenderer (Mouse Click for Line Drawing)
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())  // Left click off the UI
        {
            // Stop tracking the last line if it exists
            if (lastLine != null)
            {
                // Detach before disabling so the old line's updates no longer reach the UI. Its
                // displacement segment is cleared too.
                lineDraw = lastLine.GetComponent<LineDraw>();
                lineDraw.OnUpdateDistanceAndDisplacement -= UpdateSection1Info;

                lastLine.GetComponent<LineDraw>().enabled = false;
                displacementLineRenderer.positionCount = 0;
                
            }

            // Create a new line and add it as a child of lineParent
            lastLine = Instantiate(linePrefab);
            // Parented so ResetGraph can destroy every drawn line.
            lastLine.transform.parent = linesParent.transform;
            lastLine.SetActive(true);

            // Start tracking the new line
            lineDraw = lastLine.GetComponent<LineDraw>();
            lineDraw.OnUpdateDistanceAndDisplacement += UpdateSection1Info;
            
        }
        else if (Input.GetMouseButtonUp(0)) // Draw displacement when released over the graph paper
        {
            RaycastHit hit;
            // Needs a 3D collider on the graph paper and a camera tagged MainCamera.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.gameObject.CompareTag("GraphPaper"))
                {

                    // Uses lineDraw, which is the newest line after a press.
                    DrawDisplacement();
                }
            }

        }
    }

    

    void DrawOnGraph(bool b)
    {
        drawingOnGraph = b;
    }

    void DrawDisplacement()
    {
        displacementPositionStart = lineDraw.GetFirstPosition();
        displacementPositionEnd = lineDraw.GetLastPosition();

        // Labels sit 0.25 units below their points and keep their own z. A start at (2, 3) puts
        // its label at (2, 2.75).
        startPointLabel.transform.position = new Vector3(displacementPositionStart.x, displacementPositionStart.y - 0.25f, startPointLabel.transform.position.z);
        startPointLabel.SetActive(true);
        endPointLabel.transform.position = new Vector3(displacementPositionEnd.x, displacementPositionEnd.y - 0.25f, endPointLabel.transform.position.z);
        endPointLabel.SetActive(true);

        // The Vector2 positions are placed at z 0.
        displacementLineRenderer.positionCount = 2;
        displacementLineRenderer.SetPosition(0, displacementPositionStart);
        displacementLineRenderer.SetPosition(1, displacementPositionEnd);
    }


    public float GetDistance()
    {
        // Returns 0 before any line has been drawn.
        if (lastLine != null)
        {
            return lastLine.GetComponent<LineDraw>().GetDistance();
        }
        return 0;
    }

    public float GetDisplacement()
    {
        if (lastLine != null)
        {
            return lastLine.GetComponent<LineDraw>().GetDisplacement();
        }
        return 0;
    }

    void UpdateSection1Info()
    {
        // Two decimals, so 3.14159 shows as "3.14".
        chapterUIDocManager.UpdateSection1Info(GetDistance().ToString("0.00"), GetDisplacement().ToString("0.00"));
    }

    public void ResetGraph()
    {
        startPointLabel.SetActive(false);
        endPointLabel.SetActive(false);

        // Destroy takes effect at the end of the frame, so the children can be iterated while they
        // are being destroyed.
        foreach (Transform child in linesParent.transform)
        {
            Destroy(child.gameObject);
        }

        displacementLineRenderer.positionCount = 0;

    }

    // Helper function to check if a point is over a UI object
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

}
