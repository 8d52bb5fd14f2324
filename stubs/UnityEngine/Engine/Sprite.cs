// Stand-in for UnityEngine (engine): Sprite. A plain holder of a texture region (an asset may set
// m_texture, m_rect, m_pivot); art is a blank placeholder.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_texture;
        [SerializeField] private Rect m_rect;
        [SerializeField] private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private float m_pixelsPerUnit = 100f;

        public Sprite()
        {
        }

        public Texture2D texture => m_texture;

        public Rect rect => m_rect;

        /// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot => new Vector2(m_pivot.x * m_rect.width, m_pivot.y * m_rect.height);

        public float pixelsPerUnit => m_pixelsPerUnit;

        public Bounds bounds => new Bounds(
            new Vector3((0.5f - m_pivot.x) * m_rect.width / m_pixelsPerUnit, (0.5f - m_pivot.y) * m_rect.height / m_pixelsPerUnit, 0f),
            new Vector3(m_rect.width / m_pixelsPerUnit, m_rect.height / m_pixelsPerUnit, 0f));

        /// <summary><paramref name="pivot"/> is normalized (0..1) within <paramref name="rect"/>.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                m_texture = texture,
                m_rect = rect,
                m_pivot = pivot,
                m_pixelsPerUnit = pixelsPerUnit,
                name = texture != null ? texture.name : ""
            };
        }
    }
}
