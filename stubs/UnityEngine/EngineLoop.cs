// Stand-in of Unity's player loop (stand-in hook, not Unity API): object registry, lifecycle by reflection, frames, destroys, scene load, prefabs, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        private static readonly List<(Object obj, double due)> s_PendingDestroy = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool s_Loading;
        internal static int s_Suspend;

        /// <summary>Raised once per frame in Step, after the pending Starts and before Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Raised by Reset so other stand-ins clear their static state.</summary>
        public static event Action OnReset;

        public static int frameCount { get { return Time.frameCount; } }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts' lifecycle methods, coroutines, invokes and messages (logged, then the loop goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static int ExceptionCount { get { return Exceptions.Count; } }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            s_Roots.Add(go.transform);
        }

        internal static void Register(Component c) { s_Components.Add(c); }

        /// <summary>Live scene GameObjects in creation order (not prefab assets).</summary>
        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed && !go.isAsset && (includeInactive || go.activeInHierarchy)) yield return go;
            }
        }

        // ---- lifecycle ----

        /// <summary>The instance method of that name and parameter count, private too; the most derived declaration wins.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>The method of that name taking value as its one parameter, else taking none (the other way round for a null value).</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            return FindMethod(type, name, value != null ? 1 : 0) ?? FindMethod(type, name, value != null ? 0 : 1);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Calls the lifecycle method (if the script has one); an IEnumerator result runs as a coroutine.</summary>
        private static void Message(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            if (Call(c, m, null) is IEnumerator e && c is MonoBehaviour mb && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(e);
        }

        internal static bool IsLive(Component c)
        {
            GameObject go = c.m_GameObject;
            return !c.m_Destroyed && go != null && !go.m_Destroyed && go.activeInHierarchy && !go.isAsset;
        }

        private static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.m_Enabled; }

        /// <summary>The component is (now) on a live active object: Awake once (unless deferred), then OnEnable when enabled.</summary>
        internal static void Activate(Component c)
        {
            if (c is Transform || !IsLive(c)) return;
            if (!c.m_Awoken)
            {
                if (s_Loading || s_Suspend > 0) return;
                c.m_Awoken = true;
                Message(c, "Awake");
                if (!IsLive(c)) return;
            }
            if (!c.m_OnEnabled && IsEnabled(c))
            {
                c.m_OnEnabled = true;
                Message(c, "OnEnable");
            }
        }

        private static void Deactivate(Component c, bool stopCoroutines)
        {
            if (c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                Message(c, "OnDisable");
            }
            if (stopCoroutines && c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Enabled) Activate(b);
            else Deactivate(b, false);
        }

        private static void CollectTree(GameObject go, List<GameObject> res)
        {
            res.Add(go);
            foreach (Transform c in go.transform.m_Children.ToArray()) CollectTree(c.m_GameObject, res);
        }

        private static List<Component> TreeComponents(GameObject root)
        {
            var gos = new List<GameObject>();
            CollectTree(root, gos);
            return gos.SelectMany(g => g.m_Components).ToList();
        }

        /// <summary>Applies a change to root's subtree (activation, parent) and runs OnDisable/OnEnable (and pending Awake) where liveness changed.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<Component> comps = TreeComponents(root);
            bool[] was = comps.Select(IsLive).ToArray();
            change();
            for (int i = 0; i < comps.Count; i++) if (was[i] && !IsLive(comps[i])) Deactivate(comps[i], true);
            for (int i = 0; i < comps.Count; i++) if (!was[i] && IsLive(comps[i])) Activate(comps[i]);
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (Component c in TreeComponents(root)) Activate(c);
        }

        /// <summary>Fills a new script's null serialized fields as Unity's serializer does: "" strings, empty arrays and lists, new UnityEvents.</summary>
        internal static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (!ft.IsAbstract && IsUnityEvent(ft)) f.SetValue(c, Activator.CreateInstance(ft, true));
                }
            }
        }

        internal static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Name == "UnityEventBase") return true;
            return false;
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, double due) { s_PendingDestroy.Add((obj, due)); }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Dying) return;
            var gos = new List<GameObject>();
            CollectTree(go, gos);
            foreach (GameObject g in gos) g.m_Dying = true;
            List<Component> comps = gos.SelectMany(g => g.m_Components).ToList();
            foreach (Component c in comps) Deactivate(c, true);
            foreach (Component c in comps)
            {
                if (c.m_Awoken && !c.m_Dying) Message(c, "OnDestroy");
                c.m_Dying = true;
            }
            go.transform.Siblings.Remove(go.transform);
            foreach (GameObject g in gos) g.m_Destroyed = true;
            foreach (Component c in comps) Kill(c);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Dying) return;
            c.m_Dying = true;
            Deactivate(c, true);
            if (c.m_Awoken) Message(c, "OnDestroy");
            c.m_GameObject?.m_Components.Remove(c);
            Kill(c);
        }

        private static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, co => true);
                Invokes.Cancel(mb, null);
            }
        }

        private static void RunPendingDestroys()
        {
            var due = s_PendingDestroy.Where(p => p.due <= Time.s_Time + 1e-5).ToList();
            s_PendingDestroy.RemoveAll(p => p.due <= Time.s_Time + 1e-5);
            foreach (var p in due) DestroyNow(p.obj);
        }

        // ---- hooks ----

        /// <summary>From here to EndSceneLoad, new components get no Awake/OnEnable (the scene's fields are being wired).</summary>
        public static void BeginSceneLoad() { s_Loading = true; }

        /// <summary>Awake then OnEnable, in creation order, of every deferred component whose object is active in hierarchy.</summary>
        public static void EndSceneLoad()
        {
            s_Loading = false;
            foreach (Component c in s_Components.ToArray()) if (!c.m_Awoken || !c.m_OnEnabled) Activate(c);
        }

        /// <summary>One frame: time, pending Start, BeforeUpdate, Update, coroutines, invokes, LateUpdate, end-of-frame coroutines, destroys, input flags.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            RunPendingStarts();
            try
            {
                BeforeUpdate?.Invoke();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
            RunMessage("Update");
            Coroutines.Run(false);
            Invokes.Run();
            RunMessage("LateUpdate");
            Coroutines.Run(true);
            RunPendingDestroys();
            Input.EndFrame();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        private static void RunPendingStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var todo = s_Components.Where(c => !c.m_Started && c.m_OnEnabled && IsLive(c)).ToList();
                if (todo.Count == 0) return;
                foreach (Component c in todo)
                {
                    if (c.m_Started || !c.m_OnEnabled || !IsLive(c)) continue;
                    c.m_Started = true;
                    Message(c, "Start");
                }
            }
        }

        private static void RunMessage(string name)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Started && c.m_OnEnabled && IsLive(c) && FindMethod(c.GetType(), name, 0) != null) Message(c, name);
            }
        }

        /// <summary>Live scene MonoBehaviours, in creation order (Application.Quit sends them OnApplicationQuit).</summary>
        internal static void SendToAll(string name)
        {
            foreach (Component c in s_Components.ToArray()) if (c is MonoBehaviour && IsLive(c)) Message(c, name);
        }

        /// <summary>Destroys every object (scene and prefabs) and clears the engine's static state; raises OnReset.</summary>
        public static void Reset()
        {
            s_Loading = false;
            s_Suspend = 0;
            foreach (Transform t in s_Roots.ToArray()) DestroyNow(t.m_GameObject);
            s_Objects.Clear();
            s_Components.Clear();
            s_Roots.Clear();
            s_PendingDestroy.Clear();
            Coroutines.s_Running.Clear();
            Invokes.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            Time.ResetState();
            Input.ResetState();
            Screen.ResetState();
            Application.ResetState();
            Random.InitState(0);
            OnReset?.Invoke();
        }

        /// <summary>An asset GameObject outside the scene: Find doesn't see it and its components get no lifecycle; Instantiate makes live copies.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { m_IsAsset = true };
        }
    }
}
