/*
 * Rebinds a skinned mesh onto this object's skeleton. It copies the mesh, material and bounds into
 * a new child renderer whose bones are this hierarchy's transforms with the same names as the
 * source bones.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour
{
    /// <summary>
    /// The object is parented before its local values are set, so those values apply relative to
    /// this object.
    /// </summary>
    public void Attach(SkinnedMeshRenderer skin) {
        var mesh = CreateMergedMesh(skin);
        mesh.transform.parent = transform;
        mesh.transform.localPosition = CameraConstants.Zero;
        mesh.transform.localRotation = Quaternion.identity;
        mesh.transform.localScale = CameraConstants.One;
    }

    private GameObject CreateMergedMesh(SkinnedMeshRenderer skin) {
        var retVal = new GameObject("mergedMesh");
        retVal.layer = gameObject.layer;
        var render = retVal.AddComponent<SkinnedMeshRenderer>();
        render.bones = FindBones(transform, skin.bones);
        render.rootBone = FindBone(transform, skin.rootBone.name);
        render.sharedMesh = skin.sharedMesh;
        render.material = skin.sharedMaterial;
        render.localBounds = skin.sharedMesh.bounds;
        return retVal;
    }

    /// <summary>
    /// The result keeps the source bone order, which the mesh's bone weights index. A name that is
    /// not found is logged and leaves null at its index.
    /// </summary>
    private Transform[] FindBones(Transform character, Transform[] bones) {
        Transform[] retVal = new Transform[bones.Length];
        for (int i = 0; i < bones.Length; ++i) {
            retVal[i] = FindBone(character,bones[i].name);
            if (retVal[i] == null) Logger.LogWarning(LogLevel.Info, "Could not transfer bones from player to ragdoll -> Bone not found by name: " + bones[i].name);
        }

        return retVal;
    }

    /// <summary>
    /// Searches depth-first by name: Find checks the direct children, then each child's subtree is
    /// searched in order. The starting transform itself is never matched, and the first match wins.
    /// </summary>
    private Transform FindBone(Transform character, string boneName) {
        Transform retVal = character.Find(boneName);
        if (retVal != null)
            return retVal;
            
        for (int i = 0; i < character.childCount; ++i) {
            retVal = FindBone(character.GetChild(i), boneName);
            if (retVal != null)
                return retVal;
        }

        return null;
    }
}
