/*
 * Builds one skinned mesh from the base part renderers plus child parts of m_meshGroup chosen by
 * name, and attaches it under this object. MergeSkinnedMeshes first runs MapBones for each
 * renderer to build one shared bone and bindpose list keyed by bone name. It then concatenates
 * vertices, triangles and optional channels, translating bone weights through RemapBoneWeight with
 * the per-renderer maps kept in m_boneRemaps. Bones are resolved by name under this transform, so
 * the merged renderer drives this object's own hierarchy.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class MeshMerger2 : MonoBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer[] m_basePartMeshes;

    [SerializeField]
    private Transform m_meshGroup;

    /// <summary>
    /// One map per renderer, in renderer order, from that mesh's bone index to its index in the
    /// merged bone list; replaced on every merge.
    /// </summary>
    private List<Dictionary<int, int>> m_boneRemaps;

    public void CombineMeshes([NotNull] string[] meshNames)
    {
        // Copies the base array so removing null entries does not change the serialized field.
        var renderers = new List<SkinnedMeshRenderer>(m_basePartMeshes);
        renderers.RemoveAll(renderer => renderer == null);
        for (int index = 0; index < meshNames.Length; index++)
        {
            // Each name is trimmed, so ' Hat ' looks up 'Hat' among m_meshGroup's direct children.
            // If none matches, Find returns null and GetComponent throws; the catch logs the
            // trimmed name and the loop moves on without that part.
            try
            {
                var part = m_meshGroup.Find(meshNames[index].Trim());
                var partRenderer = part.GetComponent<SkinnedMeshRenderer>();
                renderers.Add(partRenderer);
            }
            catch (System.Exception exception)
            {
                Logger.LogException(this, LogLevel.Error, new System.NullReferenceException("Invalid mesh name '{0}'", exception), meshNames[index].Trim());
            }
        }

        var merged = MergeSkinnedMeshes(renderers.ToArray());
        // Setting parent keeps the world pose, so local position, rotation and scale are set
        // afterwards to align the merged object with this transform.
        merged.transform.parent = transform;
        merged.transform.localPosition = CameraConstants.Zero;
        merged.transform.localRotation = Quaternion.identity;
        merged.transform.localScale = CameraConstants.One;
    }

    [NotNull]
    private GameObject MergeSkinnedMeshes([ItemNotNull] [NotNull] SkinnedMeshRenderer[] renderers)
    {
        int vertexCapacity = 2800;
        int triangleCapacity = 1800;
        var vertices = new List<Vector3>(vertexCapacity);
        var triangles = new List<int>(triangleCapacity);
        var uvs = new List<Vector2>(vertexCapacity);
        var uvs2 = new List<Vector2>(vertexCapacity);
        var normals = new List<Vector3>(vertexCapacity);
        var colors = new List<Color32>(vertexCapacity);
        var boneWeights = new List<BoneWeight>(vertexCapacity);
        var bindposes = new List<Matrix4x4>();
        var bones = new List<Transform>();
        m_boneRemaps = new List<Dictionary<int, int>>();
        // All bone maps are built before any vertex is processed, because RemapBoneWeight reads
        // m_boneRemaps by mesh index.
        for (int rendererIndex = 0; rendererIndex < renderers.Length; rendererIndex++)
        {
            var boneMap = MapBones(renderers[rendererIndex].bones, renderers[rendererIndex].sharedMesh.bindposes, ref bones, ref bindposes);
            m_boneRemaps.Add(boneMap);
        }

        // A channel is written if any part has it, and parts lacking it get zero-filled entries.
        // With parts of 100 and 50 vertices where only the first has uv2, the merged uv2 holds 100
        // copied plus 50 zero values.
        bool hasUv = false;
        bool hasUv2 = false;
        bool hasColors = false;
        bool hasNormals = false;
        for (int rendererIndex = 0; rendererIndex < renderers.Length; rendererIndex++)
        {
            hasUv = hasUv || renderers[rendererIndex].sharedMesh.uv.Length > 0;
            hasUv2 = hasUv2 || renderers[rendererIndex].sharedMesh.uv2.Length > 0;
            hasColors = hasColors || renderers[rendererIndex].sharedMesh.colors32.Length > 0;
            hasNormals = hasNormals || renderers[rendererIndex].sharedMesh.normals.Length > 0;
        }

        int vertexOffset = 0;
        BoneWeight[] meshBoneWeights = null;

        int[] meshTriangles = null;

        int vertexCount = 0;
        int triangleCount = 0;
        for (int meshIndex = 0; meshIndex < renderers.Length; meshIndex++)
        {
            var mesh = renderers[meshIndex].sharedMesh;
            vertices.AddRange(mesh.vertices);
            meshBoneWeights = mesh.boneWeights;
            vertexCount = mesh.vertexCount;
            // Weights are read per vertex up to vertexCount, so each mesh is expected to carry one
            // bone weight per vertex.
            for (int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
            {
                boneWeights.Add(RemapBoneWeight(meshBoneWeights[vertexIndex], meshIndex));
            }

            meshTriangles = mesh.triangles;
            triangleCount = meshTriangles.Length;
            for (int triangleIndex = 0; triangleIndex < triangleCount; triangleIndex++)
            {
                // Indices are shifted past earlier parts' vertices: if the first part had 100
                // vertices, index 0 of the second part becomes 100.
                triangles.Add(meshTriangles[triangleIndex] + vertexOffset);
            }

            vertexOffset += vertexCount;
            if (hasUv)
            {
                if (mesh.uv.Length == vertexCount)
                {
                    uvs.AddRange(mesh.uv);
                }
                else
                {
                    uvs.AddRange(new Vector2[vertexCount]);
                }
            }

            if (hasUv2)
            {
                if (mesh.uv2.Length == vertexCount)
                {
                    uvs2.AddRange(mesh.uv2);
                }
                else
                {
                    uvs2.AddRange(new Vector2[vertexCount]);
                }
            }

            if (hasColors)
            {
                if (mesh.colors32.Length == vertexCount)
                {
                    colors.AddRange(mesh.colors32);
                }
                else
                {
                    colors.AddRange(new Color32[vertexCount]);
                }
            }

            if (hasNormals)
            {
                if (mesh.normals.Length == vertexCount)
                {
                    normals.AddRange(mesh.normals);
                }
                else
                {
                    normals.AddRange(new Vector3[vertexCount]);
                }
            }
        }

        var mergedMesh = new Mesh();
        mergedMesh.name = "MergedMesh";
        mergedMesh.SetVertices(vertices);
        // All triangles go into submesh 0, which matches the single material taken from the first
        // renderer.
        mergedMesh.SetTriangles(triangles, 0);
        mergedMesh.boneWeights = boneWeights.ToArray();
        mergedMesh.bindposes = bindposes.ToArray();
        if (hasColors)
        {
            mergedMesh.SetColors(colors);
        }

        if (hasNormals)
        {
            mergedMesh.SetNormals(normals);
        }

        if (hasUv)
        {
            mergedMesh.SetUVs(0, uvs);
        }

        if (hasUv2)
        {
            mergedMesh.SetUVs(1, uvs2);
        }

        mergedMesh.RecalculateBounds();
        // Normals are recalculated from geometry only when no part brings its own, so copied
        // normals are kept.
        if (!hasNormals)
        {
            mergedMesh.RecalculateNormals();
        }
        // Passing true frees the CPU-side copy and makes the mesh no longer readable, so all data
        // must be set before this call.
        mergedMesh.UploadMeshData(true);
        var mergedObject = new GameObject("mergedMesh");
        mergedObject.layer = gameObject.layer;
        var mergedRenderer = mergedObject.AddComponent<SkinnedMeshRenderer>();
        mergedRenderer.bones = bones.ToArray();
        // Root bone and material both come from the first renderer, so the renderer array must not
        // be empty; the root is looked up by name under this transform.
        mergedRenderer.rootBone = FindChildRecursive(transform, renderers[0].rootBone.name);
        mergedRenderer.sharedMesh = mergedMesh;
        mergedRenderer.material = renderers[0].sharedMaterial;
        mergedRenderer.localBounds = mergedMesh.bounds;
        var animator = GetComponent<Animator>();
        if (animator != null)
        {
            // AlwaysAnimate keeps the animator updating bones regardless of visibility-based
            // culling.
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }

        return mergedObject;
    }

    /// <summary>
    /// Matches bones by name against the merged list, and an unseen name is appended with this
    /// mesh's bindpose, so the first mesh to bring a bone decides its bindpose. With merged bones
    /// Hips, Spine and mesh bones Spine, Head, the map is 0 to 1 and 1 to 2, and Head is appended.
    /// </summary>
    [NotNull]
    [ItemCanBeNull]
    private Dictionary<int, int> MapBones([ItemCanBeNull] [NotNull] Transform[] bones, [ItemNotNull] [NotNull] Matrix4x4[] bindposes, [NotNull] ref List<Transform> mergedBones, [NotNull] ref List<Matrix4x4> mergedBindposes)
    {
        var boneList = new List<Transform>(bones);
        var boneMap = new Dictionary<int, int>();
        for (int boneIndex = 0; boneIndex < boneList.Count; boneIndex++)
        {
            int mergedIndex = mergedBones.FindIndex(bone => bone.name == boneList[boneIndex].name);
            if (mergedIndex < 0)
            {
                // The merged entry is the same-named transform under this object, not the part's
                // own bone.
                mergedBones.Add(FindChildRecursive(transform, boneList[boneIndex].name));
                mergedBindposes.Add(bindposes[boneIndex]);
                mergedIndex = mergedBones.Count - 1;
            }

            boneMap.Add(boneIndex, mergedIndex);
        }

        return boneMap;
    }

    /// <summary>
    /// Checks the parent's direct children first, then searches each child's subtree depth-first in
    /// child order. It returns the first match or null, and the parent itself is never matched.
    /// </summary>
    [CanBeNull]
    private Transform FindChildRecursive([NotNull] Transform parent, [NotNull] string childName)
    {
        var found = parent.Find(childName);
        if (found != null)
        {
            return found;
        }

        for (int index = 0; index < parent.childCount; index++)
        {
            found = FindChildRecursive(parent.GetChild(index), childName);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Each of the four indices is translated through this mesh's map and the weights are copied
    /// unchanged; an index missing from the map throws KeyNotFoundException.
    /// </summary>
    private BoneWeight RemapBoneWeight(BoneWeight weight, int meshIndex)
    {
        return new BoneWeight
        {
            boneIndex0 = m_boneRemaps[meshIndex][weight.boneIndex0],
            boneIndex1 = m_boneRemaps[meshIndex][weight.boneIndex1],
            boneIndex2 = m_boneRemaps[meshIndex][weight.boneIndex2],
            boneIndex3 = m_boneRemaps[meshIndex][weight.boneIndex3],
            weight0 = weight.weight0,
            weight1 = weight.weight1,
            weight2 = weight.weight2,
            weight3 = weight.weight3
        };
    }
}
