/*
 * Plays blended audio driven by the mouse: Start begins with group A, a left click switches to the
 * other group, and each frame the horizontal position sets intensity and the vertical position
 * sets blend before the source's own Update runs.
 */
using UnityEngine;
using Pelnevia.Framework.Audio;

public class AudioBlendTest : MonoBehaviour
{
    public AudioClipGroup m_clipGroupA;
    public AudioClipGroup m_clipGroupB;

    private DualBlendedAudioSource m_dualBlendedAudioSource;

    bool flip = false;

    public float m_maxIntensity = 10.0f;

    #region public methods

    // Use this for initialization
    void Start()
    {
        m_dualBlendedAudioSource = new DualBlendedAudioSource(transform);
        m_dualBlendedAudioSource.Go(m_clipGroupA);
    }

    // Update is called once per frame
    void Update()
    {
        // On left mouse button
        if (Input.GetMouseButtonDown(0))
        {
            // flip starts false, so the first click goes to group B and the next one back to A.
            m_dualBlendedAudioSource.Go(flip ? m_clipGroupA : m_clipGroupB);
            flip = !flip;
        }

        // x-axis
        m_dualBlendedAudioSource.SetIntesity(
            m_maxIntensity * (Input.mousePosition.x / Screen.width)
        );

        // y-axis
        m_dualBlendedAudioSource.SetBlend(Input.mousePosition.y / Screen.height);

        m_dualBlendedAudioSource.Update();
    }
}

#endregion
