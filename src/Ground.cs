/*
 * Describes one ground type as an editable asset: tint colour, grip, drag, particle settings kept
 * in 0–1 ranges, and an audio group, all exposed read-only. GroundSampler blends these values by
 * splat weight.
 */
using UnityEngine;

using Pelnevia.Downhill.Tracks.Grounds;

[CreateAssetMenu( fileName = "newGround", menuName = "Pelnevia Industries/Ground", order = 160)]
public class Ground : ScriptableObject
{
    [SerializeField] private Color m_color = Color.grey;

    [Range(0f, 1f)]
    [SerializeField] private float m_grip = 0.8f;

    [Range(0f, 1f)]
    [SerializeField] private float m_drag = 0.2f;

    [Range(0f, 1f)]
    [SerializeField] private float m_particleCount = 0.5f;

    [Range(0f, 1f)]
    [SerializeField] private float m_dustParticleCount;

    [SerializeField]
    [Range(0f, 1f)]
    private float m_particleWeight = 0.5f;

    [SerializeField]
    [Range(0f, 1f)]
    private float m_particleSize = 0.5f;

    /// <summary>
    /// May be left empty. GroundSampler hands it on as the current audio group when this ground
    /// dominates.
    /// </summary>
    [SerializeField]
    private GroundAudioGroup m_groundAudioGroup;

    //  ======== PROPERTIES ========  //
    public Color Color => m_color;

    public float Grip => m_grip;

    public float Drag => m_drag;

    public float ParticleCount => m_particleCount;
    public float DustParticleCount => m_dustParticleCount;
    public float ParticleWeight => m_particleWeight;
    public float ParticleSize => m_particleSize;

    public GroundAudioGroup GroundAudio => m_groundAudioGroup;

    private void OnEnable()
    {

    }
}
