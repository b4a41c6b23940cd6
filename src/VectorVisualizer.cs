using UnityEngine;

[System.Serializable]
public class VectorVisualizer : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private GameObject arrowHead;
    private int currentDimension = 2;

    /// <summary>
    /// Each call adds another LineRenderer and creates another cylinder; the newest ones replace
    /// the references held here.
    /// </summary>
    public void InitializeForLesson(string lessonType)
    {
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
        UpdateVectorVisual();
    }

    public void UpdateVector(Vector3 vector)
    {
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
        // The stored endpoint is the only source of the vector, so dropping to 1D or 2D overwrites
        // y or z, and returning to 3D cannot restore them.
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
