// Stand-in of Unity's Material: a shader plus named properties (colours, floats, vectors, textures with scale/offset) and keywords.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores properties by name in dictionaries without consulting the shader, so any name can be
    /// set. An unset name reads as transparent black, zero, null, or scale (1,1) with offset (0,0),
    /// whereas Unity takes defaults from the shader's declared properties. Only _Color is seeded,
    /// to white. The render queue is copied between materials but has no public property.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector4> m_TextureST = new Dictionary<string, Vector4>();
        List<string> m_Keywords = new List<string>();
        int m_RenderQueue = -1;
        internal object m_Owner;

        public Shader shader;

        /// <summary>A material of that shader; its _Color starts white as in the standard shaders.</summary>
        public Material(Shader shader)
        {
            this.shader = shader;
            m_Vectors["_Color"] = Color.white;
        }

        /// <summary>A copy of source: name, shader, properties, keywords, render queue.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_RenderQueue = source.m_RenderQueue;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_TextureST = new Dictionary<string, Vector4>(mat.m_TextureST);
            m_Keywords = new List<string>(mat.m_Keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string name, Color value) => m_Vectors[name] = value;
        public Color GetColor(string name) => m_Vectors.TryGetValue(name, out Vector4 v) ? (Color)v : new Color(0f, 0f, 0f, 0f);

        public void SetVector(string name, Vector4 value) => m_Vectors[name] = value;
        public Vector4 GetVector(string name) => m_Vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float f) ? f : 0f;

        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture t) ? t : null;

        Vector4 TextureST(string name) => m_TextureST.TryGetValue(name, out Vector4 st) ? st : new Vector4(1f, 1f, 0f, 0f);
        public Vector2 GetTextureScale(string name) { Vector4 st = TextureST(name); return new Vector2(st.x, st.y); }
        public Vector2 GetTextureOffset(string name) { Vector4 st = TextureST(name); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 st = TextureST(name); m_TextureST[name] = new Vector4(value.x, value.y, st.z, st.w); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 st = TextureST(name); m_TextureST[name] = new Vector4(st.x, st.y, value.x, value.y); }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
    }
}
