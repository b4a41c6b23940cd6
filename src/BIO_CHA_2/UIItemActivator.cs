using Unity.Cinemachine;
using UnityEngine;

namespace BIO_CHA_2
{
    /// <summary>
    /// Shows the items only while the camera's priority is exactly 100.
    /// </summary>
    public class UIItemActivator : MonoBehaviour
    {
        public CinemachineCamera CamPriority;      // The CinemachineCamera to monitor
        public GameObject[] itemObject;     // The GameObjects to activate/deactivate based on CamPriority


        void LateUpdate()
        {
            for (int i = 0; i < itemObject.Length; i++)
            {
                // Checked every LateUpdate, so other scripts toggling these items are overridden
                // each frame.
                itemObject[i].SetActive(CamPriority.Priority == 100);
            }
        }
    }
}
