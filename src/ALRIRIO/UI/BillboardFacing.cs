/*
 * Each LateUpdate copies the main camera's rotation onto this object, so it stays parallel to the
 * view after the camera has moved that frame.
 */
namespace ALRIRIO.UI
{
    using UnityEngine;

    public class BillboardFacing : MonoBehaviour
    {
        private Camera _mainCam;
        private Quaternion _originalRotation;

        private void Start()
        {
            _originalRotation = transform.rotation;
            _mainCam = Camera.main;
        }



        void LateUpdate()
        {
            if (!_mainCam) // In case camera changes or is destroyed
                _mainCam = Camera.main;

            // With no camera tagged as main, the rotation is left as it was.
            if (!_mainCam) return;
            
            transform.rotation = _mainCam.transform.rotation;
        }


    }
}
