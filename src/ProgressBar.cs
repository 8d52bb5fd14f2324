/*
 * Fills the bar by setting its right anchor to value; 0.5 reaches mid-parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

    [SerializeField]
    private RectTransform m_bar;

    public void SetProgress(float value)
    {
        m_bar.anchorMax = new Vector2(value, 1);
    }

}
