using System;
using UnityEngine;

namespace Pelnevia.Downhill
{
    [Serializable]
    public class TrackRouteInfo
    {

        /// <summary>
        /// The number of sections in a route. Normal track route will always have one fewer than this value to hide a loadable last section.
        /// </summary>
        [SerializeField]
        private int m_sectionCountInclLast;

        /// <summary>
        /// Each track route has a full ID and consists of section tracks numbering from zero.
        /// </summary>
        [SerializeField]
        private string m_fullTrackRouteID;

        [SerializeField]
        private string m_nameLocakey;

        public TrackRouteInfo(int sectionCountInclLast, string id, string mountainID, string nameLocakey)
        {
            // Only the combined ID is kept, e.g. mountainID "alps" and id "north" give
            // "alps_north".
            m_fullTrackRouteID = mountainID + "_" + id;
            m_sectionCountInclLast = sectionCountInclLast;
            m_nameLocakey = nameLocakey;
        }

        public int SectionCountInclLast { get => m_sectionCountInclLast; }
        public string FullTrackRouteID { get => m_fullTrackRouteID; }
        public string NameLocakey { get => m_nameLocakey; }

        public string GetSectionID(int sectionIdx)
        {
            // The index is zero-padded to three digits, e.g. route "alps_north" with index 7 gives
            // "alps_north_007"; 1000 and above simply grow to four digits.
            return $"{FullTrackRouteID}_{sectionIdx:000}";
        }

        public string[] GetSectionIDs(bool includeFakeLast)
        {
            // Excluding the last section drops one ID, e.g. a count of 5 gives 000 to 003. A count
            // of zero with includeFakeLast false gives a negative length, and the array creation
            // throws.
            int count = SectionCountInclLast - (includeFakeLast ? 0 : 1);
            string[] ret = new string[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = GetSectionID(i);
            }
            return ret;
        }
    }
}
