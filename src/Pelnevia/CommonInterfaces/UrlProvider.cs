using System.Collections.Generic;

namespace Pelnevia.CommonInterfaces
{
    /// <summary>
    /// The web addresses the game fetches, looked up by a hashed key so that the addresses are
    /// kept in one place.
    /// </summary>
    public static class UrlProvider
    {
        private static readonly Dictionary<string, string> s_urls = new Dictionary<string, string>
        {
            // The update news text shown by the update notifier (UpdateTextPanel).
            { "c8e6f3c4ac77493f909d20d683d06ded75e8dd70", "http://news.example/news.txt" },
        };

        /// <summary>
        /// The address of the key, or null (with a warning) for an unknown key.
        /// </summary>
        public static string GetUrl(string key)
        {
            string url;
            if (key != null && s_urls.TryGetValue(key, out url))
            {
                return url;
            }
            Logger.LogWarning("UrlProvider: no address for key '" + key + "'!");
            return null;
        }
    }
}
