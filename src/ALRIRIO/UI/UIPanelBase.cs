using DG.Tweening;
using UnityEngine;

namespace ALRIRIO.UI
{
    /// <summary>
    /// A panel that shows and hides its m_Panel object; subclasses pop their panel in when they show it.
    /// Declares no Awake or Start, so a subclass's own ones run.
    /// </summary>
    public class UIPanelBase : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Panel;

        public virtual void Show()
        {
            if (m_Panel)
                m_Panel.SetActive(true);
        }

        public void Hide()
        {
            if (m_Panel)
                m_Panel.SetActive(false);
        }

        /// <summary>
        /// Grows the rect from startScale to full size with an overshoot. A rect not yet known (null) is skipped.
        /// </summary>
        protected void RectPopIn(RectTransform rect, float duration, float startScale)
        {
            if (!rect)
                return;

            rect.DOKill();
            rect.localScale = Vector3.one * startScale;
            rect.DOScale(1f, duration).SetEase(Ease.OutBack);
        }
    }
}
