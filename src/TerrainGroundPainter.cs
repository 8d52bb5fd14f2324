/*
 * Edits per-tile ground-type weights stored in terrain chunks, where tiles are indexed 0 to 255
 * per axis at 0.125 world units apart. The constructor first normalises every tile's weight array,
 * so malformed data falls back to ground 0 at full weight. PaintGround asks the instance's chunk
 * lookup which chunks overlap a rectangle and runs a caller-supplied modifier over each overlapped
 * tile through PaintChunk. GetDominantGround uses the same lookup for a single point. Both share
 * one hit list that is cleared before every lookup.
 */
using System.Collections.Generic;
using Pelnevia.Downhill.TerrainSystem.Data;
using Pelnevia.Downhill.TerrainSystem.Runtime;
using UnityEngine;

public class TerrainGroundPainter {

    SceneTerrainData m_sceneTerrainData;
    SceneTerrainInstance m_sceneTerrainInstance;
    List<ChunkHit> m_affectedChunks;
    float m_containerSize;

    public TerrainGroundPainter(SceneTerrainData sceneTerrainData,  SceneTerrainInstance sceneTerrainInstance) {

        m_sceneTerrainData = sceneTerrainData;
        m_sceneTerrainInstance = sceneTerrainInstance;
        m_containerSize = 8192f;
        
        m_affectedChunks = new List<ChunkHit>(4*4);
        int weight;
        foreach(ChunkData chunk in sceneTerrainData.m_chunks) {
            for(int i = 0; i < 256; i++) {
                for(int j = 0; j < 256; j++) {
                    ChunkGroundData cgd = chunk.GetGround(i, j);
                    // Arrays that are not exactly eight bytes long are replaced with a fresh array
                    // giving ground 0 the full weight of 255.
                    if (cgd.groundWeights.Length != 8) {
                        cgd.groundWeights = new byte[8];
                        cgd.groundWeights[0] = 255; 
                    }
                    else {
                        weight  = 0;
                        for(int k=0; k<cgd.groundWeights.Length; k++) {
                            weight += cgd.groundWeights[k];
                        }

                        // Sums from 253 to 255 are kept, so 128+126=254 stays, while 100+100=200
                        // resets to ground 0 only.
                        if (weight < 253 || weight > 255) {
                            for(int k=0; k<cgd.groundWeights.Length; k++) {
                                cgd.groundWeights[k] = (k == 0 ? (byte)255 : (byte)0);
                            }
                        }
                    }
                    
                    chunk.SetGround(i, j, cgd);
                }
            }
        }
    }

    public void PaintGround(Rect area, GroundPaintAction action) {

    }

    public void PaintGround(Rect area, ChunkModifier modifier, bool updateMeshes) {
        m_affectedChunks.Clear();

        // Fills the shared list with every chunk whose bounds the rectangle touches.
        m_sceneTerrainInstance.GetChunkLookup().Collect(area, ref m_affectedChunks);

        foreach(ChunkHit hit in m_affectedChunks) {
            ChunkData chunk = m_sceneTerrainData.m_chunks.Find(c => c.index == hit.ChunkIndex);
            PaintChunk(chunk, hit.Bounds, area, modifier);

            if (updateMeshes) {
                // Mesh rebuilds are optional, so callers can paint several strokes and rebuild
                // once.
                hit.Rebuild();
            }
        }
    }
    
    public void PaintChunk(ChunkData chunk, Bounds chunkBounds, Rect area, ChunkModifier modifier) {
        float        xPos, yPos;
        Vector3      min  = chunkBounds.min;
        int          tileMinX  = 0;
        int          tileMinZ  = 0;
        int          tileMaxX  = 0;
        int          tileMaxZ  = 0;

        // Rect corners become chunk-local tile indices by rounding; the rect's y axis is world z.
        GetChunkLocalTileIndex(area.xMin - min.x, area.yMin - min.z, out tileMinX, out tileMinZ);
        GetChunkLocalTileIndex(area.xMax - min.x, area.yMax - min.z, out tileMaxX, out tileMaxZ);
        
        // Widens the range by one tile on each side and clamps it to 0..256. For example, with the
        // chunk min at x=0 and an area from 1.0 to 2.0, rounding gives tiles 8 and 16, and the
        // loop then covers tiles 7 to 16.
        tileMinX = Mathf.Max(0, tileMinX - 1);
        tileMinZ = Mathf.Max(0, tileMinZ - 1);
        tileMaxX = Mathf.Min(256, tileMaxX + 1);
        tileMaxZ = Mathf.Min(256, tileMaxZ + 1);

        for(int i = tileMinX; i < tileMaxX; i++) {
            for(int j = tileMinZ; j < tileMaxZ; j++) {
                GetChunkLocalPosition(i, j, out xPos, out yPos);
                xPos += min.x;
                yPos += min.z;
                // The modifier receives the current tile data and the world x/z of the tile's
                // corner, and its return value replaces the tile.
                chunk.SetGround(i, j, modifier(chunk.GetGround(i, j), xPos, yPos));
            }
        }
    }

    public int GetDominantGround(float worldX, float worldZ)
    {
        m_affectedChunks.Clear();
        m_sceneTerrainInstance.GetChunkLookup().Collect(worldX, worldZ, ref m_affectedChunks);

        // Only a point inside exactly one chunk is resolved; zero hits or several overlapping
        // chunks return ground 0.
        if (m_affectedChunks.Count == 1)
        {
            ChunkData chunk = m_sceneTerrainData.m_chunks.Find(c => c.index == m_affectedChunks[0].ChunkIndex);
            Bounds chunkBounds = m_affectedChunks[0].Bounds;
            GetChunkLocalTileIndex(worldX - chunkBounds.min.x, worldZ - chunkBounds.min.z, out int tileX, out int tileZ);
            ChunkGroundData groundData = chunk.GetGround(tileX, tileZ);
            byte[] weights = groundData.groundWeights;
            int dominantIndex = 0;
            byte maxWeight = 0;
            // A strict comparison keeps the lowest index on ties, and all-zero weights yield 0.
            for(int i = 0; i < weights.Length; i++)
            {
                if (weights[i] > maxWeight)
                {
                    maxWeight = weights[i];
                    dominantIndex = i;
                }
            } 
            return dominantIndex;
        }
        return 0;
    }
    
    void GetChunkLocalPosition(int x, int z, out float xPos, out float zPos) {
        xPos = x * 0.125f;
        zPos = z * 0.125f;
    }

    void GetChunkLocalTileIndex(float worldPosX, float worldPosZ, out int x, out int z) {
        // Rounds to the nearest tile, so a local offset of 0.3 gives 0.3/0.125=2.4 and tile 2.
        x = Mathf.RoundToInt(worldPosX / 0.125f);
        z = Mathf.RoundToInt(worldPosZ / 0.125f);
    }
}
