// Stand-in of TextMeshPro's input field and input validator, for running this project without it.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>A custom validator: it puts the character into the text itself and returns it, or returns '\0' to refuse it.</summary>
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable, User.ITypable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] TMP_Text m_TextComponent;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] CharacterValidation m_CharacterValidation;
        [SerializeField] TMP_InputValidator m_InputValidator;
        [SerializeField] bool m_HideMobileInput;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] SelectionEvent m_OnDeselect = new SelectionEvent();
        [NonSerialized] bool editing;
        [NonSerialized] int caret;
        /// <summary>Focusing selects all the text (onFocusSelectAll, true by default), so the next character replaces it.</summary>
        [NonSerialized] bool selectedAll;
        [NonSerialized] bool activating;

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        public bool shouldHideMobileInput { get => m_HideMobileInput; set => m_HideMobileInput = value; }

        /// <summary>The text that shows the field's text (masked for a password).</summary>
        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; ForceLabelUpdate(); } }
        public CharacterValidation characterValidation { get => m_CharacterValidation; set => m_CharacterValidation = value; }
        /// <summary>Setting a validator makes the validation CustomValidator.</summary>
        public TMP_InputValidator inputValidator
        {
            get => m_InputValidator;
            set { m_InputValidator = value; if (value != null) m_CharacterValidation = CharacterValidation.CustomValidator; }
        }

        /// <summary>Setting the content type sets the validation that goes with it (Custom keeps the one set).</summary>
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                switch (value)
                {
                    case ContentType.IntegerNumber: m_CharacterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: m_CharacterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: m_CharacterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: m_CharacterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Pin: m_CharacterValidation = CharacterValidation.Digit; break;
                    case ContentType.Custom: break;
                    default: m_CharacterValidation = CharacterValidation.None; break;
                }
            }
        }

        /// <summary>The real text, also for a password; listeners hear only of a change.</summary>
        public string text { get => m_Text; set => Set(value, true); }

        void Set(string value, bool notify)
        {
            value ??= "";
            if (m_Text == value) return;
            m_Text = value;
            caret = Math.Min(caret, value.Length);
            if (m_TextComponent != null) ForceLabelUpdate(); else Player.Text(this, Shown);
            if (notify) m_OnValueChanged.Invoke(value);
        }

        /// <summary>What the field shows: a password or pin as asterisks.</summary>
        string Shown => m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;

        bool Focused => editing && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;

        /// <summary>Shows the text (masked for a password) in the text component now.</summary>
        public void ForceLabelUpdate() { if (m_TextComponent != null) m_TextComponent.text = Shown; }

        /// <summary>Selects the field and starts editing, with all its text selected, on the field's next LateUpdate: after
        /// every Start of the frame has run, so their onSelect listeners hear it.</summary>
        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable()) activating = true;
        }

        void LateUpdate()
        {
            if (!activating) return;
            activating = false;
            if (!IsActive() || !IsInteractable()) return;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject) es.SetSelectedGameObject(gameObject);
            else editing = selectedAll = true;
        }

        /// <summary>Ends editing (onEndEdit); with clearSelection it also gives up the selection.</summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (editing) { editing = false; m_OnEndEdit.Invoke(m_Text); }
            var es = EventSystem.current;
            if (clearSelection && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
            if (IsActive() && IsInteractable()) editing = selectedAll = true;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            m_OnDeselect.Invoke(m_Text);
            base.OnDeselect(eventData);
        }

        /// <summary>A press on the field while it is selected but no longer editing starts editing again.</summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (eventData.button == PointerEventData.InputButton.Left && !editing && IsActive() && IsInteractable()
                && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) editing = selectedAll = true;
        }

        /// <summary>A typed character, taken only while the field is being edited. Enter ends the edit; another character goes
        /// through the custom validator (which puts it into the text itself) or the validation rule, in place of the text
        /// while all of it is selected.</summary>
        void User.ITypable.TypeCharacter(char c)
        {
            if (!IsActive() || !IsInteractable() || !Focused) return;
            if (c == '\n' || c == '\r') { DeactivateInputField(); return; }
            string t = selectedAll ? "" : m_Text;
            int pos = caret = Math.Clamp(caret, 0, t.Length);
            if (m_CharacterValidation == CharacterValidation.CustomValidator && m_InputValidator != null)
            {
                if (m_InputValidator.Validate(ref t, ref pos, c) == '\0') return;
            }
            else
            {
                char ok = Validate(t, pos, c);
                if (ok == '\0') return;
                t = t.Insert(pos++, ok.ToString());
            }
            t ??= "";
            selectedAll = false;
            caret = Math.Clamp(pos, 0, t.Length);
            Set(t, true);
        }

        /// <summary>The character as the validation lets it in at pos, or '\0'.</summary>
        char Validate(string t, int pos, char c)
        {
            bool Letter(char x) => x < 128 && char.IsLetter(x);
            bool Digit(char x) => x >= '0' && x <= '9';
            bool signFirst = pos == 0 && t.StartsWith("-");
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Digit: return Digit(c) ? c : '\0';
                case CharacterValidation.Integer:
                    if (Digit(c)) return signFirst ? '\0' : c;
                    return c == '-' && pos == 0 && !t.Contains("-") ? c : '\0';
                case CharacterValidation.Decimal:
                    if (Digit(c)) return signFirst ? '\0' : c;
                    if (c == '-') return pos == 0 && !t.Contains("-") ? c : '\0';
                    return c == '.' && !t.Contains(".") && !signFirst ? c : '\0';
                case CharacterValidation.Alphanumeric: return Letter(c) || Digit(c) ? c : '\0';
                case CharacterValidation.Name:
                    {
                        char prev = pos > 0 ? t[pos - 1] : ' ';
                        if (Letter(c)) return prev == ' ' ? char.ToUpperInvariant(c) : prev == '\'' ? c : char.ToLowerInvariant(c);
                        if (c == ' ') return pos > 0 && prev != ' ' && prev != '\'' ? c : '\0';
                        return c == '\'' && Letter(prev) && !t.Contains("'") ? c : '\0';
                    }
                case CharacterValidation.EmailAddress:
                    if (Letter(c) || Digit(c)) return c;
                    if (c == '@') return t.Contains("@") || pos == 0 ? '\0' : c;
                    if (c == '.') return pos > 0 && t[pos - 1] != '.' && t[pos - 1] != '@' ? c : '\0';
                    return "!#$%&'*+-/=?^_`{|}~".IndexOf(c) >= 0 ? c : '\0';
                default: return c;
            }
        }
    }
}
