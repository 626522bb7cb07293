// Stand-in of Unity's Renderer: material slots (material/materials instance a copy per renderer on first access), shadows, bounds.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        Material[] m_Materials = new Material[0];

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] a = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                a[0] = value;
                m_Materials = a;
            }
        }

        /// <summary>A copy of the slot array (setting copies it too).</summary>
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        /// <summary>This renderer's own copy of the first material, made on first access (as Unity's "(Instance)").</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0 || m_Materials[0] == null) return null;
                InstanceSlots();
                return m_Materials[0];
            }
            set => sharedMaterial = value;
        }

        /// <summary>Copy of the array of this renderer's own material copies.</summary>
        public Material[] materials
        {
            get
            {
                InstanceSlots();
                return (Material[])m_Materials.Clone();
            }
            set => sharedMaterials = value;
        }

        void InstanceSlots()
        {
            Material[] a = null;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material m = m_Materials[i];
                if (m == null || ReferenceEquals(m.m_Owner, this)) continue;
                if (a == null) a = (Material[])m_Materials.Clone();
                a[i] = new Material(m) { name = m.name + " (Instance)" };
                a[i].m_Owner = this;
            }
            if (a != null) m_Materials = a;
        }
    }
}
