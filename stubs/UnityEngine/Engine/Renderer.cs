// Stand-in for UnityEngine (engine): Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter.
// Plain holders: enabled flag, materials (serialized as m_materials; `material` makes the
// renderer's own copy on first use, as Unity does), property block; the skinned renderer keeps its
// bones, root bone, mesh and local bounds.

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_enabled = true;
        [SerializeField] private Material[] m_materials = new Material[0];
        private bool m_instanced;
        private MaterialPropertyBlock m_propertyBlock;

        public bool enabled { get => m_enabled; set => m_enabled = value; }

        public Material sharedMaterial
        {
            get => m_materials.Length > 0 ? m_materials[0] : null;
            set
            {
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[1];
                }
                m_materials[0] = value;
            }
        }

        /// <summary>This renderer's own material: the shared one is copied on first use.</summary>
        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_instanced = true;
            }
        }

        private void Instance()
        {
            if (m_instanced)
            {
                return;
            }
            for (int i = 0; i < m_materials.Length; i++)
            {
                if (m_materials[i] != null)
                {
                    m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
                }
            }
            m_instanced = true;
        }

        /// <summary>Copies the renderer's block into <paramref name="properties"/> (cleared when there is none).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            if (m_propertyBlock != null)
            {
                properties.CopyFrom(m_propertyBlock);
            }
        }

        /// <summary>Keeps a copy of <paramref name="properties"/>; null removes the block.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_propertyBlock = null;
                return;
            }
            m_propertyBlock = new MaterialPropertyBlock();
            m_propertyBlock.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Transform[] m_bones = new Transform[0];
        [SerializeField] private Transform m_rootBone;
        [SerializeField] private Mesh m_sharedMesh;
        [SerializeField] private Bounds m_localBounds;

        public Transform[] bones
        {
            get => (Transform[])m_bones.Clone();
            set => m_bones = value != null ? (Transform[])value.Clone() : new Transform[0];
        }

        public Transform rootBone { get => m_rootBone; set => m_rootBone = value; }

        public Mesh sharedMesh { get => m_sharedMesh; set => m_sharedMesh = value; }

        public Bounds localBounds { get => m_localBounds; set => m_localBounds = value; }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_mesh;

        public Mesh sharedMesh
        {
            get => m_mesh;
            set
            {
                m_mesh = value;
            }
        }
    }
}
