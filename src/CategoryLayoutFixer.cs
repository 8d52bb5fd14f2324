using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the settings category list laid out: its vertical layout is applied again whenever the
/// list is enabled.
/// </summary>
public class CategoryLayoutFixer : MonoBehaviour
{
    private VerticalLayoutGroup m_layout;

    private void Awake()
    {
        m_layout = GetComponent<VerticalLayoutGroup>();
    }

    private void OnEnable()
    {
        Relayout();
    }

    private void Relayout()
    {
        if (m_layout != null)
        {
            m_layout.SetLayoutVertical();
        }
    }
}
