using UnityEngine;

/// <summary>
/// On the bike: samples the ground under the vehicle from the scene's terrain and hands the
/// sampler to every IParticleHost of the vehicle (the controller and the wheel particles).
/// </summary>
public class TrackRegionChecker : MonoBehaviour
{
    /// <summary>
    /// Side length of the terrain, centred on the origin (128 chunks of 32 units).
    /// </summary>
    private const float TerrainSize = 4096f;

    private GroundSampler m_sampler;

    private void Awake()
    {
        m_sampler = new GroundSampler();

        IParticleHost[] hosts = transform.root.GetComponentsInChildren<IParticleHost>(true);
        for (int i = 0; i < hosts.Length; i++)
        {
            hosts[i].GroundSurface = m_sampler;
        }
    }

    private void Update()
    {
        if (!m_sampler.IsInitialized)
        {
            TerrainInstanceController terrain = FindObjectOfType<TerrainInstanceController>();
            // The sampler needs the terrain's ground types; until a terrain with grounds is
            // loaded it reports no grip and no drag.
            if (terrain == null || terrain.GroundTypes == null || terrain.GroundTypes.Count == 0)
            {
                return;
            }

            Renderer chunk = terrain.GetComponentInChildren<Renderer>();
            if (chunk != null)
            {
                m_sampler.SetMaterial(chunk.sharedMaterial);
            }

            m_sampler.SetGrounds(terrain.GroundTypes);
        }

        Vector3 position = transform.position;
        m_sampler.UpdatePosition(new Vector2(position.x / TerrainSize + 0.5f, position.z / TerrainSize + 0.5f));
    }
}
