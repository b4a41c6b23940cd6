using UnityEngine;

namespace BIO_CHA_2
{
    /// <summary>
    /// Draws a quadratic Bezier from startPoint to each endpoint, with an optional sprite at each
    /// end.
    /// </summary>
    public class DrawLine : MonoBehaviour
    {

        [Header("Line Settings")]
        public Transform startPoint;
        public Transform[] endPoints;
        public Material lineMaterial;
        public Color lineColor = Color.white;
        [Range(0.0001f, 1f)]
        public float lineWidth = 0.02f;


        [Header("Curve Settings")]
        [Range(0.0f, 1f)]
        public float curveFactor = 0.5f; // Adjust to control curvature intensity
        public Vector3 curveOffset = new Vector3(0, 1, 0); // Global curve offset

        [Header("Forward Direction Sign Settings")]
        public Sprite directionSignSprite; // Reference to the direction sign sprite
        public float rotationOffset; // Allows fine-tuning the rotation angle
        public float directionSignScale = 1.0f; // Scalable size for the direction sign

        private LineRenderer[] lineRenderers; // Separate renderers for each line
        private GameObject[] directionSigns; // Direction sign objects for each line endpoint

        public bool showDirectionSign = true;
        private bool lastShowDirectionSignState = true;


        void Start()
        {
            // Arrays are sized once here; changing endPoints length after Start indexes past them.
            lineRenderers = new LineRenderer[endPoints.Length];
            directionSigns = new GameObject[endPoints.Length];

            for (int i = 0; i < endPoints.Length; i++)
            {
                // Create a child GameObject for each line
                GameObject childObj = new GameObject($"Line_{i + 1}");
                childObj.transform.SetParent(transform);

                // Add and configure a LineRenderer on the child GameObject
                LineRenderer lr = childObj.AddComponent<LineRenderer>();
                lineRenderers[i] = lr;

                // Set line material and properties
                lr.material = lineMaterial != null ? lineMaterial : new Material(Shader.Find("Sprites/Default"));
                lr.startWidth = lineWidth;
                lr.endWidth = lineWidth;
                lr.positionCount = 20; // Higher count for better curve representation
                lr.startColor = lineColor;
                lr.endColor = lineColor;

                // Create the direction sign
                if (directionSignSprite != null)
                {
                    GameObject directionSign = new GameObject($"DirectionSign_{i + 1}");
                    // Signs are siblings of the lines under this object, so they move with it but
                    // set world position each frame.
                    directionSign.transform.SetParent(transform);

                    SpriteRenderer sr = directionSign.AddComponent<SpriteRenderer>();
                    sr.sprite = directionSignSprite;
                    sr.sortingOrder = 1; // Ensure it's drawn above the line


                    // Apply scale to the direction sign
                    directionSign.transform.localScale = new Vector3(directionSignScale, directionSignScale, directionSignScale);

                    directionSigns[i] = directionSign;
                }
            }
        }

        void Update()
        {
            UpdateLines();

            // Check for changes in showDirectionSign
            if (showDirectionSign != lastShowDirectionSignState)
            {
                ToggleDirectionSignVisibility(showDirectionSign);
                lastShowDirectionSignState = showDirectionSign;
            }
        }

        void UpdateLines()
        {
            for (int i = 0; i < endPoints.Length; i++)
            {
                if (endPoints[i] != null)
                {
                    Vector3 start = startPoint.position;
                    Vector3 end = endPoints[i].position;

                    // Control point sits at the midpoint raised by curveOffset*curveFactor; factor
                    // 0 gives a straight line.
                    Vector3 curveControl = (start + end) / 2 + curveOffset * curveFactor;

                    // Update line points
                    for (int j = 0; j < lineRenderers[i].positionCount; j++)
                    {
                        // With 20 points t runs 0, 1/19 ... 1 so the curve hits both ends exactly.
                        float t = j / (float)(lineRenderers[i].positionCount - 1);
                        Vector3 curvePoint = GetBezierPoint(start, curveControl, end, t);
                        lineRenderers[i].SetPosition(j, curvePoint);
                    }

                    // Update the direction sign
                    if (directionSigns[i] != null)
                    {
                        // Rotation follows the straight start-to-end chord, not the curve's
                        // tangent at the end.
                        Vector3 direction = (end - start).normalized;

                        // Position the sign at the tip of the end point
                        directionSigns[i].transform.position = endPoints[i].position;

                        // Calculate the angle from the direction vector
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

                        // Apply rotation offset to fine-tune alignment
                        angle += rotationOffset;

                        // Rotate the direction sign to point along the direction
                        directionSigns[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
                    }
                }
            }
        }

        void ToggleDirectionSignVisibility(bool isVisible)
        {
            for (int i = 0; i < directionSigns.Length; i++)
            {
                if (directionSigns[i] != null)
                {
                    directionSigns[i].SetActive(isVisible);
                }
            }
        }

        Vector3 GetBezierPoint(Vector3 start, Vector3 control, Vector3 end, float t)
        {
            float u = 1 - t;
            float tt = t * t;

            // Standard quadratic Bezier: (1-t)^2*P0 + 2(1-t)t*P1 + t^2*P2.
            return u * u * start + 2 * u * t * control + tt * end;
        }
    }

}
