using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Script.UISystem.View
{
    /// <summary>
    /// Shows and hides a model's labels together: their text fades in when they are shown and fades out
    /// before they are switched off. A new call stops the fades of the one before.
    /// </summary>
    public class LabelController : MonoBehaviour
    {
        [SerializeField] private List<TMP_Text> m_Labels = new List<TMP_Text>();
        [SerializeField] private float m_FadeDuration = 0.5f;

        private readonly List<Tween> _fades = new List<Tween>();

        public void ActivateAllLabels()
        {
            StopFades();
            foreach (var label in m_Labels)
            {
                label.gameObject.SetActive(true);
                _fades.Add(Fade(label, 1f));
            }
        }

        /// <summary>
        /// Each label is switched off once its text has faded out.
        /// </summary>
        public void FadeAllLabels()
        {
            StopFades();
            foreach (var label in m_Labels)
            {
                _fades.Add(Fade(label, 0f).OnComplete(() => label.gameObject.SetActive(false)));
            }
        }

        private Tweener Fade(TMP_Text label, float alpha)
        {
            return DOTween.To(() => label.color.a, value =>
            {
                var color = label.color;
                color.a = value;
                label.color = color;
            }, alpha, m_FadeDuration);
        }

        private void StopFades()
        {
            foreach (var fade in _fades)
            {
                fade.Kill();
            }
            _fades.Clear();
        }
    }
}
