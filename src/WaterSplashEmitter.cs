/*
 * Spawns pooled splash particle objects and plays a splash sound when a collider matching
 * m_bikeLayer enters or moves through this trigger. Each splash sits where the other collider is
 * horizontally, on the top of this trigger's bounds, and receives the Rigidbody's velocity. Pooled
 * objects move between the active and inactive lists, and each object taken is handed back through
 * GameTime.Delay after 4 seconds. Separate particle and audio timers limit how often each can
 * fire.
 */
using System.Collections.Generic;
using Pelnevia.Framework.Audio;
using UnityEngine;

public class WaterSplashEmitter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_waterParticlePrefab;
    [SerializeField]
    private int m_maxParticleSystemInstances = 10;
    [SerializeField]
    private float m_minParticleInterval = 0.1f;
    [SerializeField]
    private AudioClipGroup m_splashAudioGroup;
    [SerializeField]
    private float m_minAudioInterval = 0.5f;

    private List<GameObject> m_activeSplashes;
    private List<GameObject> m_inactiveSplashes;

    private LayerMask m_bikeLayer;
    private Transform m_transform;
    private Collider m_collider;
    private float m_nextParticleTime;
    private float m_nextAudioTime;
    private Vector3 m_lastSplashPosition;

    private void Start()
    {
        m_transform = transform;
        m_activeSplashes = new List<GameObject>();
        m_inactiveSplashes = new List<GameObject>();
        m_bikeLayer = LayerNames.BikeLayer;
        m_collider = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == m_bikeLayer)
        {
            // Reads the velocity of the Rigidbody on the other object or a parent; it drives both
            // the splash and the sound volume.
            Vector3 velocity = other.gameObject.GetComponentInParent<Rigidbody>().velocity;
            if (m_nextParticleTime < GameTime.GetTime())
            {
                Vector3 splashPosition = other.transform.position;
                // Places the splash on the top surface of this trigger's bounds, under the
                // entering object.
                splashPosition.y = m_collider.bounds.max.y;
                SpawnSplash(velocity, splashPosition);
            }
            if (m_nextAudioTime < GameTime.GetTime())
            {
                PlaySplashSound(velocity, other.transform);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == m_bikeLayer && m_nextParticleTime < GameTime.GetTime())
        {
            Vector3 velocity = other.gameObject.GetComponentInParent<Rigidbody>().velocity;
            // Ignores speeds below about 0.35 units per second (squared 0.125).
            if (velocity.sqrMagnitude < 0.125f)
            {
                return;
            }
            Vector3 splashPosition = other.transform.position;
            splashPosition.y = m_collider.bounds.max.y;
            // Needs at least 1 unit of travel since the last splash, so a body creeping through
            // the water doesn't splash at every interval.
            if ((m_lastSplashPosition - splashPosition).sqrMagnitude < 1f)
            {
                return;
            }
            // Splashes while staying inside also wait for m_nextAudioTime to pass, in addition to
            // m_nextParticleTime.
            if (m_nextAudioTime < GameTime.GetTime())
            {
                SpawnSplash(velocity, splashPosition);
            }
        }
    }

    private void SpawnSplash(Vector3 velocity, Vector3 position)
    {
        if (TryGetSplash(out var particles))
        {
            Transform transform = particles.transform;
            transform.position = position;
            particles.SetVelocity(velocity);
            // Timers and the last position advance only when a pooled object was available.
            m_nextParticleTime = GameTime.GetTime() + m_minParticleInterval;
            m_lastSplashPosition = position;
        }
    }

    private void PlaySplashSound(Vector3 velocity, Transform target)
    {
        // Volume grows with squared speed: 2 units per second gives 0.2 and plays, while at about
        // 1.41 or less nothing plays and the audio timer stays unchanged.
        float volume = velocity.sqrMagnitude * 0.05f;
        if (volume > 0.1f)
        {
            AudioPlayer.Play(m_splashAudioGroup, volume, target);
            m_nextAudioTime = GameTime.GetTime() + m_minAudioInterval;
        }
    }

    private bool TryGetSplash(out VelocityParticles particles)
    {
        // Returns false only when more than m_maxParticleSystemInstances objects are active, so
        // with the default of 10 an eleventh can still be taken.
        if (m_activeSplashes.Count > m_maxParticleSystemInstances)
        {
            particles = null;
            return false;
        }

        GameObject splashObject = null;
        if (m_inactiveSplashes.Count > 0)
        {
            // Reuses the earliest recycled object first, from the front of the list.
            splashObject = m_inactiveSplashes[0];
            m_inactiveSplashes.RemoveAt(0);
        }
        else
        {
            splashObject = Instantiate(m_waterParticlePrefab);
            // New instances are parented to this emitter; SpawnSplash sets their world position
            // afterwards.
            splashObject.transform.parent = transform;
        }

        m_activeSplashes.Add(splashObject);
        splashObject.SetActive(value: true);
        GameTime.Delay(delegate
        {
            RecycleSplash(splashObject);
        }, 4f);
        particles = splashObject.GetComponent<VelocityParticles>();
        return true;

    }

    private void RecycleSplash(GameObject splashObject)
    {
        // Unity's overloaded null check also skips an object destroyed before the delay fires.
        if (splashObject != null)
        {
            splashObject.SetActive(value: false);
            m_activeSplashes.Remove(splashObject);
            m_inactiveSplashes.Add(splashObject);
        }
    }
}
