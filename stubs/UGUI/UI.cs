// Stand-in of Unity's uGUI controls (UnityEngine.UI), for running this project without Unity.
// Graphics keep their state and draw nothing; controls keep Unity's documented rules.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic, User.IVisibleText
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public virtual string text
        {
            get => m_Text;
            set { value ??= ""; if (m_Text == value) return; m_Text = value; Player.Text(this, value); }
        }
        bool User.IVisibleText.Visible => isActiveAndEnabled;
        string User.IVisibleText.Shown => m_Text;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        /// <summary>Interactable unless it or an enclosing CanvasGroup says otherwise.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Unlike Unity, a navigation mode of None does not stop the selection, and no press
            // state or color transition is kept.
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.Unregister(this); m_Group = value; if (value != null && isActiveAndEnabled) value.Register(this); if (m_IsOn && value != null) value.NotifyToggleOn(this); }
        }

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // Unity in this case forces the toggle back on and still calls the listeners with
            // true; here the call changes nothing and sends nothing.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsOnlyOn(this) && isActiveAndEnabled) return;
            m_IsOn = value;
            if (value && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable() { m_Group?.Register(this); }
        protected override void OnDisable() { m_Group?.Unregister(this); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();
        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void Unregister(Toggle t) => toggles.Remove(t);
        internal bool IsOnlyOn(Toggle t) => toggles.Count(x => x.isOn) == 1 && t.isOn;
        /// <summary>
        /// Unity throws when the toggle is not part of this group; here any toggle is accepted.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in toggles.ToList())
                if (t != toggle && t.isOn)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
    }

    /// <summary>
    /// There is no drag or click handling: unlike Unity's Slider, the pointer never moves the
    /// value, only code does.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        /// <summary>Clamps to the range, rounds for whole numbers, and tells the listeners only of a change.</summary>
        protected virtual void Set(float input, bool sendCallback)
        {
            // A reversed range is swapped here, where Unity clamps to minValue..maxValue as given.
            float lo = Math.Min(m_MinValue, m_MaxValue), hi = Math.Max(m_MinValue, m_MaxValue);
            float v = Mathf.Clamp(input, lo, hi);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        bool dragging;

        RectTransform View => transform as RectTransform;

        Rect ContentInView()
        {
            var r = content.rect;
            Vector3 a = View.InverseTransformPoint(content.TransformPoint(new Vector3(r.x, r.y, 0))),
                b = View.InverseTransformPoint(content.TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0)));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        float Normalized(int axis)
        {
            if (content == null) return 0f;
            Rect c = ContentInView(), v = View.rect;
            float hidden = axis == 0 ? c.width - v.width : c.height - v.height;
            float past = axis == 0 ? v.x - c.x : v.y - c.y;
            if (hidden <= 0f) return past > 0f ? 1f : 0f;
            return past / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null) return;
            Rect c = ContentInView(), v = View.rect;
            float hidden = axis == 0 ? c.width - v.width : c.height - v.height;
            float shift = (Normalized(axis) - value) * Math.Max(hidden, 0f);
            Move(axis == 0 ? new Vector2(shift, 0) : new Vector2(0, shift));
        }

        public float horizontalNormalizedPosition { get => Normalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => Normalized(1); set => SetNormalized(value, 1); }

        /// <summary>Moves the content on the enabled axes, kept so that it covers the view.</summary>
        void Move(Vector2 delta)
        {
            if (content == null) return;
            if (!horizontal) delta.x = 0;
            if (!vertical) delta.y = 0;
            content.anchoredPosition += delta;
            for (int axis = 0; axis < 2; axis++)
            {
                float n = Normalized(axis);
                Rect c = ContentInView(), v = View.rect;
                float hidden = axis == 0 ? c.width - v.width : c.height - v.height;
                if (hidden <= 0f || (n >= 0f && n <= 1f)) continue;
                float fix = (n - Mathf.Clamp01(n)) * hidden;
                content.anchoredPosition += axis == 0 ? new Vector2(fix, 0) : new Vector2(0, fix);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left && IsActive()) dragging = true; }
        public virtual void OnDrag(PointerEventData eventData) { if (dragging && IsActive()) Move(eventData.delta); }
        public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;
        /// <summary>The wheel scrolls up toward the top and right toward the left end.</summary>
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            var d = data.scrollDelta;
            // There is no scrollSensitivity factor, and a vertical-only view does not turn
            // sideways wheel motion into vertical motion as Unity does.
            Move(new Vector2(d.x, -d.y));
        }
    }
}
