/*
 * Keeps a 4096 by 4096 height grid at one sample per world unit, centred so that world coordinate
 * 0 maps to index 2048, and edits heights across chunk borders through it. Heights must be loaded
 * first: LoadHeightsFromChunks copies each chunk's 32 by 32 samples into the grid at the chunk's
 * cell and marks them present. SmoothRegion blends each sample toward the average of its present
 * neighbours through a caller function, and SetRegionHeights applies a caller function directly.
 * Both then write the whole grid back into every chunk.
 */
using Pelnevia.Downhill.TerrainSystem.Data;
using Pelnevia.Downhill.TerrainSystem.Runtime;
using UnityEngine;

public class TerrainHeightEditor {

    float[,] m_heights;
    /// <summary>
    /// Marks grid samples that came from an existing chunk; neighbour averaging ignores the rest.
    /// </summary>
    bool[,] m_hasHeight;
    SceneTerrainData m_sceneTerrainData;
    SceneTerrainInstance m_sceneTerrainInstance;
    float m_worldSize;
    /// <summary>
    /// Per-sample accumulator shared between SmoothRegion and CaluculateNeighbour and reset before
    /// each sample.
    /// </summary>
    float m_averageValue;
    int m_averageCount;

    public TerrainHeightEditor(SceneTerrainData sceneTerrainData, SceneTerrainInstance sceneTerrainInstance) {
        m_sceneTerrainData = sceneTerrainData;
        m_sceneTerrainInstance = sceneTerrainInstance;

        m_heights = new float[4096, 4096];
        m_hasHeight = new bool[4096, 4096];
        m_worldSize = 4096f;
    }

    public void LoadHeightsFromChunks() {
        LoadFromChunkDatas();
    }

    public void SaveHeightsToChunks() {
        LoadToChunkDatas();
    }

    public void SmoothRegion(Rect area, FloatBlendFunc iter) {

        GetTerrainPosition(area.xMin, area.yMin, out float minX, out float minZ);
        GetTerrainPosition(area.xMax, area.yMax, out float maxX, out float maxZ);

        // Floors the minimum and ceils the maximum so partly covered samples are included. For
        // example, x from -10.5 to -8.2 maps to 2037.5 and 2039.8, so x runs 2037 to 2039.
        int intMinX = Mathf.FloorToInt(minX);
        int intMinZ = Mathf.FloorToInt(minZ);
        int intMaxX = Mathf.CeilToInt(maxX);
        int intMaxZ = Mathf.CeilToInt(maxZ);

        for(int x = intMinX; x < intMaxX; x++) {
            for(int z = intMinZ; z < intMaxZ; z++) {
                GetWorldPosition(x, z, out float WPOX, out float WPOZ);
                
                m_averageValue = 0f;
                m_averageCount = 0;

                // Samples 16 neighbours: the four adjacent, the four diagonal, four axial at
                // distance 2 and four diagonal at distance 2. The centre itself is excluded.
                CaluculateNeighbour(x - 1, z);
                CaluculateNeighbour(x + 1, z);
                CaluculateNeighbour(x, z - 1);
                CaluculateNeighbour(x, z + 1);
                CaluculateNeighbour(x - 2, z - 2);
                CaluculateNeighbour(x + 2, z - 2);
                CaluculateNeighbour(x - 2, z + 2);
                CaluculateNeighbour(x + 2, z + 2);
                CaluculateNeighbour(x, z - 2);
                CaluculateNeighbour(x, z + 2);
                CaluculateNeighbour(x - 2, z);
                CaluculateNeighbour(x + 2, z);
                CaluculateNeighbour(x - 1, z - 1);
                CaluculateNeighbour(x + 1, z - 1);
                CaluculateNeighbour(x - 1, z + 1);
                CaluculateNeighbour(x + 1, z + 1);

                // If no neighbour is present the count is 0, and the float division gives NaN,
                // which is then passed to iter.
                m_averageValue /= m_averageCount;
                
                // iter receives the current height, the neighbour average and the sample's world
                // x/z, and returns the new height.
                m_heights[x, z] = iter(m_heights[x, z], m_averageValue, WPOX, WPOZ);
            }
        }

        // Writes back every chunk, not only those in the region.
        LoadToChunkDatas();
    }

    void CaluculateNeighbour(int x, int z) {

        if (m_hasHeight[x, z]) {
            m_averageValue += m_heights[x, z];
            m_averageCount++;
        }
    }

    public void SetRegionHeights(Rect area, FloatCurveFunc iter) {

        GetTerrainPosition(area.xMin, area.yMin, out float minX, out float minZ);
        GetTerrainPosition(area.xMax, area.yMax, out float maxX, out float maxZ);

        int intMinX = Mathf.FloorToInt(minX);
        int intMinZ = Mathf.FloorToInt(minZ);
        int intMaxX = Mathf.CeilToInt(maxX);
        int intMaxZ = Mathf.CeilToInt(maxZ);

        for(int x = intMinX; x < intMaxX; x++) {
            for(int z = intMinZ; z < intMaxZ; z++) {
                GetWorldPosition(x, z, out float WPOX, out float WPOZ);
                
                m_heights[x, z] = iter(m_heights[x, z], WPOX, WPOZ);
            }
        }

        LoadToChunkDatas();
    }

    void GetTerrainPosition(float WPOX, float WPOZ, out float x, out float z) {
        // Shifts by half the world size at one unit per sample, so world 0 becomes index 2048 and
        // -2048 becomes 0.
        x = ((WPOX + m_worldSize * 0.5f) / 1f);
        z = ((WPOZ + m_worldSize * 0.5f) / 1f);
    }

    void GetWorldPosition(int x, int z, out float WPOX, out float WPOZ) {
        WPOX = (x * 1f) - (m_worldSize * 0.5f);
        WPOZ = (z * 1f) - (m_worldSize * 0.5f);
    }

    /// <summary>
    /// Clears all presence flags first, so grid cells without a chunk are treated as absent during
    /// smoothing.
    /// </summary>
    void LoadFromChunkDatas() {
        for(int a = 0; a < m_hasHeight.GetLength(0); a++) {
            for(int b = 0; b < m_hasHeight.GetLength(0); b++) {
                m_hasHeight[a, b] = false;
            }
        }
        
        foreach(ChunkData chunk in m_sceneTerrainData.m_chunks) {
            
            m_sceneTerrainInstance.GetGridCell(chunk.index, out int i, out int j);

            // Each grid cell holds 32 samples per axis, so cell (3,5) starts at sample (96,160).
            int iOffset = i * 32;
            int jOffset = j * 32;


            for(int a = 0; a < 32; a++) {
                for(int b = 0; b < 32; b++) {
                    m_heights[iOffset + a, jOffset + b] = chunk.GetHeight(a, b);
                    m_hasHeight[iOffset + a, jOffset + b] = true;
                }
            }
        }
    }

    /// <summary>
    /// Only existing chunks receive values; edits to grid samples outside any chunk are kept in the
    /// grid but stored nowhere else.
    /// </summary>
    void LoadToChunkDatas() {
        foreach(ChunkData chunk in m_sceneTerrainData.m_chunks) {
            m_sceneTerrainInstance.GetGridCell(chunk.index, out int i, out int j);

            int iOffset = i * 32;
            int jOffset = j * 32;

            for(int a = 0; a < 32; a++) {
                for(int b = 0; b < 32; b++) {
                    chunk.SetHeight(a, b, m_heights[iOffset + a, jOffset + b]);
                }
            }
        }
    }
}
