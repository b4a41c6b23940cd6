using System.Collections.Generic;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using UnityEngine;

public class RotateOnDrags : MonoBehaviour
{
    [SerializeField] public float m_RotationSpeed = 10f;

    private bool _isDragging;
    private Vector3 _lastMousePosition;

    public List<GameObject> m_TargetObjects;

    /// <summary>
    /// Rotation uses mouse input only; touches are not read here.
    /// </summary>
    private void Update()
    {
        // Check for Mouse Button Down (left mouse button)
        if (Input.GetMouseButtonDown(0))
        {
            // Only start dragging if the pointer is not over a UI element
            if (!IsPointerOverUI())
            {
                _isDragging = true;
                _lastMousePosition = Input.mousePosition;
            }
        }

        // Check for Mouse Button Up to stop dragging
        if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
        }

        if (_isDragging && m_TargetObjects != null && m_TargetObjects.Count > 0)
        {
            // Calculate the difference in mouse position since last frame
            var deltaPosition = Input.mousePosition - _lastMousePosition;
            _lastMousePosition = Input.mousePosition;

            // Calculate the rotation amount based on the horizontal drag
            var rotateAmount = deltaPosition.x * m_RotationSpeed * Time.deltaTime;

            // Rotate the target object 
            foreach (var obj in m_TargetObjects)
            {
                if (obj != null)
                {
                    obj.transform.Rotate(0, rotateAmount, 0);
                }
            }
        }
    }

    /// <summary>
    /// Appends without a duplicate check; adding a target twice rotates it twice as fast.
    /// </summary>
    public void SetTargetObjects(Transform currentActiveTransform)
    {
        m_TargetObjects.Add(currentActiveTransform.gameObject);
    }

    private bool IsPointerOverUI()
    {
        // Throws if there is no current EventSystem in the scene.
        return EventSystem.current.IsPointerOverGameObject();
    }
}
