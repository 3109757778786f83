// Stand-in for the engine's InputField (UnityEngine.UI): keeps the text, filters it through the
// character validation and limit, shows it in its Text component (the placeholder only while it is
// empty) and raises onValueChanged and onEndEdit. There is no keyboard: a test types by setting
// text, and ends editing by selecting something else or calling DeactivateInputField.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the field's text, filters each assignment through the character validation and limit,
    /// and mirrors it into the label, where the placeholder shows only while the text is empty;
    /// focus is set by clicking or selecting and ended by deselecting or disabling, which raises
    /// onEndEdit.
    /// </summary>
    public class InputField : Selectable, IPointerClickHandler
    {
        public enum CharacterValidation
        {
            None = 0,
            Integer = 1,
            Decimal = 2,
            Alphanumeric = 3,
            Name = 4,
            EmailAddress = 5
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private const string EmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        [SerializeField]
        protected Text m_TextComponent;

        [SerializeField]
        protected Graphic m_Placeholder;

        [SerializeField]
        private CharacterValidation m_CharacterValidation = CharacterValidation.None;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        private UnityEvent<string> m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private UnityEvent<string> m_OnValueChanged = new OnChangeEvent();

        [NonSerialized]
        private bool _focused;

        protected InputField()
        {
        }

        public SubmitEvent onEndEdit
        {
            get { return (SubmitEvent)m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return (OnChangeEvent)m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set
            {
                m_Placeholder = value;
                UpdateLabel();
            }
        }

        public CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
            set { m_CharacterValidation = value; }
        }

        /// <summary>The most characters the text may hold; 0 for no limit.</summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public bool isFocused
        {
            get { return _focused; }
        }

        /// <summary>
        /// Setting keeps only the characters the validation allows, up to the limit; a change raises
        /// onValueChanged with the new text.
        /// </summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }

                var input = (value ?? string.Empty).Replace("\0", string.Empty);
                string accepted;
                if (m_CharacterValidation != CharacterValidation.None)
                {
                    accepted = string.Empty;
                    foreach (var character in input)
                    {
                        if (m_CharacterLimit > 0 && accepted.Length >= m_CharacterLimit)
                        {
                            break;
                        }

                        if (Accepts(accepted, character))
                        {
                            accepted += character;
                        }
                    }
                }
                else
                {
                    accepted = m_CharacterLimit > 0 && input.Length > m_CharacterLimit ? input.Substring(0, m_CharacterLimit) : input;
                }

                if (accepted == m_Text)
                {
                    return;
                }

                m_Text = accepted;
                m_OnValueChanged.Invoke(m_Text);
                UpdateLabel();
            }
        }

        /// <summary>Starts editing (the engine would open the keyboard).</summary>
        public void ActivateInputField()
        {
            // Focus is taken at once here and needs no font on the text component, whereas Unity's
            // InputField also returns when the label has no font and only takes focus on its next
            // update.
            if (m_TextComponent == null || !IsActive() || !IsInteractable())
            {
                return;
            }

            _focused = true;
        }

        /// <summary>Ends editing and raises onEndEdit with the text.</summary>
        public void DeactivateInputField()
        {
            if (!_focused)
            {
                return;
            }

            _focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            ActivateInputField();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null)
            {
                m_Text = string.Empty;
            }

            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }

            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        /// <summary>Whether the character may be added after the text already accepted.</summary>
        private bool Accepts(string current, char character)
        {
            var isLetter = (character >= 'a' && character <= 'z') || (character >= 'A' && character <= 'Z');
            var isDigit = character >= '0' && character <= '9';
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                    return isDigit || (character == '-' && current.Length == 0);
                case CharacterValidation.Decimal:
                    return isDigit || (character == '-' && current.Length == 0) || (character == '.' && current.IndexOf('.') < 0);
                case CharacterValidation.Alphanumeric:
                    return isLetter || isDigit;
                case CharacterValidation.Name:
                    // Letters keep their case here, unlike Unity, which capitalises a letter that
                    // starts a word and lowercases one that follows another letter.
                    return char.IsLetter(character) || ((character == ' ' || character == '\'') && current.Length > 0 && char.IsLetter(current[current.Length - 1]));
                case CharacterValidation.EmailAddress:
                    return isLetter || isDigit
                        || (character == '@' && current.IndexOf('@') < 0)
                        || EmailSpecialCharacters.IndexOf(character) >= 0
                        || (character == '.' && (current.Length == 0 || current[current.Length - 1] != '.'));
                default:
                    return true;
            }
        }
    }
}
