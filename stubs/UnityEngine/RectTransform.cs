// Stand-in for UnityEngine (engine core): RectTransform, a plain holder of the anchors, pivot,
// anchored position and size delta. `rect` is computed from the parent's rect and the anchors.
// Adding a RectTransform to a GameObject replaces its Transform (as in Unity).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_AnchoredPosition = Vector2.zero;
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>The rectangle in local space: its size is the parent's size spanned by the anchors plus sizeDelta.</summary>
        public Rect rect
        {
            get
            {
                float w = m_SizeDelta.x;
                float h = m_SizeDelta.y;
                RectTransform p = m_Parent as RectTransform;
                if (p != null)
                {
                    Rect pr = p.rect;
                    w += pr.width * (m_AnchorMax.x - m_AnchorMin.x);
                    h += pr.height * (m_AnchorMax.y - m_AnchorMin.y);
                }
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }
    }
}
