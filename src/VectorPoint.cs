using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draggable vector arrow: a line from an origin point to this object's local position, with a
/// coordinate label whose dimension is shared by every instance.
/// </summary>
public class VectorPoint : MonoBehaviour
{
    [Header("References")]
    public LineRenderer lineRenderer;
    public TextMeshProUGUI coordinateText;
    public GameObject pointVisual;

    [Header("Settings")]
    public Color vectorColor = Color.red;
    public float pointSize = 30f;
    public float textOffset = .5f;
    public bool isOriginZero = false;
    public Transform origin;
    private Vector3 originPoint = Vector3.zero;
    private Camera mainCamera;
    private bool isDraggingEndPoint = false;
    private bool isDraggingOrigin = false;

    public bool allowDragX = true;
    public bool allowDragY = true;
    
    [SerializeField] private bool canDrag = false;
    public bool canMoveOrigin = false;

    /// <summary>
    /// Static, so one call to SetGlobalDisplayDimension changes the label format of every
    /// VectorPoint at once; persisted under the "DisplayDimension" key.
    /// </summary>
    private static int displayDimension = 1;
    
    private void Start()
    {
        // SetOrigin must run before SetupVisuals, because SetupVisuals draws the line from
        // originPoint.
        SetOrigin();
        SetupVisuals();
        // Read after SetupVisuals has already set a label once; the UpdateCoordinateText call
        // below redraws it in the saved dimension.
        displayDimension = PlayerPrefs.GetInt("DisplayDimension", displayDimension);
        UpdateCoordinateText();
        
        // mainCamera is assigned only here, after SetupVisuals; until then UpdateCoordinateText
        // skips its camera step and HandleDragging returns early.
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
            if (mainCamera == null)
            {
                Debug.LogError("Main Camera not found! Tag the camera as 'MainCamera'.");
            }
        }
    }
    /// <summary>
    /// Check if the origin is zero, if so set the origin to zero, otherwise set the origin to the vector2 of origin
    /// </summary>
    public void SetOrigin()
    {
        //if is origin zero, set the origin to zero, other wise set the origin to the vector2 of origin
        originPoint = isOriginZero? Vector3.zero : new Vector3(origin.position.x, origin.position.y, 0f);
    }

    private void SetupVisuals()
    {
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startColor = vectorColor;
        lineRenderer.endColor = vectorColor;

        // Setup point visual
        // pointSize scales the visual and is also the grab radius in HandleDragging, so changing
        // it changes how close a click must land.
        pointVisual.transform.localScale = new Vector3(pointSize, pointSize, 1);

        // Setup text
        coordinateText.color = vectorColor;
        coordinateText.fontSize = 14;

        // Clamps Z to 0 and draws the initial line, so the object starts flat on the board.
        UpdatePosition(transform.position);
    }

    private void Update()
    {
        HandleDragging();
        // Redrawn every frame, not only on drag, so a moved origin Transform or external position
        // change still shows.
        UpdateVectorLine();
        UpdateCoordinateText();
    }

    private void HandleDragging()
    {
        if (mainCamera == null) return;

        if (Input.GetMouseButtonDown(0))
        {
            //check if is not in the origin point
            Vector2 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            //Use to drag the origin point
            float distanceToOrigin = Vector2.Distance(mousePos, originPoint);
            // Check if between origin and point Drag origin
            if (canMoveOrigin && distanceToOrigin < pointSize)
            {
                isDraggingOrigin = true;
            }
            //Use to drag the point, not the origin
            float distance = Vector2.Distance(mousePos, new Vector2(transform.localPosition.x, transform.localPosition.y));
            //if check can drag too
            if (canDrag && distance < pointSize)
            {
                isDraggingEndPoint = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDraggingEndPoint = false;
            isDraggingOrigin = false;
        }

        if (isDraggingEndPoint)
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // Starting from the current position keeps a locked axis unchanged, e.g. allowDragY
            // false keeps y fixed while x follows the mouse.
            Vector3 newPosition = transform.localPosition;
            
            // Only update the allowed axes
            if (allowDragX) newPosition.x = mousePosition.x;
            if (allowDragY) newPosition.y = mousePosition.y;
            
            UpdatePosition(newPosition);
        }
        
        if (isDraggingOrigin)
        {
            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // Only the line start moves; the origin Transform itself is not updated, so a later
            // SetOrigin call resets this.
            originPoint = new Vector3(mousePosition.x, mousePosition.y, 0f);  // Set Z to 0
            UpdateVectorLine();
        }
    }

    public void UpdatePosition(Vector3 newPosition)
    {
        //point movable on board
        transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0f);
        UpdateVectorLine();
        UpdateCoordinateText();
    }

    private void UpdateVectorLine()
    {
        //line from origin to the point
        lineRenderer.SetPosition(0, originPoint);
        lineRenderer.SetPosition(1, new Vector3(transform.localPosition.x, transform.localPosition.y, 0f)); // Set Z to 0 for the line renderer
    }

    /// <summary>
    /// Also saved, so the chosen dimension survives restarts and is read back in Start.
    /// </summary>
    public static void SetGlobalDisplayDimension(int dimension)
    {
        displayDimension = dimension;
        PlayerPrefs.SetInt("DisplayDimension", displayDimension);
        PlayerPrefs.Save();
    }
    // Update the text based on current position
    public void UpdateCoordinateText()
    {
        Vector3 pos = transform.localPosition;
        // Values other than 1, 2 or 3 leave the previous text unchanged. F1 rounds to one decimal,
        // e.g. 2.46 shows as 2.5.
        switch (displayDimension)
        {
            case 1:
                coordinateText.text = $"({pos.x:F1})";
                break;
            case 2:
                coordinateText.text = $"({pos.x:F1}, {pos.y:F1})";
                break;
            case 3:
                coordinateText.text = $"({pos.x:F1}, {pos.y:F1}, {pos.z:F1})";
                break;
        }
        if (mainCamera != null)
        {
            Vector3 screenPos = mainCamera.WorldToScreenPoint(transform.localPosition + new Vector3(textOffset, textOffset, 0f));
        }
    }
    
    
    
}
