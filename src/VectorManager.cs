/*
 * Spawns three VectorPoint prefab instances as children, colors each one by index, and hooks three
 * buttons that record the chosen dimension. Start must create the points before
 * UpdateVectorVisibility walks the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VectorManager : MonoBehaviour
{
    [Header("Vector Points")]
    public GameObject vectorPointPrefab;
    public Color[] vectorColors = { Color.red, Color.blue, Color.green }; // Different color per dimension

    private List<VectorPoint> vectorPoints = new List<VectorPoint>();
    private int currentDimension = 1;

    [Header("UI References")]
    public Button dimension1Button;
    public Button dimension2Button;
    public Button dimension3Button;

    void Start()
    {
        SetupVectorPoints();
        SetupUIButtons();
        UpdateVectorVisibility();
    }

    void SetupVectorPoints()
    {
        // The count is fixed at three, so vectorColors needs at least three entries or indexing it
        // throws.
        for (int i = 0; i < 3; i++)
        {
            // Assigning transform.parent keeps world position, so each point stays at the world
            // origin rather than at this object's position.
            GameObject pointObject = Instantiate(vectorPointPrefab, Vector3.zero, Quaternion.identity);
            pointObject.transform.parent = transform;
            // The prefab must carry a VectorPoint, because a null result makes the next line
            // throw.
            VectorPoint vectorPoint = pointObject.GetComponent<VectorPoint>();
            vectorPoint.vectorColor = vectorColors[i]; // Assign per-dimension color
            vectorPoints.Add(vectorPoint);
        }
    }

    void SetupUIButtons()
    {
        dimension1Button.onClick.AddListener(() => { SetDimension(1); });
        dimension2Button.onClick.AddListener(() => { SetDimension(2); });
        dimension3Button.onClick.AddListener(() => { SetDimension(3); });
    }

    void SetDimension(int dimension)
    {
        // The chosen value, 1, 2 or 3, is stored before the list is walked.
        currentDimension = dimension;
        UpdateVectorVisibility();


    }

    void UpdateVectorVisibility()
    {
        for (int i = 0; i < vectorPoints.Count; i++)
        {
        }
    }
}
