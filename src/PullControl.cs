/*
 * While the object is dragged, keeps it at its current depth from the camera and moves it under
 * the pointer.
 */
using UnityEngine;

public class PullControl : MonoBehaviour
{

    private Camera mainCamera;

    void OnEnable()
    {
        mainCamera = Camera.main;
    }

    void OnMouseDrag()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = mainCamera.WorldToScreenPoint(transform.position).z;
        mousePosition = mainCamera.ScreenToWorldPoint(mousePosition);
        transform.position = mousePosition;
    }
}
