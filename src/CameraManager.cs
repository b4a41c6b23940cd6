/*
 * Keeps one camera from the serialized list in front by giving it priority 100 and every other
 * listed camera 10. It switches when SetCamera is called with a camera, or when SequenceController
 * raises OnSectionChanged with a list index. It listens for that event only while enabled.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    [SerializeField] private List<CinemachineCamera> m_CinemachineCameras = new();
    private CinemachineCamera _currentCam;
    public CinemachineCamera CurrentCam => _currentCam;

    private void OnEnable()
    {
        SequenceController.OnSectionChanged += SetCamera;
    }

    private void OnDisable()
    {
        SequenceController.OnSectionChanged -= SetCamera;
    }

    public void SetCamera(CinemachineCamera vcam)
    {
        // A null camera leaves both the priorities and CurrentCam unchanged.
        if (vcam == null) return;
        _currentCam = vcam;

        foreach (var cam in m_CinemachineCameras)
        {
            cam.Priority = cam == vcam ? 100 : 10;
        }
    }

    private void SetCamera(int index)
    {
        var vcam = m_CinemachineCameras[index];
        _currentCam = vcam;
        foreach (var cam in m_CinemachineCameras)
        {
            cam.Priority = cam == vcam ? 100 : 10;
        }
    }
}
