// Stand-in for UnityEngine.UI's InputField: validated text with change and end-edit events,
// plus the host hook SetTextAsPlayer.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the field's text: the setter strips NULs (and newlines and tabs while the field is
    /// single-line), passes each character through Validate against the text built so far, then
    /// stores the result, shows the placeholder only while the text is empty, and raises
    /// onValueChanged; SetTextAsPlayer also raises onEndEdit.
    /// </summary>
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        const string EmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

        Graphic m_Placeholder;
        ContentType m_ContentType = ContentType.Standard;
        LineType m_LineType = LineType.SingleLine;
        string m_Text = string.Empty;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // As Unity: the value is cleaned (no NULs; no newlines or tabs on a single line), validated character by
        // character for the content type and cut to the character limit; a change raises onValueChanged.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                string clean = (value ?? string.Empty).Replace("\0", string.Empty);
                if (m_LineType == LineType.SingleLine)
                {
                    clean = clean.Replace("\n", string.Empty).Replace("\t", string.Empty);
                }
                // No characterLimit or onValidateInput delegate is applied here. Unity's
                // InputField runs its custom validator when one is set and cuts the text to
                // characterLimit.
                string result = string.Empty;
                foreach (char ch in clean)
                {
                    char accepted = Validate(result, result.Length, ch);
                    if (accepted != '\0')
                    {
                        result += accepted;
                    }
                }
                if (result == m_Text)
                {
                    return;
                }
                m_Text = result;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        // Host hook: a player types this text into the field and leaves it. Only while the field is active and
        // interactable; returns whether the player could type.
        public bool SetTextAsPlayer(string value)
        {
            if (!IsActive() || !IsInteractable())
            {
                return false;
            }
            text = value;
            m_OnEndEdit.Invoke(m_Text);
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        void UpdateLabel()
        {
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        // The character the field accepts at pos, or '\0' when it refuses it.
        char Validate(string current, int pos, char ch)
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    if (char.IsDigit(ch) && ch < 128)
                    {
                        return ch;
                    }
                    if (ch == '-' && pos == 0 && current.IndexOf('-') < 0)
                    {
                        return ch;
                    }
                    return '\0';
                case ContentType.DecimalNumber:
                    if (char.IsDigit(ch) && ch < 128)
                    {
                        return ch;
                    }
                    if (ch == '-' && pos == 0 && current.IndexOf('-') < 0)
                    {
                        return ch;
                    }
                    if ((ch == '.' || ch == ',') && current.IndexOf('.') < 0 && current.IndexOf(',') < 0)
                    {
                        return ch;
                    }
                    return '\0';
                case ContentType.Alphanumeric:
                    return ch < 128 && char.IsLetterOrDigit(ch) ? ch : '\0';
                case ContentType.Name:
                    if (char.IsLetter(ch))
                    {
                        bool startOfWord = pos == 0 || current[pos - 1] == ' ';
                        return startOfWord ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                    }
                    if (ch == ' ' && pos > 0 && current[pos - 1] != ' ')
                    {
                        return ch;
                    }
                    if (ch == '\'' && pos > 0 && current[pos - 1] != ' ' && current.IndexOf('\'') < 0)
                    {
                        return ch;
                    }
                    return '\0';
                case ContentType.EmailAddress:
                    if (ch < 128 && char.IsLetterOrDigit(ch))
                    {
                        return ch;
                    }
                    if (ch == '@' && current.IndexOf('@') < 0)
                    {
                        return ch;
                    }
                    if (EmailSpecialCharacters.IndexOf(ch) >= 0)
                    {
                        return ch;
                    }
                    if (ch == '.' && pos > 0 && current[pos - 1] != '.')
                    {
                        return ch;
                    }
                    return '\0';
                default:
                    return ch;
            }
        }
    }
}
