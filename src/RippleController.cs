/*
 * Records this object's world position and smoothed velocity every frame into a 256-entry ring
 * buffer. It then picks m_rippleCount past samples spaced m_delayPerRipple seconds apart and
 * uploads their positions, strengths, velocities and radii as global shader arrays, so shaders can
 * draw trailing ripples. Disabling the component sets the global ripple count to zero. Start must
 * run before Update, because it allocates the buffers and fills the history.
 */
using UnityEngine;

public class RippleController : MonoBehaviour
{
    [SerializeField] 
    private float m_positionDamping = 1f;
    [SerializeField] 
    private float m_speedDamping = 1f;
    [SerializeField] 
    private int m_rippleCount = 3;
    [SerializeField] 
    private float m_delayPerRipple = 0.5f;
    [SerializeField] 
    private float m_minRadius = 1f;

    private Transform m_transform;
    private Vector3 m_lastPosition;

    private int m_colliderPositionId;
    private int m_colliderSpeedId;
    private int m_colliderCountId;

    /// <summary>
    /// xyz holds the smoothed world velocity and w holds its speed.
    /// </summary>
    private Vector4 m_velocity;

    private RippleSample[] m_samples;
    private int m_sampleIndex;
    private int[] m_rippleSampleIndices;

    private void Start()
    {
        m_transform = transform;
        m_lastPosition = m_transform.position;
        m_velocity = Vector4.zero;
        m_colliderPositionId = Shader.PropertyToID("_ColliderPosition");
        m_colliderSpeedId = Shader.PropertyToID("_ColliderSpeed");
        m_colliderCountId = Shader.PropertyToID("_ColliderCount");
        // Ring buffer of 256 samples; together with the frame rate, this limits how far back the
        // chain of ripple delays can reach.
        m_samples = new RippleSample[256];
        m_rippleSampleIndices = new int[m_rippleCount];
        ResetSamples();
    }

    private void OnDisable()
    {
        Shader.SetGlobalInt(m_colliderCountId, 0);
    }

    private void Update()
    {
        float deltaTime = GameTime.GetDeltaTime();
        // Skips paused or near-zero frames so the division by delta time below can't blow up.
        if (float.IsNaN(deltaTime) || deltaTime < 0.0001f)
        {
            return;
        }
        Vector3 movement = m_transform.position - m_lastPosition;
        // A jump of more than about 3.87 units in one frame (squared 15) clears the history
        // instead of producing a huge speed spike.
        if (movement.sqrMagnitude > 15f)
        {
            movement = Vector3.zero;
            ResetSamples();
        }
        m_lastPosition = m_transform.position;
        Vector3 targetVelocity = movement * (1f / GameTime.GetDeltaTime());
        m_velocity = Vector3.Lerp(m_velocity, targetVelocity, GameTime.GetDeltaTime() * m_speedDamping);
        // w is cleared before taking the magnitude so the stored speed comes from xyz only.
        m_velocity.w = 0f;
        m_velocity.w = m_velocity.magnitude;
        m_samples[m_sampleIndex].position = m_transform.position;
        m_samples[m_sampleIndex].velocity = m_velocity;
        m_samples[m_sampleIndex].time = GameTime.GetTime();
        // Walks backwards from the newest sample. For ripple j, it stops at the newest sample no
        // newer than now minus 0.1 times the delay minus j delays; e.g. with a delay of 0.5 and
        // three ripples, it picks samples at least 0.05, 0.55 and 1.05 seconds old.
        int i = m_sampleIndex;
        float sampleTime = GameTime.GetTime() - m_delayPerRipple * 0.1f;
        bool historyLongEnough = true;
        for (int j = 0; j < m_rippleCount; j++)
        {
            while (m_samples[i].time > sampleTime)
            {
                i--;
                if (i < 0)
                {
                    i = m_samples.Length - 1;
                }
                // Coming all the way round means the buffer doesn't cover the span, so nothing is
                // uploaded this frame and the shader keeps its previous values.
                if (i == m_sampleIndex)
                {
                    historyLongEnough = false;
                    break;
                }
            }
            sampleTime -= m_delayPerRipple;
            m_rippleSampleIndices[j] = i;
        }
        if (historyLongEnough)
        {
            UploadRipples();
        }
        m_sampleIndex++;
        if (m_sampleIndex >= m_samples.Length)
        {
            m_sampleIndex = 0;
        }
    }

    private void ResetSamples()
    {
        for (int i = 0; i < m_samples.Length; i++)
        {
            m_samples[i].position = m_transform.position;
            m_samples[i].velocity = Vector4.zero;
            // Back-dates the samples 0.2 seconds apart so the history at once spans about 51
            // seconds, with every sample at the current position and zero speed.
            m_samples[i].time = GameTime.GetTime() - (m_samples.Length - i - 1) * 0.2f;
        }
        m_velocity = Vector4.zero;
        // The next Update writes into slot 255, which already holds the current time, and then
        // wraps to 0.
        m_sampleIndex = m_samples.Length - 1;
    }

    private void UploadRipples()
    {
        Vector4[] array = new Vector4[m_rippleSampleIndices.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = m_samples[m_rippleSampleIndices[i]].position;
            // Strength is speed times 0.05, fading linearly with ripple age, then squared; e.g. at
            // speed 10 with three ripples this gives 0.25, about 0.11 and about 0.03.
            array[i].w = m_samples[m_rippleSampleIndices[i]].velocity.w * 0.05f * (1f - (float)i / array.Length);
            array[i].w *= array[i].w;
        }
        Shader.SetGlobalVectorArray(m_colliderPositionId, array);
        for (int j = 0; j < array.Length; j++)
        {
            // Reuses the buffer for a second array: velocity fading with age, with w overwritten
            // by a radius that grows with speed and age. At speed 10 with three ripples and
            // m_minRadius 1, the radii are 3, about 3.67 and about 4.33.
            array[j] = m_samples[m_rippleSampleIndices[j]].velocity * (1f - (float)j / array.Length);
            array[j].w = m_minRadius + m_samples[m_rippleSampleIndices[j]].velocity.w * 0.2f * (1f + (float)j / array.Length);
        }
        Shader.SetGlobalVectorArray(m_colliderSpeedId, array);
        Shader.SetGlobalInt(m_colliderCountId, array.Length);
    }

    private void OnDrawGizmos()
    {
        // Null until Start has run, such as in edit mode.
        if (m_rippleSampleIndices == null)
        {
            return;
        }
        for (int i = 0; i < m_rippleSampleIndices.Length; i++)
        {
            // Recomputes the same radius and squared strength as UploadRipples and shows the
            // strength as the sphere's alpha.
            float radius = m_minRadius + m_samples[m_rippleSampleIndices[i]].velocity.w * 0.2f * (1f + (float)i / m_rippleSampleIndices.Length);
            float strength = m_samples[m_rippleSampleIndices[i]].velocity.w * 0.05f * (1f - (float)i / m_rippleSampleIndices.Length);
            float alpha = strength * strength;
            Gizmos.color = new Color(1f, 0f, 0f, alpha);
            Gizmos.DrawSphere(m_samples[m_rippleSampleIndices[i]].position, radius);
        }
    }

    /// <summary>
    /// One frame's record: game time, world position, and velocity with speed in w.
    /// </summary>
    private struct RippleSample
    {
        public float time;

        public Vector3 position;

        public Vector4 velocity;
    }
}
