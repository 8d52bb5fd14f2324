// Stand-in for UnityEngine (engine): Canvas, CanvasGroup. Plain holders (serialized as m_alpha,
// m_interactable, m_blocksRaycasts, m_ignoreParentGroups).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_alpha = 1f;
        [SerializeField] private bool m_interactable = true;
        [SerializeField] private bool m_blocksRaycasts = true;
        [SerializeField] private bool m_ignoreParentGroups;

        public float alpha { get => m_alpha; set => m_alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_interactable; set => m_interactable = value; }
        public bool blocksRaycasts { get => m_blocksRaycasts; set => m_blocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_ignoreParentGroups; set => m_ignoreParentGroups = value; }
    }
}
