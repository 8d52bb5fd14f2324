/*
 * Holds one set of ambient light and fog values. When ApplyEnvironment is called, it activates its
 * own GameObject and writes them into Unity's global RenderSettings as trilight ambient colours
 * and linear fog. Deactivate only hides the GameObject and leaves RenderSettings holding whatever
 * was last applied.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class EnvironmentSettings : MonoBehaviour
{
    [SerializeField]
    [ColorUsage(false, true)]
    private Color m_ambientSkyColor = new Color(0.55f, 0.59f, 0.87f);

    [SerializeField]
    [ColorUsage(false, true)]
    private Color m_ambientEquatorColor = new Color(0.14f, 0.21f, 0.53f);

    [ColorUsage(false, true)]
    [SerializeField]
    private Color m_ambientGroundColor = new Color(0.12f, 0.08f, 0.05f);

    [SerializeField]
    private Color m_fogColor = new Color(0.64f, 0.71f, 0.74f);

    [Range(-5f, 3000f)]
    [SerializeField]
    private float m_fogStart = 10f;

    [Range(10f, 3000f)]
    [SerializeField]
    private float m_fogEnd = 250f;

    public void ApplyEnvironment()
    {
        base.gameObject.SetActive(true);
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = m_ambientSkyColor;
        RenderSettings.ambientEquatorColor = m_ambientEquatorColor;
        RenderSettings.ambientGroundColor = m_ambientGroundColor;
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = m_fogColor;
        // Keeps fog end at least one unit past fog start and writes the corrected value back into
        // the field, since the two ranges overlap; e.g. start 300 and end 250 gives end 301.
        m_fogEnd = Mathf.Max(m_fogStart + 1f, m_fogEnd);
        RenderSettings.fogStartDistance = m_fogStart;
        RenderSettings.fogEndDistance = m_fogEnd;
    }

    public void Deactivate()
    {
        base.gameObject.SetActive(false);
    }


}
