/*
 * Asset holding an ordered array of grounds. GetGround returns null for indexes at or past the
 * end, while negative indexes still throw.
 */
using UnityEngine;

namespace Pelnevia.Downhill.Tracks.Grounds
{
    [CreateAssetMenu( fileName = "newGroundSet", menuName = "Pelnevia Industries/Ground Set", order = 161)]
    public class GroundPreset : ScriptableObject
    {
        [SerializeField]
        private Ground[] m_grounds;

        public Ground GetGround(int index) => index >= this.m_grounds.Length ? (Ground) null : this.m_grounds[index];
    }
}
