// Stand-in for UnityEngine.UI (package): VerticalLayoutGroup. SetLayoutVertical stacks the active child
// rects from the top down, m_Spacing apart.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] private float m_Spacing;

        public void SetLayoutVertical()
        {
            float y = 0f;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                {
                    continue;
                }
                Vector2 pos = child.anchoredPosition;
                pos.y = -y;
                child.anchoredPosition = pos;
                y += child.sizeDelta.y + m_Spacing;
            }
        }
    }
}
