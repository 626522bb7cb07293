// Stand-in of Unity's Renderer: material slots (material/materials instance a copy per renderer on first access), shadows, bounds.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public int sortingOrder;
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

        /// <summary>World-space box around the mesh of the MeshFilter beside it (its position when there is none).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Mesh mesh = mf != null ? mf.sharedMesh : null;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds local = mesh.bounds;
                Vector3 lo = local.min, hi = local.max;
                Bounds world = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    world.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                }
                return world;
            }
        }
    }
}
