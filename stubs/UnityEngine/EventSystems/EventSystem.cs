// Stand-in of Unity's UnityEngine.EventSystems.EventSystem: the current selection and the select/deselect events.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Tracks enabled event systems and the current selection, calling OnDeselect on the old
    /// object's handlers and then OnSelect on the new one's. Unlike Unity, current is the system
    /// enabled last rather than first.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        private static List<InputField> s_DeferredEndEdit;

        static EventSystem()
        {
            EngineLoop.OnReset += () =>
            {
                s_Enabled.Clear();
                s_DeferredEndEdit = null;
            };
        }

        /// <summary>The EventSystem enabled last.</summary>
        public static EventSystem current
        {
            get { return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null; }
        }

        private GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        private bool alreadySelecting;

        /// <summary>OnDeselect to the old object's handlers, then the end-edit of its InputFields, then OnSelect to the new one's.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            var pointer = new BaseEventData(this);
            if (alreadySelecting)
            {
                Debug.LogWarning("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
            {
                return;
            }
            alreadySelecting = true;
            try
            {
                var deferred = new List<InputField>();
                s_DeferredEndEdit = deferred;
                try
                {
                    foreach (var h in Handlers<IDeselectHandler>(m_CurrentSelected))
                    {
                        h.OnDeselect(pointer);
                    }
                }
                finally
                {
                    s_DeferredEndEdit = null;
                }
                // Unity's InputField ends its edit inside its own OnDeselect; here queued fields
                // end it only after the whole deselect pass.
                foreach (var field in deferred)
                {
                    field.DeactivateInputField();
                }
                m_CurrentSelected = selected;
                foreach (var h in Handlers<ISelectHandler>(m_CurrentSelected))
                {
                    h.OnSelect(pointer);
                }
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        /// <summary>Called by InputField.OnDeselect: true when its end-edit waits for the other deselect handlers.</summary>
        internal static bool DeferEndEdit(InputField field)
        {
            if (s_DeferredEndEdit == null)
            {
                return false;
            }
            if (!s_DeferredEndEdit.Contains(field))
            {
                s_DeferredEndEdit.Add(field);
            }
            return true;
        }

        /// <summary>The enabled components of an active object that implement T, in component order.</summary>
        internal static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return list;
            }
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.enabled))
                {
                    list.Add(h);
                }
            }
            return list;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            base.OnDisable();
        }
    }
}
