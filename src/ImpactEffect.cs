/*
 * Plays an optional shake, a particle burst and an impact sound when the player reaches this
 * ground piece, each scaled by the strength of the last impact. SetupEffects runs from Initialize
 * to spawn the particles and, when there is no shake transform, to cache the renderer's property
 * block. OnPlayerEnter reads lastImpact from the base class and starts Shake, which either rotates
 * the shake transform or offsets the renderer's _Wind property. ResetState undoes whichever of
 * these ran.
 */
using System.Collections;
using UnityEngine;
using Pelnevia.Framework.Audio;
using Pelnevia.Framework;

public class ImpactEffect : GroundPiece {
    
    [SerializeField] private bool m_shakeOnCrash;

    [SerializeField]
    private float m_shakeStrength = 0.5f;
    [SerializeField]
    private float m_shakeDuration = 0.75f;
    [SerializeField]
    private float m_shakeFrequency = 3f;

    /// <summary>
    /// Particles per unit of impact strength; the product is truncated to a short, so 2 times a
    /// strength of 3.6 gives a burst of 7.
    /// </summary>
    [SerializeField]
    private float m_emissionCount = 2f;

    [SerializeField]
    private GameObject m_particlePrefab;
    [SerializeField]
    private AudioClipGroup m_impactAudioGroup;

    private ParticleSystem particleSystem;
    private bool setup;

    /// <summary>
    /// When null, the shake goes through the renderer's _Wind property instead of rotating a
    /// transform.
    /// </summary>
    [HideInInspector] [SerializeField] private Transform m_shakeTransform;
    private MaterialPropertyBlock propBlock;
    private Renderer rend;

    protected override void Initialize() {
        SetupEffects();
        base.Initialize();
    }

    public void SetupEffects() {
        if (m_particlePrefab != null) {
            GameObject particleObj = Instantiate(m_particlePrefab);

            Transform parentTransform = particleObj.transform;
            Vector3 pos = parentTransform.localPosition;
            Quaternion rotation = parentTransform.localRotation;
            Vector3 scale = parentTransform.localScale;
            
            // Assigning parent keeps the world pose, so the values read above, taken while the
            // object had no parent, are written back as local values under this object.
            parentTransform.parent = this.transform;
            parentTransform.localPosition = pos;
            parentTransform.localRotation = rotation;
            parentTransform.localScale = scale;

            particleSystem = particleObj.GetComponent<ParticleSystem>();
        }

        if (m_shakeTransform == null) {
            rend = GetComponent<Renderer>();
            propBlock = new MaterialPropertyBlock();
            rend.GetPropertyBlock(propBlock);
        }

        setup = true;

    }

    protected override void ResetState() {
        // Skipped until SetupEffects has run, because rend and the particle field are only filled
        // there.
        if (setup) {
            if (m_shakeOnCrash) {
                if (m_shakeTransform != null) {
                    m_shakeTransform.localRotation = Quaternion.identity;
                }
                else {
                    rend.SetPropertyBlock(null);
                }

                StopCoroutine("Shake");
            }

            if (particleSystem != null) {
                particleSystem.Clear();
            }

        }

        base.ResetState();
    }

    public override void OnPlayerEnter(int cachedPlayerId, bool collided) {
        base.OnPlayerEnter(cachedPlayerId, collided);

        if (m_shakeOnCrash) {
            StopCoroutine("Shake");
            // Stopping first keeps two shakes from writing the same rotation or property each
            // frame; a string-based stop only affects coroutines started by name, as here.
            StartCoroutine("Shake", lastImpact);
        }

        if (particleSystem != null) {
            particleSystem.transform.rotation = Quaternion.LookRotation(Vector2D.Convert(lastImpact.Velocity), CameraConstants.Up);

            ParticleSystem.Burst burst = new ParticleSystem.Burst(0f, (short)(m_emissionCount * lastImpact.Strength));
            particleSystem.emission.SetBursts(new ParticleSystem.Burst[] { burst }, 1);
            particleSystem.Play();

            WindForce particleEffect = particleSystem.GetComponent<WindForce>();
            particleEffect.UpdateWind();
        }

        if (m_impactAudioGroup != null) {
            
            AudioPlayer.Play(m_impactAudioGroup, lastImpact.Strength, null);
        }
    }

    // COROUTINES

    private IEnumerator Shake(AudioEventData damageInfo) {
        float shakeSpeed = 1f / m_shakeDuration;
        float lastProgress = 0f;

        // The sine argument spans 0 to m_shakeFrequency times the duration; with the defaults 3
        // and 0.75 it covers 0 to 2.25 radians, so the angle never turns negative.
        float shakeFrequency = m_shakeFrequency * m_shakeDuration;
        float shakeStrength = m_shakeStrength * damageInfo.Strength;
        float offset = Random.Range(0f, 3.14f);

        Vector2D planeNormal = damageInfo.Velocity.normalized;
        // A horizontal axis at right angles to the impact direction, so the object tips along the
        // direction of travel.
        Vector3 pitchAxis = new Vector3(planeNormal.z, 0f, -planeNormal.x);

        float timeMultiplier = 1f;

        while (lastProgress < 1f) {
            // The amplitude fades with the square of the remaining progress; at progress 0.5 with
            // the defaults, sin(1.125) times 0.5 times 0.25 gives about 0.11 times the impact
            // strength.
            float pitchAngle = Mathf.Sin(lastProgress * shakeFrequency) * shakeStrength * timeMultiplier * timeMultiplier;
            if (m_shakeTransform != null) {
                RotateShakeTransform(pitchAxis, pitchAngle);
            }
            else {
                ApplyWindShake(planeNormal, pitchAngle);
            }
            yield return null;

            lastProgress = lastProgress + GameTime.GetDeltaTime() * shakeSpeed;

            timeMultiplier = 1f - lastProgress;
        }

        if (m_shakeTransform != null) {
            m_shakeTransform.localRotation = Quaternion.identity;
        }
        else {
            this.rend.SetPropertyBlock(null);
        }
    }

    private void RotateShakeTransform(Vector3 axis, float angle) {
        // Starting from identity makes each frame's angle absolute instead of adding to the
        // previous frame's rotation.
        m_shakeTransform.localRotation = Quaternion.identity;
        m_shakeTransform.RotateAround(m_shakeTransform.position, axis, angle);
    }

    private void ApplyWindShake(Vector2D planeNormal, float angle) {
        // Adds the scaled horizontal direction to the global wind; for example, direction (1, 0)
        // with angle 0.2 adds 0.02 to x.
        propBlock.SetVector("_Wind", new Vector4(planeNormal.x, planeNormal.z, 0f, 0f) * 0.1f * angle + GlobalWind.WindVector);
        rend.SetPropertyBlock(propBlock);
    }
}
