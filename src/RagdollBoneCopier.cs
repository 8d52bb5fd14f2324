using UnityEngine;

/// <summary>
/// Copies a pose from one skeleton to another whose bones have the same names.
/// </summary>
public static class RagdollBoneCopier
{
    /// <summary>
    /// Every bone under target takes the local position and rotation of the first bone under
    /// source with the same name; bones without a match keep their pose.
    /// </summary>
    public static void CopyPose(Transform source, Transform target)
    {
        for (int i = 0; i < target.childCount; i++)
        {
            Transform bone = target.GetChild(i);
            Transform match = FindBone(source, bone.name);
            if (match != null)
            {
                bone.localPosition = match.localPosition;
                bone.localRotation = match.localRotation;
            }

            CopyPose(source, bone);
        }
    }

    private static Transform FindBone(Transform parent, string boneName)
    {
        Transform found = parent.Find(boneName);
        if (found != null)
        {
            return found;
        }

        for (int i = 0; i < parent.childCount; i++)
        {
            found = FindBone(parent.GetChild(i), boneName);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
