// Part of the headless stand-in for the Unity engine: UnityEngine.UI.InputField (text with validation, character limit, label/placeholder update, onValueChanged/onEndEdit; typing comes from the host).
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Input Field", 31)]
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private bool m_HideMobileInput;
        [NonSerialized] private OnValidateInput m_OnValidateInput;
        [NonSerialized] private bool m_Focused;

        public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public char asteriskChar { get => m_AsteriskChar; set { m_AsteriskChar = value; UpdateLabel(); } }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool shouldHideMobileInput { get => m_HideMobileInput; set => m_HideMobileInput = value; }
        public bool multiLine => m_LineType != LineType.SingleLine;
        public bool isFocused => m_Focused;
        public bool wasCanceled { get; private set; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        [Obsolete("onValueChange has been renamed to onValueChanged")] public OnChangeEvent onValueChange { get => onValueChanged; set => onValueChanged = value; }
        public OnValidateInput onValidateInput { get => m_OnValidateInput; set => m_OnValidateInput = value; }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set { m_CharacterLimit = Math.Max(0, value); if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) SetText(m_Text); }
        }

        public ContentType contentType { get => m_ContentType; set { m_ContentType = value; EnforceContentType(); } }
        public LineType lineType { get => m_LineType; set { m_LineType = value; SetToCustomIfContentTypeIs(ContentType.Standard, ContentType.Autocorrected, ContentType.IntegerNumber, ContentType.DecimalNumber, ContentType.Alphanumeric, ContentType.Name, ContentType.EmailAddress, ContentType.Password, ContentType.Pin); } }
        public InputType inputType { get => m_InputType; set { m_InputType = value; SetToCustom(); UpdateLabel(); } }
        public CharacterValidation characterValidation { get => m_CharacterValidation; set { m_CharacterValidation = value; SetToCustom(); } }

        /// <summary>Setting text from code: single-line fields drop newlines, validation and the limit apply, onValueChanged fires if it changed.</summary>
        public string text { get => m_Text; set => SetText(value); }

        void SetText(string value)
        {
            if (value == null) value = "";
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
            if (m_OnValidateInput != null || m_CharacterValidation != CharacterValidation.None)
            {
                var sb = new StringBuilder();
                foreach (var c in value)
                {
                    var ch = m_OnValidateInput != null ? m_OnValidateInput(sb.ToString(), sb.Length, c) : Validate(sb.ToString(), sb.Length, c);
                    if (ch != 0) sb.Append(ch);
                }
                value = sb.ToString();
            }
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) { UpdateLabel(); return; }
            m_Text = value;
            SendOnValueChangedAndUpdateLabel();
        }

        void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard: m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.Autocorrected: m_InputType = InputType.AutoCorrect; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.IntegerNumber: Single(InputType.Standard, CharacterValidation.Integer); break;
                case ContentType.DecimalNumber: Single(InputType.Standard, CharacterValidation.Decimal); break;
                case ContentType.Alphanumeric: Single(InputType.Standard, CharacterValidation.Alphanumeric); break;
                case ContentType.Name: Single(InputType.Standard, CharacterValidation.Name); break;
                case ContentType.EmailAddress: Single(InputType.Standard, CharacterValidation.EmailAddress); break;
                case ContentType.Password: Single(InputType.Password, CharacterValidation.None); break;
                case ContentType.Pin: Single(InputType.Password, CharacterValidation.Integer); break;
            }
            UpdateLabel();
        }

        void Single(InputType input, CharacterValidation validation) { m_LineType = LineType.SingleLine; m_InputType = input; m_CharacterValidation = validation; }
        void SetToCustom() { if (m_ContentType != ContentType.Custom) m_ContentType = ContentType.Custom; }
        void SetToCustomIfContentTypeIs(params ContentType[] types) { if (Array.IndexOf(types, m_ContentType) >= 0) SetToCustom(); }

        /// <summary>Unity's per-character filter for the built-in validations; 0 rejects the character.</summary>
        protected char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.None: return ch;
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    if (ch == '.' && m_CharacterValidation == CharacterValidation.Decimal && !text.Contains(".")) return ch;
                    return (char)0;
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                case CharacterValidation.Name:
                    if (char.IsLetter(ch))
                    {
                        bool wordStart = pos == 0 || text[pos - 1] == ' ';
                        return wordStart ? char.ToUpper(ch) : char.ToLower(ch);
                    }
                    if (ch == '\'' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'' && !text.Contains("'")) return ch;
                    if (ch == ' ' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return ch;
                    return (char)0;
                case CharacterValidation.EmailAddress:
                    if ((ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z')) return ch;
                    if (ch == '@' && text.IndexOf('@') == -1) return ch;
                    if ("!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0) return ch;
                    if (ch == '.' && (pos == 0 || text[pos - 1] != '.') && (pos >= text.Length || text[pos] != '.')) return ch;
                    return (char)0;
            }
            return ch;
        }

        /// <summary>Typing one character at the end, as a keyboard would (validation, character limit, onValueChanged).</summary>
        protected virtual void Append(char input)
        {
            if (m_ReadOnly) return;
            if (input == '\n' && m_LineType != LineType.MultiLineNewline) return;
            if (m_OnValidateInput != null) input = m_OnValidateInput(m_Text, m_Text.Length, input);
            else if (m_CharacterValidation != CharacterValidation.None) input = Validate(m_Text, m_Text.Length, input);
            if (input == 0) return;
            if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit) return;
            m_Text += input;
            SendOnValueChangedAndUpdateLabel();
        }

        protected virtual void Append(string input) { foreach (var c in input ?? "") Append(c); }

        /// <summary>Host typing: focus, replace or append the text one character at a time, then (optionally) end the edit.</summary>
        internal bool SimulateTyping(string input, bool replace, bool endEdit)
        {
            if (!m_Focused) ActivateInputField();
            if (!m_Focused || m_ReadOnly) return false;
            if (replace && m_Text.Length > 0 && !m_ReadOnly) { m_Text = ""; SendOnValueChangedAndUpdateLabel(); }
            Append(input);
            if (endEdit) DeactivateInputField();
            return true;
        }

        void SendOnValueChangedAndUpdateLabel()
        {
            UpdateLabel();
            m_OnValueChanged?.Invoke(m_Text);
        }

        public void ForceLabelUpdate() => UpdateLabel();

        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_Focused = true;
            wasCanceled = false;
        }

        /// <summary>Ends editing: onEndEdit fires with the text (Unity does this when the field loses focus).</summary>
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            if (IsInteractable()) m_OnEndEdit?.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!m_Focused) ActivateInputField(); else DeactivateInputField();
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null) m_Text = string.Empty;
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            m_Focused = false;
            base.OnDisable();
        }
    }
}
