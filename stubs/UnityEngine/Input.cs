// Stand-in of Unity's UnityEngine.Input: keys, mouse buttons, pointer and axes, set by the host through the stand-in hooks SetKey/SetMouseButton/SetAxis/mousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>Hook: press (held = true) or release a key; GetKeyDown/GetKeyUp see it until the end of the next Step.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key)) s_Down.Add(key);
            else if (!held && s_Held.Remove(key)) s_Up.Add(key);
        }

        /// <summary>Hook: the same for mouse button 0..6 (KeyCode.Mouse0 + button).</summary>
        public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }

        /// <summary>Hook: GetAxis(axisName) returns value until changed ("Mouse X", "Mouse Y", "Mouse ScrollWheel", ...).</summary>
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetState()
        {
            s_Held.Clear();
            EndFrame();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
