// Stand-in of Unity's Shader: a named shader (Find returns one per name, cached).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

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
    }
}
