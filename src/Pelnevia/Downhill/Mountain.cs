/*
 * Stores one mountain as a ScriptableObject asset, created from the editor's Create menu. It holds
 * an ID, the scene to load, display data in MountainInfo, the track routes and a camera heading
 * between 0 and 360. All values are set in the inspector and exposed read-only.
 */
using System;
using UnityEngine;

namespace Pelnevia.Downhill
{

    [CreateAssetMenu(fileName = "newMountain", menuName = "Pelnevia Industries/Terrain System/Mountain", order = 61)]
    public class Mountain : ScriptableObject
    {
        /// <summary>
        /// Display data stored inline in the asset: localization keys for the mountain and location
        /// names, a height, and a preview sprite.
        /// </summary>
        [Serializable]
        public class MountainInfo
        {
            /// <summary>
            /// A localization key to support multiple languages.
            /// </summary>
            public string m_mountainNameLocaKey;
            public string m_locationNameLocaKey;
            public int m_height;
            /// <summary>
            ///  Preview image.
            /// </summary>
            public Sprite m_previewImage;
        }

        [SerializeField]
        private string m_mountainID;
        /// <summary>
        /// Associated scene name.
        /// </summary>
        [SerializeField]
        private string m_sceneName;

        [SerializeField]
        private MountainInfo m_mountainInfo;

        [SerializeField]
        private TrackRouteInfo[] m_trackRouteInfos;

        [SerializeField, Range(0f, 360f)]
        private float m_cameraHeading;

        public string MountainID
        {
            get => m_mountainID;
        }

        public MountainInfo mountainInfo
        {
            get => m_mountainInfo;
        }

        public string mountainSceneName
        {
            get => m_sceneName;
        }

        public int trackRouteCount
        {
            get => m_trackRouteInfos.Length;
        }
        /// <summary>
        /// Indexes the serialized array directly, so id must run from 0 to trackRouteCount - 1; any
        /// other value throws IndexOutOfRangeException.
        /// </summary>
        public TrackRouteInfo GetTrackRoute(int id)
        {
            return m_trackRouteInfos[id];
        }

        public float cameraHeading { get => m_cameraHeading; }
    }

}
