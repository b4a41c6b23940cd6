using System;
using System.Collections.Generic;
using Script.NewInputSystem;
using Script.UISystem.View;
using UnityEngine;

namespace BIO_CHA_3
{
    /// <summary>
    /// One section of a biology chapter: the camera it is seen through, its labels, the models whose
    /// materials fade with it, and the objects shown only while it is current.
    /// </summary>
    [Serializable]
    public class BiologySectionData
    {
        public int m_CameraIndex;
        public CameraPanner cameraPanner;
        public List<Transform> m_Transforms = new List<Transform>();

        [SerializeField] private List<LabelController> m_LabelControllers = new List<LabelController>();
        [SerializeField] private List<MaterialController> m_MaterialControllers = new List<MaterialController>();
        [SerializeField] private float m_ActivationTime = 1f;
        [SerializeField] private float m_DeactivationTime = 1f;

        public IEnumerable<LabelController> LabelControllers => m_LabelControllers;
        public IEnumerable<MaterialController> MaterialControllers => m_MaterialControllers;
        public float ActivationTime => m_ActivationTime;
        public float DeactivationTime => m_DeactivationTime;

        /// <summary>
        /// Puts the section in its hidden state until it is chosen: labels faded, materials dissolved at
        /// once, lines and objects off.
        /// </summary>
        public void InitData()
        {
            foreach (var labelController in m_LabelControllers)
            {
                labelController.FadeAllLabels();
            }

            foreach (var materialController in m_MaterialControllers)
            {
                materialController.DissolveMeshRenderers(0f);
                materialController.DissolveLineRenderers();
            }

            foreach (var transform in m_Transforms)
            {
                transform.gameObject.SetActive(false);
            }
        }
    }
}
