using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handles dragging a UI element and cancels the pending click once a drag starts.
/// Mouse release on Canvas (outside buttons) will NOT fire synthetic down/up.
/// </summary>
public class UIDraggable : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float dragThreshold = 10f;

    private RectTransform rectTransform;
    private Canvas canvas;

    private Vector2 offset;
    private Vector2 initialPointerPos;
    private bool hasDragged = false;
    private GameObject originalPress;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();

        if (canvas == null)
        {
            Debug.LogError("UIDraggable attached object must be inside a Canvas.");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        initialPointerPos = eventData.position;
        hasDragged = false;

        // Remembered so the pressed element can be sent a pointer-up once a drag begins, leaving
        // it out of its pressed state.
        originalPress = eventData.pointerPress;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            eventData.position,
            eventData.pressEventCamera,
            out var pointerLocalBefore);

        // Storing the offset between panel and pointer in canvas space keeps the grab point under
        // the pointer, so the panel does not jump to centre on the cursor.
        offset = rectTransform.localPosition - (Vector3)pointerLocalBefore;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canvas == null) return;

        // Cancel click on drag threshold
        if (!hasDragged && Vector2.Distance(initialPointerPos, eventData.position) > dragThreshold)
        {
            hasDragged = true;

            // Drag started, cancel the click for the original element
            eventData.pointerPress = null;

            if (originalPress != null)
            {
                ExecuteEvents.Execute(originalPress, eventData, ExecuteEvents.pointerUpHandler);
                originalPress = null;
            }

            // No synthetic PointerDown on canvas during drag: buttons outside canvas won't fire on release
        }

        // Move panel manually while dragging
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                canvas.transform as RectTransform,
                eventData.position,
                eventData.pressEventCamera,
                out var localPos))
        {
            // Movement is skipped for a frame when the screen point cannot be mapped onto the
            // canvas plane.
            rectTransform.localPosition = localPos + offset;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // No synthetic PointerUp for canvas on release outside the canvas
    }
}
