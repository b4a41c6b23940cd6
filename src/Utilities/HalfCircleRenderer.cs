using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Draws a 180-degree arc and eases its scale toward a target chosen by name.
    /// </summary>
    public class HalfCircleRenderer : MonoBehaviour
    {
        public LineRenderer lineRenderer;
        public int segments = 50;
        public float radius = 5f;
        [SerializeField] private float scaleSpeed = 0.5f;
        private Vector3 targetScale;

        void Start()
        {
            // Get the LineRenderer component from this object
            lineRenderer = GetComponent<LineRenderer>();

            if (lineRenderer == null)
            {
                Debug.LogError("Line Renderer component not found!");
                return;
            }

            // A missing LineRenderer returns earlier, so Update keeps scaling toward a zero
            // targetScale.
            CreateHalfCircle();
            // Names containing "-" scale to a negative, mirrored size, which flips the arc.
            if (transform.name.Contains("-"))
            {
                targetScale = new Vector3(-0.7f, -0.7f, -0.7f);
                scaleSpeed = 0.4f;
            }
            else
            {
                targetScale = new Vector3(0.75f, 0.75f, 0.75f);
                scaleSpeed = 0.5f;
            }
        }

        /// <summary>
        /// segments must be above zero. Example: 50 segments gives 51 points spaced 3.6 degrees
        /// apart.
        /// </summary>
        void CreateHalfCircle()
        {
            // Number of points for the half-circle = Number of segments + 1 (to complete the half-circle)
            lineRenderer.positionCount = segments + 1;

            // Set the Line Renderer to use local space, so the half-circle is relative to its own position
            lineRenderer.useWorldSpace = false;

            // The angle step for each segment in the half-circle (180 degrees / number of segments)
            float angleStep = 180f / segments;

            // Loop through the segments to calculate positions for the half-circle
            for (int i = 0; i <= segments; i++)  // We include segments + 1 to ensure the last point is added
            {
                // Calculate the angle for this segment (0 to 180 degrees for half-circle)
                float angle = i * angleStep;

                // Calculate the local positions using the x = r * cos(angle) and y = r * sin(angle) formula
                float x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
                float y = radius * Mathf.Sin(angle * Mathf.Deg2Rad);

                // Store the position in a Vector3 (keeping Z value to 0 for 2D half-circle)
                Vector3 point = new Vector3(x, y, 0);

                // Set the local position of the point (not world position)
                lineRenderer.SetPosition(i, point);
            }
        }

        private void Update()
        {
            // Moves at a constant rate in scale units per second and stops exactly on targetScale.
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, scaleSpeed * Time.deltaTime);
        }
    }
}
