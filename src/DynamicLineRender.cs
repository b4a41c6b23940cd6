/*
 * Draws a two-point line between two objects and updates both ends every frame, so the line
 * follows them. If no LineRenderer is assigned, Start adds one with width 0.1 and the
 * Sprites/Default shader.
 */
using UnityEngine;

public class DynamicLineRender : MonoBehaviour
{

    public LineRenderer lineRenderer;
    public GameObject startPoint;   
    public GameObject endPoint; 

    void Start()
    {

        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
            lineRenderer.startWidth = 0.1f;
            lineRenderer.endWidth = 0.1f;
            lineRenderer.material = new Material(Shader.Find("Sprites/Default")); 
        }

        lineRenderer.positionCount = 2;
    }

    void Update()
    {
        if (startPoint != null && endPoint != null)
        {
            lineRenderer.SetPosition(0, startPoint.transform.position);
            lineRenderer.SetPosition(1, endPoint.transform.position);
        }
        else
        {
            // This warning repeats every frame while either end is unassigned.
            Debug.LogWarning("StartPoint or EndPoint is not assigned!");
        }
    }
}
