/*
 * Stores placement records for prefabs (ID, position, rotation, scale) in an asset, with lists of
 * prefab IDs and GameObjects. Each record's active and queued flags live only in memory, and
 * ClearFlags resets them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.TrackElements.SceneManagement
{
    [Serializable]
    [PreferBinarySerialization]
    public class PrefabMetaData
    {
        public int prefabID;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        /// <summary>
        /// NonSerialized, so these flags are never written to the asset and start false when
        /// records are loaded.
        /// </summary>
        [NonSerialized]
        public bool active = false;
        [NonSerialized]
        public bool queued = false;
    }

    [PreferBinarySerialization]
    public class PrefabMetaDataCollection : ScriptableObject
    {
        public List<PrefabMetaData> m_prefabMetaData;
        public List<Int32> m_prefabsID;
        public List<GameObject> m_prefabsGO;

        public void ClearFlags()
        {
            // A null m_prefabMetaData makes this foreach throw a NullReferenceException.
            foreach (PrefabMetaData pmd in m_prefabMetaData)
            {
                pmd.active = false;
                pmd.queued = false;
            }
        }
    }
}
