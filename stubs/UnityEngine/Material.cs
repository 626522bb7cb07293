// Stand-in of Unity's Material: a shader plus named properties (colours, floats, vectors, textures with scale/offset) and keywords.
using System.Collections.Generic;

namespace UnityEngine
{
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

        /// <summary>The shader's queue (2000, geometry) unless set; -1 goes back to it.</summary>
        public int renderQueue { get => m_RenderQueue >= 0 ? m_RenderQueue : 2000; set => m_RenderQueue = value; }

        public bool HasProperty(string name) =>
            name == "_Color" || name == "_MainTex" || m_Vectors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Textures.ContainsKey(name) || m_TextureST.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(Shader.IDToName(nameID));

        public void SetColor(string name, Color value) => m_Vectors[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.IDToName(nameID), value);
        public Color GetColor(string name) => m_Vectors.TryGetValue(name, out Vector4 v) ? (Color)v : new Color(0f, 0f, 0f, 0f);
        public Color GetColor(int nameID) => GetColor(Shader.IDToName(nameID));

        public void SetVector(string name, Vector4 value) => m_Vectors[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IDToName(nameID), value);
        public Vector4 GetVector(string name) => m_Vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;
        public Vector4 GetVector(int nameID) => GetVector(Shader.IDToName(nameID));

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IDToName(nameID), value);
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float f) ? f : 0f;
        public float GetFloat(int nameID) => GetFloat(Shader.IDToName(nameID));

        /// <summary>Ints are kept as floats, as Unity.</summary>
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);

        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IDToName(nameID), value);
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture t) ? t : null;
        public Texture GetTexture(int nameID) => GetTexture(Shader.IDToName(nameID));

        Vector4 TextureST(string name) => m_TextureST.TryGetValue(name, out Vector4 st) ? st : new Vector4(1f, 1f, 0f, 0f);
        public Vector2 GetTextureScale(string name) { Vector4 st = TextureST(name); return new Vector2(st.x, st.y); }
        public Vector2 GetTextureOffset(string name) { Vector4 st = TextureST(name); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 st = TextureST(name); m_TextureST[name] = new Vector4(value.x, value.y, st.z, st.w); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 st = TextureST(name); m_TextureST[name] = new Vector4(st.x, st.y, value.x, value.y); }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public string[] shaderKeywords { get => m_Keywords.ToArray(); set => m_Keywords = new List<string>(value ?? new string[0]); }
    }
}
