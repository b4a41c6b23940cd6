/*
 * Draws vector operations as runtime-built objects under this transform: arrows for the inputs and
 * result, thin grey guide lines, and a filled quad for the cross-product area. Each public Create
 * method first destroys what the previous one drew, then builds arrows through CreateVector, which
 * pairs a LineRenderer with a cone mesh from CreateArrowhead. Every object made is recorded in the
 * single currentOperation instance, whose lists ClearVisualizations uses for teardown. Start must
 * run before any Create call, because CreateVector copies vectorMaterial and records into
 * currentOperation.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectorOperationsVisualizers : MonoBehaviour
{
    [System.Serializable]
    public class VectorOperation
    {
        public Vector3 vectorA;
        public Vector3 vectorB;
        public Vector3 resultVector;
        public List<LineRenderer> lines = new List<LineRenderer>();
        public List<GameObject> arrowHeads = new List<GameObject>();
        public List<GameObject> areas = new List<GameObject>();
    }

    private VectorOperation currentOperation;
    private Material vectorMaterial;
    private Dictionary<string, Color> vectorColors = new Dictionary<string, Color>
    {
        { "vectorA", Color.blue },
        { "vectorB", Color.red },
        { "result", Color.green }
    };

    void Start()
    {
        vectorMaterial = new Material(Shader.Find("Sprites/Default"));
        currentOperation = new VectorOperation();
    }

    public void CreateVectorAddition(Vector3 vectorA, Vector3 vectorB)
    {
        ClearVisualizations();

        // Create vectors A and B
        CreateVector(vectorA, vectorColors["vectorA"], "A");
        // B starts at A's tip; together with the result from the origin, this forms the triangle.
        // The helper lines draw B from the origin and the remaining side from B to A + B,
        // completing the parallelogram.
        CreateVector(vectorB, vectorColors["vectorB"], "B", vectorA);
        
        // Calculate and show result vector (A + B)
        Vector3 result = vectorA + vectorB;
        // Drawn from the origin, so it closes the triangle with A. For A = (1, 0, 0) and B = (0,
        // 2, 0): A ends at (1, 0, 0), B runs from there to (1, 2, 0), and both the result and the
        // helper path through (0, 2, 0) end at (1, 2, 0).
        CreateVector(result, vectorColors["result"], "A + B");

        // Create guide lines to show triangle
        CreateHelperLine(Vector3.zero, vectorB, Color.grey);
        CreateHelperLine(vectorB, result, Color.grey);
    }

    public void CreateDotProduct(Vector3 vectorA, Vector3 vectorB)
    {
        ClearVisualizations();

        CreateVector(vectorA, vectorColors["vectorA"], "A");
        CreateVector(vectorB, vectorColors["vectorB"], "B");

        // Calculate dot product and projection
        float dotProduct = Vector3.Dot(vectorA, vectorB);
        // Project scales B by Dot(A, B) / |B|², giving A's shadow on B's line. With A = (2, 2, 0)
        // and B = (3, 0, 0): the dot product is 6, |B|² is 9, and the projection is (2, 0, 0),
        // drawn dashed from the origin.
        Vector3 projection = Vector3.Project(vectorA, vectorB);

        // Visualize projection
        CreateVector(projection, Color.yellow, "Projection", Vector3.zero, true);
    }

    public void CreateCrossProduct(Vector3 vectorA, Vector3 vectorB)
    {
        ClearVisualizations();

        CreateVector(vectorA, vectorColors["vectorA"], "A");
        CreateVector(vectorB, vectorColors["vectorB"], "B");

        // Calculate cross product
        Vector3 crossProduct = Vector3.Cross(vectorA, vectorB);
        // Cross((2, 0, 0), (0, 3, 0)) is (0, 0, 6); its length 6 equals the area of the
        // parallelogram drawn next.
        CreateVector(crossProduct, vectorColors["result"], "A × B");

        // Visualize parallelogram showing cross product area
        CreateParallelogramArea(vectorA, vectorB);
    }

    private GameObject CreateArrowhead(Color color)
    {
        GameObject arrowhead = new GameObject("Arrowhead");
        
        MeshFilter meshFilter = arrowhead.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = arrowhead.AddComponent<MeshRenderer>();

        // Create a cone mesh for the arrowhead
        Mesh mesh = new Mesh();
        float size = 0.4f;
        float width = 0.2f;
        
        // Simple cone vertices
        int segments = 8;
        // Index 0 is the base center, 1 the tip, and 2 to segments + 1 the ring, which is why the
        // array holds segments + 2 points.
        Vector3[] vertices = new Vector3[segments + 2];
        vertices[0] = Vector3.zero; // Base center
        vertices[1] = new Vector3(0, size, 0); // Tip

        // Create circle points
        for (int i = 0; i < segments; i++)
        {
            float angle = (float)i / segments * 2 * Mathf.PI;
            vertices[i + 2] = new Vector3(
                Mathf.Cos(angle) * width,
                0,
                Mathf.Sin(angle) * width
            );
        }

        // Create triangles
        int[] triangles = new int[segments * 6];
        for (int i = 0; i < segments; i++)
        {
            // Cone base
            triangles[i * 6] = 0; // Base center
            triangles[i * 6 + 1] = i + 2;
            // The modulo wraps the last segment back to the first ring point: with 8 segments, i =
            // 7 yields indices 9 and 2.
            triangles[i * 6 + 2] = (i + 1) % segments + 2;

            // Cone sides
            triangles[i * 6 + 3] = 1; // Tip
            // Listed in the opposite order to the base triangle, so the side faces wind the other
            // way from the base.
            triangles[i * 6 + 4] = (i + 1) % segments + 2;
            triangles[i * 6 + 5] = i + 2;
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        meshFilter.mesh = mesh;
        
        Material mat = new Material(Shader.Find("Standard"));
        mat.color = color;
        meshRenderer.material = mat;

        return arrowhead;
    }

    private void CreateVector(Vector3 vector, Color color, string label, Vector3 startPosition = default, bool dashed = false)
    {
        GameObject vectorObj = new GameObject("Vector_" + label);
        vectorObj.transform.parent = transform;

        LineRenderer line = vectorObj.AddComponent<LineRenderer>();
        // A copy per line, so the dashed texture settings below change only this line's material
        // and not the shared vectorMaterial.
        line.material = new Material(vectorMaterial);
        line.startColor = line.endColor = color;
        line.startWidth = 0.1f;
        line.endWidth = 0.1f;

        if (dashed)
        {
            line.material.mainTextureScale = new Vector2(1, 5);
            line.material.mainTextureOffset = new Vector2(0, Time.time);
        }

        // Set positions
        line.positionCount = 2;
        line.SetPosition(0, startPosition);
        line.SetPosition(1, startPosition + vector);

        // Create arrowhead
        GameObject arrowhead = CreateArrowhead(color);
        arrowhead.transform.parent = vectorObj.transform;
        arrowhead.transform.position = startPosition + vector;
        // A zero vector skips the rotation, since LookRotation needs a nonzero direction; the cone
        // then keeps its default orientation at startPosition.
        if (vector != Vector3.zero)
        {
            // LookRotation aims +Z at the vector; the extra 90° about X turns the cone's +Y tip there.
            arrowhead.transform.rotation = Quaternion.LookRotation(vector);
            arrowhead.transform.Rotate(90, 0, 0);
        }

        // Recorded so the next ClearVisualizations can destroy it; the arrowhead is both a child
        // of vectorObj and in its own list.
        currentOperation.lines.Add(line);
        currentOperation.arrowHeads.Add(arrowhead);
    }

    private void CreateHelperLine(Vector3 start, Vector3 end, Color color)
    {
        GameObject helperObj = new GameObject("HelperLine");
        helperObj.transform.parent = transform;

        LineRenderer line = helperObj.AddComponent<LineRenderer>();
        line.material = new Material(vectorMaterial);
        line.startColor = line.endColor = new Color(color.r, color.g, color.b, 0.5f);
        line.startWidth = 0.05f;
        line.endWidth = 0.05f;
        line.positionCount = 2;
        line.SetPosition(0, start);
        line.SetPosition(1, end);

        currentOperation.lines.Add(line);
    }

    private void CreateParallelogramArea(Vector3 vectorA, Vector3 vectorB)
    {
        GameObject parallelogramObj = new GameObject("ParallelogramArea");
        parallelogramObj.transform.parent = transform;
        currentOperation.areas.Add(parallelogramObj);

        MeshFilter meshFilter = parallelogramObj.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = parallelogramObj.AddComponent<MeshRenderer>();

        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[] { 
            Vector3.zero, 
            vectorA, 
            vectorB, 
            vectorA + vectorB 
        };
        // The quad origin, A, B, A + B is split along the A–B diagonal into two triangles that
        // share vertices 1 and 2.
        int[] triangles = new int[] { 
            0, 1, 2, 
            2, 1, 3 
        };

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        meshFilter.mesh = mesh;
        Material mat = new Material(Shader.Find("Standard"));
        mat.color = new Color(1, 1, 0, 0.3f);
        meshRenderer.material = mat;
    }

    private void ClearVisualizations()
    {
        if (currentOperation != null)
        {
            foreach (var line in currentOperation.lines)
            {
                // The null checks skip objects already destroyed, since Unity reports a destroyed
                // object as equal to null.
                if (line != null) Destroy(line.gameObject);
            }

            foreach (var arrow in currentOperation.arrowHeads)
            {
                if (arrow != null) Destroy(arrow);
            }

            foreach (var area in currentOperation.areas)
            {
                if (area != null) Destroy(area);
            }

            // Clearing the lists after queueing the destroys leaves currentOperation ready to
            // record the next drawing.
            currentOperation.lines.Clear();
            currentOperation.arrowHeads.Clear();
            currentOperation.areas.Clear();
        }
    }
}
