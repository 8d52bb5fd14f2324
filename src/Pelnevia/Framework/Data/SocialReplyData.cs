using System;

namespace Pelnevia.Framework.Data
{
    /// <summary>
    /// The JSON body of an answer of the social backend. ok is false with an error text when the
    /// request was refused.
    /// </summary>
    [Serializable]
    public class SocialReplyData
    {
        public bool ok;
        public string error;
        public string userId;
        public string password;
        public string displayName;
        public string defaultDisplayName;
        public int icon;
        public string[] identityKeys;
        public string[] identityValues;
        public long value;
        public LeaderboardEntry[] entries;
        public SocialItem[] items;
    }
}
