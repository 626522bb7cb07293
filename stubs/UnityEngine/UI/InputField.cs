// Stand-in of Unity's UnityEngine.UI.InputField: text with onValueChanged, focus while selected, onEndEdit on submit or on leaving the field.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [SerializeField] private Text m_TextComponent;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        [SerializeField] private string m_Text = string.Empty;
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
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                UpdateLabel();
                onValueChanged.Invoke(m_Text);
            }
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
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

        /// <summary>Selecting the field starts the edit.</summary>
        public void OnSelect(BaseEventData eventData)
        {
            if (IsActive() && interactable)
            {
                m_HasFocus = true;
            }
        }

        /// <summary>The end-edit waits until every deselect handler of this object ran (EventSystem fires it).</summary>
        public void OnDeselect(BaseEventData eventData)
        {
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
        public void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !interactable)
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
