// Stand-in for UnityEngine (engine): Sprite. A plain holder of a texture region (an asset may set
// m_rect); art is a blank placeholder.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField] private Rect m_rect;

        public Sprite()
        {
        }

        public Rect rect => m_rect;
    }
}
