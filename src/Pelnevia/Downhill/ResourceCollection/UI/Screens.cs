/*
 * Builds a screen prefab path from a BaseScreen subtype's class name: type X gives
 * "GUI/Screens/X".
 */
using UnityEngine;

namespace Pelnevia.Downhill.ResourceCollection.UI
{
    public class Screens
    {
        const string m_prefix = "GUI/Screens/";

        public static string GenericScreen<T>()
            where T : BaseScreen
        {
            return m_prefix + typeof(T).Name;
        }
    }
}
