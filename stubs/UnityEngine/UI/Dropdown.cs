// Stand-in of Unity's UnityEngine.UI.Dropdown: options, a value that fires onValueChanged on a change, and the caption showing the chosen option.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        public Text captionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                {
                    return;
                }
                // The clamped index is compared with the current one, so asking for 5 with three
                // options while 2 is chosen gives no event here; Unity compares the raw input, so
                // it would assign 2 again and fire onValueChanged.
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>Shows the chosen option in the caption.</summary>
        private void RefreshShownValue()
        {
            string text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : null;
            if (captionText != null)
            {
                captionText.text = text ?? string.Empty;
            }
        }
    }
}
