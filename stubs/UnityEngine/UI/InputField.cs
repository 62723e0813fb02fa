// Stand-in for the Unity engine: UI InputField.
// Text with character limit and validation, focus, the shown text in its Text component, the placeholder,
// onValueChanged / onEndEdit / onSubmit. Characters come from the host.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6,
        EmailAddress = 7, NintendoNetworkAccount = 8, Social = 9, Search = 10, DecimalPad = 11, OneTimeCode = 12
    }
}

namespace UnityEngine.UI
{
    public class InputField : Selectable, IUpdateSelectedHandler, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private TouchScreenKeyboardType m_KeyboardType = TouchScreenKeyboardType.Default;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private EndEditEvent m_OnEndEdit = new EndEditEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private OnValidateInput m_OnValidateInput;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private bool m_ShouldActivateOnSelect = true;

        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private bool m_WasCanceled;
        [NonSerialized] private string m_OriginalText = "";
        [NonSerialized] private int m_CaretPosition;
        [NonSerialized] private int m_CaretSelectPosition;

        protected InputField() { }

        // ---- settings -------------------------------------------------------------------------

        public bool isFocused => m_AllowInput;

        public ContentType contentType
        {
            get => m_ContentType;
            set { if (m_ContentType == value) return; m_ContentType = value; EnforceContentType(); }
        }

        public OnValidateInput onValidateInput { get => m_OnValidateInput; set => m_OnValidateInput = value; }

        public int caretPosition
        {
            get => m_CaretSelectPosition;
            set { selectionAnchorPosition = value; selectionFocusPosition = value; }
        }

        public int selectionAnchorPosition { get => m_CaretPosition; set => m_CaretPosition = Mathf.Clamp(value, 0, text.Length); }
        public int selectionFocusPosition { get => m_CaretSelectPosition; set => m_CaretSelectPosition = Mathf.Clamp(value, 0, text.Length); }

        private void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard: Content(InputType.Standard, TouchScreenKeyboardType.Default, CharacterValidation.None, false); break;
                case ContentType.Autocorrected: Content(InputType.AutoCorrect, TouchScreenKeyboardType.Default, CharacterValidation.None, false); break;
                case ContentType.IntegerNumber: Content(InputType.Standard, TouchScreenKeyboardType.NumberPad, CharacterValidation.Integer, true); break;
                case ContentType.DecimalNumber: Content(InputType.Standard, TouchScreenKeyboardType.NumbersAndPunctuation, CharacterValidation.Decimal, true); break;
                case ContentType.Alphanumeric: Content(InputType.Standard, TouchScreenKeyboardType.ASCIICapable, CharacterValidation.Alphanumeric, true); break;
                case ContentType.Name: Content(InputType.Standard, TouchScreenKeyboardType.Default, CharacterValidation.Name, true); break;
                case ContentType.EmailAddress: Content(InputType.Standard, TouchScreenKeyboardType.EmailAddress, CharacterValidation.EmailAddress, true); break;
                case ContentType.Password: Content(InputType.Password, TouchScreenKeyboardType.Default, CharacterValidation.None, true); break;
                case ContentType.Pin: Content(InputType.Password, TouchScreenKeyboardType.NumberPad, CharacterValidation.Integer, true); break;
            }
            UpdateLabel();
        }

        private void Content(InputType it, TouchScreenKeyboardType kt, CharacterValidation cv, bool singleLine)
        {
            m_InputType = it;
            m_KeyboardType = kt;
            m_CharacterValidation = cv;
            if (singleLine) m_LineType = LineType.SingleLine;
        }

        // ---- text -----------------------------------------------------------------------------

        public string text
        {
            get => m_Text ?? string.Empty;
            set => SetText(value);
        }

        // Setting the text runs each character through the validator (when there is one) and the character limit.
        protected virtual void SetText(string value, bool sendCallback = true)
        {
            if (text == value) return;
            value = (value ?? "").Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
            string result;
            if (m_OnValidateInput != null || m_CharacterValidation != CharacterValidation.None)
            {
                result = "";
                var validator = m_OnValidateInput ?? Validate;
                int n = m_CharacterLimit > 0 ? Math.Min(m_CharacterLimit, value.Length) : value.Length;
                for (int i = 0; i < n; i++)
                {
                    char c = validator(result, result.Length, value[i]);
                    if (c != 0) result += c;
                }
            }
            else result = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            // When validation or the limit leaves the text as it was, this stub returns without
            // sending onValueChanged, unlike Unity, which sends it whenever sendCallback is true.
            if (result == text) { UpdateLabel(); return; }
            m_Text = result;
            m_CaretPosition = Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
            m_CaretSelectPosition = Mathf.Clamp(m_CaretSelectPosition, 0, m_Text.Length);
            if (sendCallback) SendOnValueChanged();
            UpdateLabel();
        }

        private void SendOnValueChanged() => m_OnValueChanged?.Invoke(text);
        protected void SendOnSubmit() => m_OnSubmit?.Invoke(text);
        protected void SendOnEndEdit() => m_OnEndEdit?.Invoke(text);

        // What the text component shows: the text, or asterisks for passwords; the placeholder only while empty.
        protected void UpdateLabel()
        {
            bool isEmpty = string.IsNullOrEmpty(text);
            if (m_Placeholder != null) m_Placeholder.enabled = isEmpty;
            if (m_TextComponent == null) return;
            m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, text.Length) : text;
        }

        // A typed character: validated (a '\0' from the validator drops it), inserted at the caret within the limit.
        protected virtual void Append(char input)
        {
            if (m_ReadOnly || !m_AllowInput) return;
            if (char.IsSurrogate(input) || input == '\0') return;
            if (m_OnValidateInput != null) input = m_OnValidateInput(text, caretPosition, input);
            else if (m_CharacterValidation != CharacterValidation.None) input = Validate(text, caretPosition, input);
            if (input == 0) return;
            Insert(input);
        }

        private void Insert(char c)
        {
            if (m_ReadOnly) return;
            DeleteSelection();
            if (m_CharacterLimit > 0 && text.Length >= m_CharacterLimit) return;
            int pos = Mathf.Clamp(m_CaretSelectPosition, 0, text.Length);
            m_Text = text.Insert(pos, c.ToString());
            m_CaretPosition = m_CaretSelectPosition = pos + 1;
            SendOnValueChanged();
            UpdateLabel();
        }

        private void DeleteSelection()
        {
            if (m_CaretPosition == m_CaretSelectPosition) return;
            int a = Math.Min(m_CaretPosition, m_CaretSelectPosition), b = Math.Max(m_CaretPosition, m_CaretSelectPosition);
            m_Text = text.Remove(a, b - a);
            m_CaretPosition = m_CaretSelectPosition = a;
        }

        // A key from the host while focused: characters are appended, '\b' deletes, '\n' submits a single line,
        // escape (0x1b) cancels.
        internal void ProcessChar(char c)
        {
            if (!m_AllowInput) return;
            switch (c)
            {
                case '\b':
                    if (m_ReadOnly) return;
                    if (m_CaretPosition != m_CaretSelectPosition) DeleteSelection();
                    else if (m_CaretSelectPosition > 0)
                    {
                        m_Text = text.Remove(m_CaretSelectPosition - 1, 1);
                        m_CaretPosition = m_CaretSelectPosition = m_CaretSelectPosition - 1;
                    }
                    else return;
                    SendOnValueChanged();
                    UpdateLabel();
                    return;
                case '\x1b':
                    m_WasCanceled = true;
                    DeactivateInputField();
                    return;
                case '\r':
                case '\n':
                    if (m_LineType != LineType.MultiLineNewline)
                    {
                        SendOnSubmit();
                        DeactivateInputField();
                        return;
                    }
                    Append('\n');
                    return;
                default:
                    Append(c);
                    return;
            }
        }

        protected char Validate(string text, int pos, char ch)
        {
            if (m_CharacterValidation == CharacterValidation.None || !enabled) return ch;
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    bool dashAllowed = pos == 0 && !text.StartsWith("-");
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && dashAllowed) return ch;
                    if (m_CharacterValidation == CharacterValidation.Decimal && (ch == '.' || ch == ',') && text.IndexOf('.') < 0 && text.IndexOf(',') < 0) return ch;
                    return '\0';
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : '\0';
                case CharacterValidation.Name:
                    // Letters, single spaces and apostrophes; each word starts with a capital.
                    if (char.IsLetter(ch))
                    {
                        bool wordStart = pos == 0 || text[pos - 1] == ' ';
                        return wordStart ? char.ToUpper(ch) : (pos > 0 && text[pos - 1] != '\'' ? char.ToLower(ch) : ch);
                    }
                    if (ch == '\'' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'' && !text.Contains("'")) return ch;
                    if (ch == ' ' && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return ch;
                    return '\0';
                case CharacterValidation.EmailAddress:
                    if (char.IsLetterOrDigit(ch) && ch < 128) return ch;
                    if (ch == '@' && text.IndexOf('@') == -1) return ch;
                    if ("!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0) return ch;
                    if (ch == '.' && pos > 0 && text[pos - 1] != '.' && text[pos - 1] != '@' && (pos >= text.Length || (text[pos] != '.' && text[pos] != '@'))) return ch;
                    return '\0';
            }
            return ch;
        }

        // ---- focus ----------------------------------------------------------------------------

        public void ActivateInputField()
        {
            // Focus is taken at once here, even without a Text component, unlike Unity, which
            // returns when there is no text component with a font and defers the activation to its
            // next LateUpdate.
            if (!IsActive() || !IsInteractable() || m_AllowInput) return;
            m_AllowInput = true;
            m_OriginalText = text;
            m_WasCanceled = false;
            // The caret lands after the last character with nothing selected, unlike Unity, which
            // selects the whole text on focus, so the first keystroke replaces it.
            m_CaretPosition = m_CaretSelectPosition = text.Length;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
            UpdateLabel();
        }

        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (m_WasCanceled) text = m_OriginalText;
            SendOnEndEdit();
            UpdateLabel();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (m_ShouldActivateOnSelect) ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!isFocused) ActivateInputField();
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, which reads the queued keyboard events here every
        /// frame while selected; here characters arrive only through ProcessChar.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData) { }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null) m_Text = string.Empty;
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
