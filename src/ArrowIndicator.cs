/*
 * Draws a line from startPoint to endPoint and parks an optional head object on the end, aimed
 * along the line. Every frame it rescales both by camera distance and fades the head's material by
 * how far this object faces away from the camera. Start caches Camera.main, the LineRenderer on
 * this object, and the head's base scale and material. Update does nothing while the cached camera
 * is null, which is also the case when Start returned early because cinemachineCamera was
 * unassigned. Each frame moves the ends first, then sizes them, then fades the head.
 */
using Unity.Cinemachine;
using UnityEngine;
using Random = UnityEngine.Random;

public class ArrowIndicator : MonoBehaviour
{
    public CinemachineCamera cinemachineCamera;
    
    public Transform startPoint;               // Optional start point
    public Transform endPoint;                 // Optional end point
    public Transform arrowHead;                // Optional arrow head object

    public float sizeMultiplier = 0.1f;        // Scale factor based on distance
    public float fadeAngle = 90f;              // Angle at which the line starts fading
    public float fadeSpeed = 5f;               // Speed of fade in/out
    public float width = 0.1f;

    private LineRenderer lineRenderer;
    private Material arrowMaterial;
    private float initialArrowScale;
    private Camera activeCamera;

    void Start()
    {
        if (!cinemachineCamera)
        {
            Debug.LogError("Cinemachine Virtual Camera is not assigned.");
            return;
        }

        // Get the main Camera dynamically
        activeCamera = Camera.main;

        if (!activeCamera)
        {
            Debug.LogError("Main Camera is not found in the scene.");
            return;
        }
        
        // Positions 0 and 1 are written each frame, so this LineRenderer must have at least two
        // positions.
        lineRenderer = GetComponent<LineRenderer>();
        
        
        // Arrow head initialization (optional)
        if (arrowHead)
        {
            // Only x is kept because the head is later rescaled uniformly from this base.
            initialArrowScale = arrowHead.localScale.x;
            // Renderer.material gives this renderer its own copy, so fading the head leaves other
            // objects that share the material untouched.
            arrowMaterial = arrowHead.GetComponent<Renderer>().material;

            UpdateArrowHeadRotation();
        }
    }

    void Update()
    {
        if (!activeCamera) return;
        
        UpdateLineRendererPositions();
        UpdateSizeBasedOnDistance();
        UpdateVisibilityBasedOnRotation();
    }

    void UpdateLineRendererPositions()
    {
        if (startPoint && endPoint)
        {
            lineRenderer.SetPosition(0, startPoint.position);
            lineRenderer.SetPosition(1, endPoint.position);

            if (arrowHead)
            {
                arrowHead.position = endPoint.position;
                UpdateArrowHeadRotation();
            }
        }
    }

    void UpdateArrowHeadRotation()
    {
        if (startPoint && endPoint && arrowHead)
        {
            Vector3 direction = (endPoint.position - startPoint.position).normalized;
            arrowHead.rotation = Quaternion.LookRotation(direction);
            // The extra 90 degrees about X turns the head so that its local Y axis, not Z, points
            // from start to end.
            arrowHead.rotation *= Quaternion.Euler(90, 0, 0);
        }
    }

    /// <summary>
    /// Width grows with camera distance so the arrow keeps roughly the same on-screen size. For
    /// example, at 60 degrees fov and 10 units away with multiplier 0.1, scale is 10 × 0.577 × 0.1
    /// ≈ 0.58, and the line width is 0.058 with width 0.1.
    /// </summary>
    void UpdateSizeBasedOnDistance()
    {
        if (!startPoint) return;
        
        float halfFovInRadians = activeCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float halfFovTangent = Mathf.Tan(halfFovInRadians);

        float scale = Vector3.Distance(activeCamera.transform.position, startPoint.position)  * halfFovTangent * sizeMultiplier;
        
        lineRenderer.startWidth = scale * width;
        lineRenderer.endWidth = scale * width;

        if (arrowHead)
        {
            float arrowScale = scale * initialArrowScale;
            arrowHead.localScale = new Vector3(arrowScale, arrowScale, arrowScale);
        }
    }

    void UpdateVisibilityBasedOnRotation()
    {
        Vector3 directionToCamera = (activeCamera.transform.position - transform.position).normalized;
        float angleToCamera = Vector3.Angle(transform.forward, directionToCamera);
        // Alpha falls linearly with the angle: with fadeAngle 90, facing the camera gives 1, 45
        // degrees gives 0.5, and 90 or more gives 0.
        float alpha = Mathf.Clamp01((fadeAngle - angleToCamera) / fadeAngle);

        if (arrowMaterial)
        {
            Color color = arrowMaterial.color;
            // Each frame moves alpha a fraction deltaTime × fadeSpeed toward the target, about
            // 0.08 at 60 fps with speed 5, so changes ease in rather than snap.
            color.a = Mathf.Lerp(color.a, alpha, Time.deltaTime * fadeSpeed);
            arrowMaterial.color = color;
        }
    }
}
