// Stand-in for UnityEngine (engine): Mesh, BoneWeight. The mesh keeps its vertex channels,
// sub-mesh triangle lists, bone weights and bind poses as plain arrays (an asset may set
// m_vertices, m_normals, m_uv, m_uv2, m_colors, m_triangles, m_boneWeights, m_bindposes);
// RecalculateBounds and RecalculateNormals compute from the vertices for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct BoneWeight
    {
        [SerializeField] private int m_BoneIndex0;
        [SerializeField] private int m_BoneIndex1;
        [SerializeField] private int m_BoneIndex2;
        [SerializeField] private int m_BoneIndex3;
        [SerializeField] private float m_Weight0;
        [SerializeField] private float m_Weight1;
        [SerializeField] private float m_Weight2;
        [SerializeField] private float m_Weight3;

        public int boneIndex0 { get => m_BoneIndex0; set => m_BoneIndex0 = value; }
        public int boneIndex1 { get => m_BoneIndex1; set => m_BoneIndex1 = value; }
        public int boneIndex2 { get => m_BoneIndex2; set => m_BoneIndex2 = value; }
        public int boneIndex3 { get => m_BoneIndex3; set => m_BoneIndex3 = value; }
        public float weight0 { get => m_Weight0; set => m_Weight0 = value; }
        public float weight1 { get => m_Weight1; set => m_Weight1 = value; }
        public float weight2 { get => m_Weight2; set => m_Weight2 = value; }
        public float weight3 { get => m_Weight3; set => m_Weight3 = value; }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_normals = new Vector3[0];
        [SerializeField] private Vector2[] m_uv = new Vector2[0];
        [SerializeField] private Vector2[] m_uv2 = new Vector2[0];
        [SerializeField] private Color[] m_colors = new Color[0];
        [SerializeField] private int[] m_triangles = new int[0];
        [SerializeField] private BoneWeight[] m_boneWeights = new BoneWeight[0];
        [SerializeField] private Matrix4x4[] m_bindposes = new Matrix4x4[0];
        [SerializeField] private Bounds m_bounds;
        private List<int[]> m_subMeshes;

        public Mesh()
        {
        }

        private List<int[]> SubMeshes => m_subMeshes ??= new List<int[]> { m_triangles ?? new int[0] };

        public Vector3[] vertices
        {
            get => (Vector3[])m_vertices.Clone();
            set => m_vertices = Copy(value);
        }

        public Vector3[] normals
        {
            get => (Vector3[])m_normals.Clone();
            set => m_normals = Copy(value);
        }

        public Vector2[] uv
        {
            get => (Vector2[])m_uv.Clone();
            set => m_uv = Copy(value);
        }

        public Vector2[] uv2
        {
            get => (Vector2[])m_uv2.Clone();
            set => m_uv2 = Copy(value);
        }

        public Color32[] colors32
        {
            get
            {
                var result = new Color32[m_colors.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = m_colors[i];
                }
                return result;
            }
            set
            {
                // Any length is accepted here. Unity logs an error when the array's length differs
                // from the vertex count.
                m_colors = new Color[value != null ? value.Length : 0];
                for (int i = 0; i < m_colors.Length; i++)
                {
                    m_colors[i] = value[i];
                }
            }
        }

        public BoneWeight[] boneWeights
        {
            get => (BoneWeight[])m_boneWeights.Clone();
            set => m_boneWeights = Copy(value);
        }

        public Matrix4x4[] bindposes
        {
            get => (Matrix4x4[])m_bindposes.Clone();
            set => m_bindposes = Copy(value);
        }

        public int vertexCount => m_vertices.Length;

        public Bounds bounds
        {
            get => m_bounds;
            set => m_bounds = value;
        }

        public int subMeshCount
        {
            get => SubMeshes.Count;
            set
            {
                while (SubMeshes.Count < value)
                {
                    SubMeshes.Add(new int[0]);
                }
                if (value >= 1 && SubMeshes.Count > value)
                {
                    SubMeshes.RemoveRange(value, SubMeshes.Count - value);
                }
                SyncTriangles();
            }
        }

        /// <summary>Every sub-mesh's triangle indices in order; setting makes one sub-mesh.</summary>
        public int[] triangles
        {
            get => (int[])m_triangles.Clone();
            set
            {
                // Indices are stored without being checked against the vertex count, and the
                // bounds stay as they were. Unity rejects indices past the vertex count with an
                // error, and it recalculates the bounds when triangles are assigned.
                m_subMeshes = new List<int[]> { Copy(value) };
                SyncTriangles();
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // A sub-mesh index past the end grows the sub-mesh count here. Unity logs an
            // out-of-bounds error and sets nothing.
            if (submesh >= SubMeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            SubMeshes[submesh] = Copy(triangles);
            SyncTriangles();
        }

        public void SetTriangles(List<int> triangles, int submesh)
        {
            SetTriangles(triangles.ToArray(), submesh);
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            m_vertices = inVertices.ToArray();
        }

        public void SetNormals(List<Vector3> inNormals)
        {
            m_normals = inNormals.ToArray();
        }

        public void SetColors(List<Color32> inColors)
        {
            colors32 = inColors.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            switch (channel)
            {
                case 0:
                    m_uv = uvs.ToArray();
                    break;
                case 1:
                    m_uv2 = uvs.ToArray();
                    break;
                // Only channels 0 and 1 are kept in this stub, while Unity accepts channels 0 to
                // 7.
                default:
                    throw new ArgumentOutOfRangeException(nameof(channel), "The stand-in mesh keeps UV channels 0 and 1.");
            }
        }

        /// <summary>Bounds that enclose every vertex.</summary>
        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                m_bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_vertices[0];
            Vector3 max = m_vertices[0];
            for (int i = 1; i < m_vertices.Length; i++)
            {
                min = Vector3.Min(min, m_vertices[i]);
                max = Vector3.Max(max, m_vertices[i]);
            }
            m_bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex normal is the normalized sum of the (area-weighted) normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[m_vertices.Length];
            foreach (int[] indices in SubMeshes)
            {
                for (int i = 0; i + 2 < indices.Length; i += 3)
                {
                    int a = indices[i];
                    int b = indices[i + 1];
                    int c = indices[i + 2];
                    Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                    sums[a] += face;
                    sums[b] += face;
                    sums[c] += face;
                }
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            m_normals = sums;
        }

        /// <summary>Uploads to the (absent) GPU.</summary>
        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        private void SyncTriangles()
        {
            var all = new List<int>();
            foreach (int[] indices in SubMeshes)
            {
                all.AddRange(indices);
            }
            m_triangles = all.ToArray();
        }

        private static T[] Copy<T>(T[] source)
        {
            return source != null ? (T[])source.Clone() : new T[0];
        }
    }
}
