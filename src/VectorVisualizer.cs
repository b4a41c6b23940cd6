using UnityEngine;

[System.Serializable]
public class VectorVisualizer : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private GameObject arrowHead;
    private int currentDimension = 2;
    private Vector3 vector;

    /// <summary>
    /// The first call adds the LineRenderer and creates the cylinder; later lessons reuse them.
    /// </summary>
    public void InitializeForLesson(string lessonType)
    {
        if (lineRenderer != null) return;
        SetupLineRenderer();
        SetupArrowhead();
    }

    void SetupLineRenderer()
    {
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        lineRenderer.positionCount = 2;
    }

    void SetupArrowhead()
    {
        arrowHead = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        arrowHead.transform.parent = transform;
        arrowHead.transform.localScale = new Vector3(0.2f, 0.4f, 0.2f);
    }

    public void UpdateDimension(int dimension)
    {
        currentDimension = dimension;
        UpdateVector(vector);
    }

    public void UpdateVector(Vector3 vector)
    {
        this.vector = vector;
        // The line always starts at the world origin; the endpoint is kept in full 3D here and
        // flattened afterwards by UpdateVectorVisual.
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(1, vector);
        
        arrowHead.transform.position = vector;
        // LookRotation needs a non-zero direction, so a zero vector keeps the previous rotation.
        if (vector != Vector3.zero)
        {
            arrowHead.transform.rotation = Quaternion.LookRotation(vector);
            // The extra 90° about X points the cylinder's long Y axis along the vector instead of
            // its Z axis.
            arrowHead.transform.Rotate(90, 0, 0);
        }

        UpdateVectorVisual();
    }

    void UpdateVectorVisual()
    {
        // The line's endpoint is flattened here; the typed vector is kept whole, so a change of
        // dimension redraws it from there and returning to 3D restores y and z.
        Vector3 endpoint = lineRenderer.GetPosition(1);

        switch (currentDimension)
        {
            case 1:
                // 1D vector (along X axis)
                lineRenderer.SetPosition(1, new Vector3(endpoint.x, 0, 0));
                arrowHead.transform.position = new Vector3(endpoint.x, 0, 0);
                if (endpoint.x != 0)
                {
                    // Only the sign matters in 1D: the arrow faces +X or -X.
                    arrowHead.transform.rotation = Quaternion.LookRotation(Vector3.right * Mathf.Sign(endpoint.x));
                    arrowHead.transform.Rotate(90, 0, 0);
                }
                break;

            case 2:
                // 2D vector (XY plane)
                lineRenderer.SetPosition(1, new Vector3(endpoint.x, endpoint.y, 0));
                arrowHead.transform.position = new Vector3(endpoint.x, endpoint.y, 0);
                Vector3 direction = new Vector3(endpoint.x, endpoint.y, 0);
                if (direction != Vector3.zero)
                {
                    arrowHead.transform.rotation = Quaternion.LookRotation(direction);
                    arrowHead.transform.Rotate(90, 0, 0);
                }
                break;

            case 3:
                // 3D vector (full XYZ)
                // Keep full 3D values, no modification needed
                break;
        }
    }
}
