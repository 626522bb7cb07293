// Stand-in of Unity's Mesh: vertex arrays, triangles, bounds, normals recalculation and CombineMeshes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;
        internal object m_Owner;

        public Mesh() { }

        /// <summary>Copy of another mesh (Instantiate, MeshFilter.mesh).</summary>
        Mesh(Mesh source)
        {
            name = source.name;
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_Uv = (Vector2[])source.m_Uv.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            m_Bounds = source.m_Bounds;
        }

        internal static Mesh Duplicate(Mesh source) => new Mesh(source);

        // Getters return copies and setters copy, as Unity's.
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = Copy(value); }
        public int vertexCount => m_Vertices.Length;

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        /// <summary>Setting recalculates the bounds.</summary>
        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                // The indices are stored without any check, so a length that is not a multiple of
                // 3, or an index past the vertex count, is accepted here; Unity logs an error and
                // leaves the triangles unchanged in both cases.
                m_Triangles = Copy(value);
                RecalculateBounds();
            }
        }

        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                lo = Vector3.Min(lo, v);
                hi = Vector3.Max(hi, v);
            }
            m_Bounds = new Bounds();
            m_Bounds.SetMinMax(lo, hi);
        }

        /// <summary>Per-vertex normals: the area-weighted sum of the normals of the triangles using the vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            int[] tris = m_Triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        /// <summary>Unity reorders data for the GPU's caches; the geometry is unchanged, and there is no GPU here, so nothing to reorder.</summary>
        public void Optimize() { }

        /// <summary>Replaces this mesh by the meshes of combine, each transformed by its matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            bool anyNormals = false, anyUv = false;
            var merged = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int count = m.m_Vertices.Length, offset = verts.Count;
                Matrix4x4 mat = ci.transform;
                Matrix4x4 normalMat = mat.inverse.transpose;
                for (int i = 0; i < count; i++)
                {
                    verts.Add(mat.MultiplyPoint3x4(m.m_Vertices[i]));
                    norms.Add(i < m.m_Normals.Length ? normalMat.MultiplyVector(m.m_Normals[i]).normalized : Vector3.zero);
                    uvs.Add(i < m.m_Uv.Length ? m.m_Uv[i] : Vector2.zero);
                }
                anyNormals |= m.m_Normals.Length > 0;
                anyUv |= m.m_Uv.Length > 0;
                int[] src = m.m_Triangles;
                bool flip = mat.determinant < 0f;
                var tris = new int[src.Length];
                for (int i = 0; i + 2 < src.Length; i += 3)
                {
                    tris[i] = src[i] + offset;
                    tris[i + 1] = src[flip ? i + 2 : i + 1] + offset;
                    tris[i + 2] = src[flip ? i + 1 : i + 2] + offset;
                }
                merged.AddRange(tris);
            }
            Clear();
            m_Vertices = verts.ToArray();
            if (anyNormals) m_Normals = norms.ToArray();
            if (anyUv) m_Uv = uvs.ToArray();
            m_Triangles = merged.ToArray();
            RecalculateBounds();
        }
    }
}
