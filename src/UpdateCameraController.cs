/*
 * Orbits this object around a target every frame from the first touch or a held left mouse button.
 * Yaw and pitch build up without limits. Position and rotation are rebuilt from those angles each
 * frame, so any other movement of this object is overwritten.
 */
using Unity.Cinemachine;
using UnityEngine;

public class UpdateCameraController : MonoBehaviour
{
    public CinemachineCamera virtualCamera;
    public Transform target; 
    public float orbitSpeed = 5f;
    public float distance = 10f; 
    private float _yaw;
    private float _pitch; 

    void Start()
    {

    }

    void Update()
    {
        HandleInpute(); 

        Quaternion rotation = Quaternion.Euler(_pitch, _yaw, 0);
        RotateCamera(rotation);

    }

    private void HandleInpute()
    {
        Vector2 delta = Vector2.zero;

        if (Input.touchCount > 0)
        {
            // A touch takes priority over the mouse; with neither, delta stays zero and the angles
            // hold.
            delta = Input.GetTouch(0).deltaPosition;

        }
        else if (Input.GetMouseButton(0))
        {
            delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }

        _yaw += delta.x * orbitSpeed * Time.deltaTime;
        _pitch -= delta.y * orbitSpeed * Time.deltaTime;
    }

    void RotateCamera(Quaternion rotation)
    {
        // The camera sits at distance behind the target along the rotated forward axis and faces
        // along that axis, toward the target.
        Vector3 position = rotation * new Vector3(0, 0, -distance); 
        transform.position = target.position + position;        
        transform.rotation = rotation;
    }
    
}
