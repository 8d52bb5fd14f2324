using System;

namespace Pelnevia.Framework.Data
{
    /// <summary>
    /// The JSON body of a request to the social backend. Each endpoint reads the fields it needs;
    /// the others stay at their defaults.
    /// </summary>
    [Serializable]
    public class SocialRequestData
    {
        public string game;
        public string userId;
        public string password;
        public string displayName;
        public string key;
        public string value;
        public string board;
        public int filter;
        public long score;
        public int vehicle;
        public bool replaceExisting;
        public int first;
        public int count;
        public string kind;
        public string name;
        public string data;
    }
}
