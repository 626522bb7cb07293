// Stand-in of Unity's UnityEngine.GameObject: components, activation, tags, layers, messages and Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list whose first entry is the Transform, which a RectTransform
    /// replaces in place. activeInHierarchy is read up the parent chain. Component registration,
    /// activation changes and message calls are handed to EngineLoop. Unity throws when a tag is
    /// set that is not defined in the Tag Manager; here any string is stored and null becomes
    /// "Untagged". CompareTag is only a string comparison.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal int m_Layer;
        internal string m_Tag = "Untagged";
        internal bool m_IsAsset;

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform { m_GameObject = this };
            m_Components.Add(t);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        /// <summary>True for prefab assets (EngineLoop.CreatePrefab) and everything parented under one.</summary>
        internal bool isAsset
        {
            get
            {
                Transform t = transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject.m_IsAsset;
            }
        }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            EngineLoop.ChangeHierarchy(this, () => m_ActiveSelf = value);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && GetComponent(req) == null) AddComponent(req);
                }
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it doesn't allow multiple instances.");
                return null;
            }
            Component c = AddComponentRaw(componentType);
            EngineLoop.Activate(c);
            return c;
        }

        /// <summary>Creates and attaches the component, without lifecycle.</summary>
        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.Register(c);
            if (c is MonoBehaviour) EngineLoop.InitSerializedFields(c);
            return c;
        }

        /// <summary>A Transform subclass (RectTransform) takes the place of the Transform: same parent, children, sibling index and local pose.</summary>
        internal Transform ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type.IsInstanceOfType(old)) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children) child.m_Parent = t;
            List<Transform> siblings = old.Siblings;
            siblings[siblings.IndexOf(old)] = t;
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[0] = t;
            return t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var res = new List<Component>();
            CollectInChildren(type, includeInactive, res);
            return res.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) res.Add(c);
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, res);
            }
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            return GetComponentsInParent(type, includeInactive).FirstOrDefault();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var res = new List<Component>();
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (includeInactive || go.activeInHierarchy) res.AddRange(go.m_Components.Where(type.IsInstanceOfType));
            }
            return res.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls methodName (private ones too) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                if (args != null && value == null && m.GetParameters()[0].ParameterType.IsValueType)
                {
                    args[0] = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
                }
                EngineLoop.Call(c, m, args);
            }
            return received;
        }

        // ---- finding ----

        /// <summary>An active scene object by name, or by "A/B/C" path ("/A/B" from a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (GameObject go in EngineLoop.SceneObjects(false))
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.m_GameObject.name == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }
    }
}
