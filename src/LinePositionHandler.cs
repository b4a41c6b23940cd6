/*
 * Each frame copies the listed transforms' world positions, in list order, into the LineRenderer
 * on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinePositionHandler : MonoBehaviour
{
    [SerializeField] private List<Transform> m_PointTransforms = new();

    private LineRenderer _lineRenderer;

    private void Awake()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        // The vertex count is set once, from the list size at Awake.
        _lineRenderer.positionCount = m_PointTransforms.Count;
    }

    private void Update()
    {
        UpdateLineRenderer();
    }

    private void UpdateLineRenderer()
    {
        for (int i = 0; i < m_PointTransforms.Count; i++)
        {
            _lineRenderer.SetPosition(i, m_PointTransforms[i].position);
        }
    }
}
