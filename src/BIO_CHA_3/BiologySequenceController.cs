/*
 * Shows one biology section at a time. Switching fades the current section out, passes the new
 * section's camera index to the section-changed notification, then fades the new section in. Each
 * fade stamps its delayed DOTween call with the section data as id, so a later fade of the same
 * section kills a pending earlier one. Fading out dissolves labels and renderers and, after
 * DeactivationTime, turns objects off and resets the camera panner. Fading in activates labels and
 * renderers and turns objects on after ActivationTime.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using DG.Tweening;
using Script.Audio;
using Script.UISystem.View;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace BIO_CHA_3
{
    public class BiologySequenceController : SequenceController
    {
        /// <summary>
        /// One entry per section; SetSection indexes it directly, so an index out of range throws.
        /// </summary>
        [SerializeField] private List<BiologySectionData> m_SectionData = new List<BiologySectionData>();
        /// <summary>
        /// Null until the first SetSection, which is why that first call fades nothing out.
        /// </summary>
        private BiologySectionData _currentBiologySectionData;
        
        
        /// <summary>
        /// Calls InitData on each section in list order.
        /// </summary>
        protected override void InitSectionData()
        {
            foreach (var data in m_SectionData)
            {
                data.InitData();
            }
        }

        
        protected override void SetSection(int sectionIndex)
        {
            // Choosing the section already shown does nothing, so no fade or click sound replays.
            if(_currentBiologySectionData == m_SectionData[sectionIndex]) return;
            
             //Deactivate previous section
            if (_currentBiologySectionData != null)
                DisableCurrentSection();

            // Change camera
            _currentBiologySectionData = m_SectionData[sectionIndex];
            // The camera index is passed on before the new section starts fading in.
            InvokeOnSectionChanged(m_SectionData[sectionIndex].m_CameraIndex);


            // Activate new section
            EnableNewSection();
        }

        protected override void EnableNewSection()
        {
            FadeInSection(_currentBiologySectionData);
        }

        protected override void DisableCurrentSection()
        {
            FadeOutSection(_currentBiologySectionData);

            // Sub-menus inside the outgoing section are hidden at once, not after the delay.
            foreach (Transform t in _currentBiologySectionData.m_Transforms)
            {
                // Hide submenus
                if (t.TryGetComponent(out SubSectionController subMenu))
                {
                    subMenu.SubMenu.Hide();
                }

                // Hide toggle submenus
                if (t.TryGetComponent(out ToggleSubsectionController toggleSubMenu))
                {
                    toggleSubMenu.SubMenuToggleControll.Hide();
                }
            }
        }
        private void FadeInSection(BiologySectionData biologySectionData)
        {
            // A delayed call of this section's last fade out, still pending, would hide it again.
            DOTween.Kill(biologySectionData);

            foreach (var labelController in biologySectionData.LabelControllers)
            {
                labelController.ActivateAllLabels();
            }

            foreach (var materialController in biologySectionData.MaterialControllers)
            {
                materialController.ActivateAllRenderers(biologySectionData.ActivationTime);
            }
            
            
            // Objects turn on only once ActivationTime has passed, the same span given to the
            // renderers' activation.
            DOVirtual.DelayedCall(biologySectionData.ActivationTime, () =>
            {
                foreach (var transform in biologySectionData.m_Transforms)
                {
                    transform.gameObject.SetActive(true);
                }
            }).SetId(biologySectionData);
            
            // The click sound plays on every fade in, the first section included.
            AudioManager.Instance.PlaySfx(SoundType.Click);
        }

        private void FadeOutSection(BiologySectionData biologySectionData)
        {
            // Likewise a pending delayed call of its last fade in would show it while it fades out.
            DOTween.Kill(biologySectionData);

            foreach (var labelController in biologySectionData.LabelControllers)
            {
                labelController.FadeAllLabels();
            }

            foreach (var materialController in biologySectionData.MaterialControllers)
            {
                materialController.DissolveMeshRenderers(biologySectionData.DeactivationTime);
                // Line renderers get no duration here, unlike mesh renderers.
                materialController.DissolveLineRenderers();
                
            }
            
            // Objects are turned off and the camera is reset only after DeactivationTime so the
            // dissolve can play out. Switching back within that time cancels the delayed call.
            DOVirtual.DelayedCall(biologySectionData.DeactivationTime, () =>
            {
                foreach (var transform in biologySectionData.m_Transforms)
                {
                    transform.gameObject.SetActive(false);
                }
                
                // The camera panner resets in the same delayed call that turns the objects off.
                biologySectionData.cameraPanner.ResetCamera();
            }).SetId(biologySectionData);
        }
    }
}
