/*
 * Pans the Cinemachine camera on this object in world X and Y while the middle mouse button is
 * held. The pan is limited to panRange on each side of where the camera stood in Awake. A press
 * over UI does not start a pan, but a release anywhere ends it.
 */
using Unity.Cinemachine;
using UnityEngine;

public class PanController : MonoBehaviour
{
    private CinemachineCamera _virtualCamera;
    public float panSpeed = 0.01f;
    public Vector2 panRange;
    
    private Vector3 initialPosition;
    private Vector3 lastMousePosition;
    private bool isPanning;

    private void Awake()
    {
        _virtualCamera = GetComponent<CinemachineCamera>();
        // initialPosition is the fixed center of the pan box; for example, a start x of 0 with
        // panRange.x 3 allows x from -3 to 3.
        initialPosition = _virtualCamera.transform.position;
    }

    private void Update()
    {
        HandlePanInput();
    }

    private void HandlePanInput()
    {
        if (Input.GetMouseButtonDown(2) && !IsPointerOverUI())
        {
            isPanning = true;
            lastMousePosition = Input.mousePosition;
        }
        if(Input.GetMouseButtonUp(2))
        {
            isPanning = false;
        }
        
        if (isPanning)
        {
            Vector3 delta = Input.mousePosition - lastMousePosition;
            // The camera moves against the pointer by screen pixels times panSpeed, so a 100 pixel
            // move right at 0.01 shifts it 1 unit left.
            Vector3 movement = new Vector3(-delta.x * panSpeed, -delta.y * panSpeed, 0);
            Vector3 newPosition = _virtualCamera.transform.position + movement;

            newPosition.x = Mathf.Clamp(newPosition.x, initialPosition.x - panRange.x, initialPosition.x + panRange.x);
            newPosition.y = Mathf.Clamp(newPosition.y, initialPosition.y - panRange.y, initialPosition.y + panRange.y);

            _virtualCamera.transform.position = newPosition;
            // Storing the position every frame makes the next delta cover one frame, not the whole
            // drag.
            lastMousePosition = Input.mousePosition;
        }
    }
    
    private bool IsPointerOverUI()
    {
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }
}
