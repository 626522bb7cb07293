// Stand-in of Unity's UnityEngine.Object: names, instance ids, fake null once destroyed, Destroy and Instantiate (hierarchy clone with remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceId = --s_NextId;
        private string m_Name = "";
        internal bool m_Destroyed, m_Dying;

        public string name
        {
            get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
            set
            {
                if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value;
                else m_Name = value ?? "";
            }
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xa = IsAlive(x), ya = IsAlive(y);
            if (!xa || !ya) return xa == ya;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }

        public override int GetHashCode() { return m_InstanceId; }

        public override string ToString() { return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        // ---- destruction ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Destroyed at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component of a GameObject is not allowed: " + obj.name); return; }
            EngineLoop.ScheduleDestroy(obj, Time.time + Math.Max(0f, t));
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component of a GameObject is not allowed: " + obj.name); return; }
            // allowDestroyingAssets is ignored and any live object is destroyed; Unity refuses
            // with an error to destroy an asset when the flag is false.
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Components of the given type on active scene objects (or the active scene GameObjects themselves).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var res = new List<Object>();
            foreach (GameObject go in EngineLoop.SceneObjects(false))
            {
                if (type.IsInstanceOfType(go)) res.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c)) res.Add(c);
                }
            }
            return res.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, false, null, null); }

        private static Object CloneObject(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineLoop.s_Suspend++;
            try
            {
                root = CloneHierarchy(srcGo, null, map);
                root.name = srcGo.name + "(Clone)";
                var pairs = map.Where(kv => kv.Key is Component).ToList();
                foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);
                Transform rt = root.transform, st = srcGo.transform;
                if (parent != null)
                {
                    if (worldStays)
                    {
                        rt.m_LocalPosition = st.position;
                        rt.m_LocalRotation = st.rotation;
                        rt.m_LocalScale = st.lossyScale;
                    }
                    rt.SetParent(parent, worldStays);
                }
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
            }
            finally
            {
                EngineLoop.s_Suspend--;
            }
            EngineLoop.ActivateTree(root);
            return original is Component ? (Object)map[original] : root;
        }

        private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            go.m_Tag = src.m_Tag;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) go.ReplaceTransform(st.GetType());
            Transform t = go.transform;
            map[st] = t;
            if (parent != null) t.SetParent(parent, false);
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform) continue;
                Component nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children.ToArray()) CloneHierarchy(child.gameObject, t, map);
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            ConstructorInfo copyCtor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { t }, null);
            // Without a copy constructor, MemberwiseClone makes the clone share every array, list
            // and other reference field with the original; Unity's Instantiate copies an asset's
            // serialized data instead.
            Object copy = copyCtor != null ? (Object)copyCtor.Invoke(new object[] { original }) : original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceId = --s_NextId;
            return copy;
        }

        // Fields declared by the engine core are the hierarchy's and lifecycle's: the clone builds its own.
        private static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            for (Type t = src.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field declared below the core types is copied, public or
                    // private, serialized or not; Unity's Instantiate copies only serialized
                    // fields, so in Unity a private field without SerializeField keeps its initial
                    // value in the clone.
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            }
        }

        /// <summary>Value for the clone: objects of the cloned hierarchy map to their copies, collections and [Serializable] classes are copied.</summary>
        private static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            // A UnityEvent field of the clone always starts as a new, empty event, so persistent
            // listeners set on the original are dropped; Unity's Instantiate copies them with the
            // event's serialized data.
            if (EngineLoop.IsUnityEvent(t)) return Activator.CreateInstance(t, true);
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(MapValue(arr.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(MapValue(e, map));
                return nl;
            }
            if (t.Namespace == "System.Collections.Generic" && v is IEnumerable)
            {
                try { return Activator.CreateInstance(t, v); } catch (MissingMethodException) { return v; }
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, MapValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            return v;
        }
    }
}
