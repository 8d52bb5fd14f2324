/*
 * Resource paths of overlay prefabs, each built on access from the shared "GUI/Overlays/" prefix,
 * e.g. OneMinuteDemo gives "GUI/Overlays/KS_1-Min-Demo".
 */
using UnityEngine;

namespace Pelnevia.Downhill.ResourceCollection.UI
{
    /// <summary>
    /// All overlay prefab names.
    /// </summary>
    public class Overlays
    {
        const string m_prefix = "GUI/Overlays/";

        public static string UpdateNotifier { get { return m_prefix + "UpdateNotifier"; } }
        public static string FeedbackUI { get { return m_prefix + "FeedbackUI"; } }
        public static string OneMinuteDemo { get { return m_prefix + "KS_1-Min-Demo"; } }
        public static string StomtUI { get { return m_prefix + "Stomt_FeedbackUI"; } }
        public static string LoadingScreenOverlay
        {
            get { return m_prefix + "LoadingScreenOverlay";}
        }

        /// <summary>
        /// Members match the path properties by name, but nothing here maps one to the other.
        /// </summary>
        public enum Types
        { 
            UpdateNotifier,
            FeedbackUI,
            OneMinuteDemo,
            StomtUI,
            LoadingScreenOverlay
        }
    }
}
