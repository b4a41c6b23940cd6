/*
 * Shows one group of objects at a time and eases the virtual camera's field of view to that
 * group's value. Start hides every group, and each enable schedules group 0 to play one second
 * later through DOTween.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;
using DG.Tweening;

namespace Physics
{
    [System.Serializable]
    public class NorthSouthPoleData
    {
        public List<GameObject> mObjects = new List<GameObject>();
        public int mCameraVirtualCameraFOV;
    }

    public class NorthSouthPoleController : MonoBehaviour
    {
        public List<NorthSouthPoleData> mData = new List<NorthSouthPoleData>();
        public CinemachineVirtualCamera mVirtualCamera;

        private void Start()
        {
            CloseAll();
        }

        private void OnEnable()
        {
            DOVirtual.DelayedCall(1, () => { PlaySequence(0); });
        }

        public void CloseAll()
        {
            for (int i = 0; i < mData.Count; i++)
            {
                for (int j = 0; j < mData[i].mObjects.Count; j++)
                {
                    mData[i].mObjects[j].SetActive(false);
                }
            }
        }

        /// <summary>
        /// The index must be valid in mData. All groups are hidden first, so an object listed in
        /// several groups stays visible only if the chosen group lists it; the FOV tween starts
        /// from the current value and lasts 0.35 s.
        /// </summary>
        public void PlaySequence(int index)
        {
            CloseAll();
            for (int j = 0; j < mData[index].mObjects.Count; j++)
            {
                mData[index].mObjects[j].SetActive(true);
            }

            DOVirtual.Float(mVirtualCamera.m_Lens.FieldOfView, mData[index].mCameraVirtualCameraFOV, 0.35f,
                value => { mVirtualCamera.m_Lens.FieldOfView = value; });
        }
    }
}
