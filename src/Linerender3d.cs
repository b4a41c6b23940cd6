/*
 * Draws a white two-point world-space line between startPoint and endPoint each frame, adding a
 * LineRenderer if the object has none. The line widens with the camera's distance so it keeps a
 * similar on-screen thickness.
 */
using Unity.Cinemachine;
using UnityEngine;

public class Linerender3d : MonoBehaviour
{
    public Transform startPoint;  
    public Transform endPoint;
    
    public float lineWidth = 0.05f; 
    public CinemachineCamera mainCamera;

    private LineRenderer lineRenderer;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }

        lineRenderer.positionCount = 2;  
        lineRenderer.useWorldSpace = true; 

        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startColor = Color.white;
        lineRenderer.endColor = Color.white;
    }

    void Update()
    {
        lineRenderer.SetPosition(0, startPoint.position);
        lineRenderer.SetPosition(1, endPoint.position);

        float distance = Vector3.Distance(startPoint.position, mainCamera.transform.position);

        // Width grows linearly with the distance from startPoint to the camera: at lineWidth 0.05
        // and distance 20, both ends get 0.05 × 20 × 0.1 = 0.1.
        lineRenderer.startWidth = lineWidth * distance * 0.1f;  
        lineRenderer.endWidth = lineWidth * distance * 0.1f; 
    }
}
