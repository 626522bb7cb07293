// Stand-in of Unity's UnityEngine.UI.InputField: text with onValueChanged, focus while selected, onEndEdit on submit or on leaving the field.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        public Graphic placeholder;
        public int characterLimit;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        private bool m_HasFocus;

        /// <summary>The label that shows the text.</summary>
        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        /// <summary>True while the field is being edited (from its selection to its end-edit).</summary>
        public bool isFocused
        {
            get { return m_HasFocus; }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            value = value ?? string.Empty;
            if (characterLimit > 0 && value.Length > characterLimit)
            {
                value = value.Substring(0, characterLimit);
            }
            if (m_Text == value)
            {
                return;
            }
            m_Text = value;
            UpdateLabel();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
            if (placeholder != null)
            {
                placeholder.enabled = m_Text.Length == 0;
            }
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                m_HasFocus = true;
            }
        }

        /// <summary>Ends the edit: fires onEndEdit when the field was being edited.</summary>
        public void DeactivateInputField()
        {
            if (!m_HasFocus)
            {
                return;
            }
            m_HasFocus = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        /// <summary>The end-edit waits until every deselect handler of this object ran (EventSystem fires it).</summary>
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            if (!EventSystem.DeferEndEdit(this))
            {
                DeactivateInputField();
            }
        }

        /// <summary>Hiding the field while it is edited ends the edit.</summary>
        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        /// <summary>The user pressed Enter: the edit ends (onEndEdit) and the field stays selected.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (m_HasFocus)
            {
                DeactivateInputField();
            }
            else
            {
                onEndEdit.Invoke(m_Text);
            }
        }
    }
}
