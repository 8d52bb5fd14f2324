using System.Collections.Generic;
using Pelnevia.Downhill.TerrainSystem.Data;
using UnityEngine;

/// <summary>
/// On the bike: samples the ground under the vehicle from the scene's terrain and hands the
/// sampler to every IParticleHost of the vehicle (the controller and the wheel particles).
/// </summary>
public class TrackRegionChecker : MonoBehaviour
{
    private GroundSampler m_sampler;

    private TerrainInstanceController m_terrain;

    private List<ChunkHit> m_hits = new List<ChunkHit>();

    private int m_chunkIndex = -1;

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
        if (!m_sampler.IsInitialized || m_terrain == null)
        {
            TerrainInstanceController terrain = FindObjectOfType<TerrainInstanceController>();
            // The sampler needs the terrain's ground types; until a terrain with grounds is
            // loaded it reports no grip and no drag.
            if (terrain == null || terrain.GroundTypes == null || terrain.GroundTypes.Count == 0)
            {
                return;
            }

            m_terrain = terrain;
            m_chunkIndex = -1;
            m_sampler.SetGrounds(terrain.GroundTypes);
        }

        // Each chunk has splat textures of its own (a pixel per ground tile), so the sampler
        // reads the material of the chunk under the vehicle at the position within that chunk.
        Vector3 position = transform.position;
        m_terrain.CollectChunksAt(position.x, position.z, ref m_hits);
        if (m_hits.Count == 0)
        {
            return;
        }
        if (m_hits[0].ChunkIndex != m_chunkIndex)
        {
            Transform chunk = m_terrain.transform.Find("Chunk_" + m_hits[0].ChunkIndex);
            if (chunk == null)
            {
                return;
            }
            m_sampler.SetMaterial(chunk.GetComponent<Renderer>().sharedMaterial);
            m_chunkIndex = m_hits[0].ChunkIndex;
        }
        Bounds bounds = m_hits[0].Bounds;
        m_sampler.UpdatePosition(new Vector2((position.x - bounds.min.x) / bounds.size.x, (position.z - bounds.min.z) / bounds.size.z));
    }
}
