/*
 * Every frame draws a three-point line through three transforms and keeps a radius label just
 * above the midpoint of the first two.
 */
using TMPro;
using UnityEngine;

public class LineUpdater : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform point1;
    public Transform point2;
    public Transform point3;

    public TextMeshProUGUI radiusLabel;

    void Update()
    {
        UpdateLineRenderer();
        UpdateRadiusLabelPosition();
    }
    void UpdateRadiusLabelPosition()
    {
        Vector3 midPoint = (point1.position + point2.position) / 2;

        if (radiusLabel != null)
        {
            // The label sits 0.2 units above the midpoint; for example, points at y 0 and y 2 put
            // the label at y 1.2.
            radiusLabel.transform.position = new Vector3(midPoint.x, midPoint.y + 0.2f, midPoint.z);
        }
    }
    void UpdateLineRenderer()
    {
        lineRenderer.positionCount = 3;

        lineRenderer.SetPosition(0, point1.position);
        lineRenderer.SetPosition(1, point2.position);
        lineRenderer.SetPosition(2, point3.position);
    }
}
