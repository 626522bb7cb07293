// Stand-in of Unity's Shader: a named shader (Find returns one per name, cached) and stable property ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();

        public static int globalMaximumLOD = int.MaxValue;
        public int maximumLOD = -1;
        public bool isSupported => true;

        Shader(string shaderName) { name = shaderName; }

        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s))
            {
                s = new Shader(name);
                s_Shaders[name] = s;
            }
            return s;
        }

        /// <summary>A stable id per property name.</summary>
        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id))
            {
                id = s_Names.Count;
                s_Ids[name] = id;
                s_Names.Add(name);
            }
            return id;
        }

        internal static string IDToName(int id) => id >= 0 && id < s_Names.Count ? s_Names[id] : "";
    }
}
