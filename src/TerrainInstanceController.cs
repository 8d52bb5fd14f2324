/*
 * Unity component that owns a scene's terrain, running in edit mode as well as play mode. It holds
 * the serialized terrain data and a runtime instance that builds the visible chunks. OnEnable
 * creates whatever is missing (saver, terrain material, data, instance), pins the object to the
 * world origin, initialises the instance and pushes ground colours and textures to the material.
 * Chunk and path edits change the data lists, save through TerrainDataSaver, then call Rebuild,
 * which destroys the instance's chunks and initialises it again. Chunk indices form a 128-wide
 * grid: neighbours differ by 1 along x and by 128 along z.
 */
using System;
using System.Collections.Generic;
using Pelnevia.Downhill.TerrainSystem.Data;
using UnityEngine;


[SelectionBase]
[ExecuteInEditMode]
public class TerrainInstanceController : MonoBehaviour {

    [SerializeField]
    SceneTerrainData m_sceneTerrainData;

    [SerializeField]
    Texture2D        m_noiseTexture;
    
    [SerializeField]
    Texture2D        m_colorOffsetTexture;
    
    [SerializeField]
    Material         m_material;
    
    [SerializeField]
    float            m_groundNoiseScale = 0.03f;
    
    [SerializeField]
    float            m_groundSubdivisionScale = 1.45f;
    
    [SerializeField, HideInInspector]
    public Pelnevia.Downhill.TerrainSystem.Runtime.SceneTerrainInstance m_sceneTerrainInstance;

    TerrainDataSaver m_terrainDataSaver;
    
    /// <summary>
    /// Read only in OnEnable, and only outside play mode, when the initial area is shown.
    /// </summary>
    public bool DrawInEditor = true;

    #region GET-SET
    public List<Ground> GroundTypes => m_sceneTerrainData.m_groundTypes;
    
    public SceneTerrainData TerrainData => m_sceneTerrainData;
    #endregion


    public void CollectChunksAt(float x, float z, ref List<ChunkHit> hits)
    {
        // The caller's list is cleared first, so it holds only hits for this point.
        hits.Clear();
        m_sceneTerrainInstance.GetChunkLookup().Collect(x, z, ref hits);
    }
    
#region CON-DES
    void OnEnable() {
        gameObject.name = "TerrainInstance";
        
        if (m_terrainDataSaver == null) {
            m_terrainDataSaver = new TerrainDataSaver();
        }

        // A missing material, or one using another shader, is replaced by a new one;
        // UpdateMaterial later in OnEnable fills in its colours and textures.
        if (m_material == null  ||  m_material.shader.name!= "Pelnevia/Standard Terrain - Splatmap Fake Subdivision") {
            m_material = new Material(Shader.Find("Pelnevia/Standard Terrain - Splatmap Fake Subdivision"));
        }

        // An identity transform makes terrain-local coordinates equal to world coordinates, which
        // the world-space rect lookups rely on.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        
        if (m_sceneTerrainData == null) {
            m_sceneTerrainData = ScriptableObject.CreateInstance<SceneTerrainData>();
            m_sceneTerrainData.Initialize();

            // New terrain data is saved at once so that it gets its asset files.
            m_terrainDataSaver.SaveAll(m_sceneTerrainData);
        }
        
        if (m_sceneTerrainInstance == null) {
            m_sceneTerrainInstance = ScriptableObject.CreateInstance<Pelnevia.Downhill.TerrainSystem.Runtime.SceneTerrainInstance>();
        }
        // Runs on every enable, including for an instance that already exists, because OnDisable
        // destroyed its chunks.
        m_sceneTerrainInstance.Initialize(m_sceneTerrainData, transform, m_material);

        if (!Application.isPlaying) {
            // In edit mode, shows a fixed square spanning -32000 to 32000 on both axes (Rect is x,
            // y, width, height).
            m_sceneTerrainInstance.ShowArea(new Rect(-32000f, -32000f, 64000f, 64000f), DrawInEditor);
        }

        UpdateMaterial();
    }
    
    void OnDisable()
    {
        m_sceneTerrainInstance.DestroyChunks();
    }
#endregion
    
#region CALLS
    void Rebuild()
    {
        // Chunks are destroyed before the material is refreshed and the instance is initialised
        // again with the current data.
        m_sceneTerrainInstance.DestroyChunks();
        UpdateMaterial();
        m_sceneTerrainInstance.Initialize(m_sceneTerrainData, transform, m_material);
    }

    public void AddChunk(int chunkIndex) {
        // Indices that already exist are rejected, so each chunk index appears at most once in the
        // list.
        if (!m_sceneTerrainData.m_chunks.Exists(c => c.index == chunkIndex)) {
            ChunkData chunk = ScriptableObject.CreateInstance<ChunkData>();
                      
            chunk.Initialize(chunkIndex);
                      
            m_sceneTerrainData.m_chunks.Add(chunk);

            // Blending happens before saving, so the new chunk is stored with heights taken from
            // its neighbours.
            BlendChunkEdges(chunk.index);
            
            MarkDirty(m_sceneTerrainData);
            MarkDirty(chunk);
            m_terrainDataSaver.SaveAll(m_sceneTerrainData);

            Rebuild();
        }
        else {
            Logger.Log("Chunk already exists...");
        }
    }

    public void BlendChunkEdges(int chunkIndex) {
        int listIndex = m_sceneTerrainData.m_chunks.FindIndex(c => c.index == chunkIndex);
              
        ChunkData chunk = m_sceneTerrainData.m_chunks[listIndex];
                
        // With column = index % 128 and row = index / 128, column 127 has no east neighbour and
        // column 0 has no west one. 16256 is 127*128, the first index of the top row, so only rows
        // below it look north.
        if (chunkIndex % 128 != 127) {
            chunk.connectionX = m_sceneTerrainData.m_chunks.Find(c => c.index == chunkIndex + 1);
        }

        if (chunkIndex % 128 != 0) {
            chunk.connectionx = m_sceneTerrainData.m_chunks.Find(c => c.index == chunkIndex - 1);
        }

        if (chunkIndex < 16256) {
            chunk.connectionZ = m_sceneTerrainData.m_chunks.Find(c => c.index == chunkIndex + 128);
        }
                
        if (chunkIndex >= 128) {
            chunk.connectionz = m_sceneTerrainData.m_chunks.Find(c => c.index == chunkIndex - 128);
        }
        
        // Find returns null for absent neighbours, which leaves the matching link null.
        bool hasEast = chunk.connectionX != null;
        bool hasWest = chunk.connectionx != null;
        bool hasNorth = chunk.connectionZ != null;
        bool hasSouth = chunk.connectionz != null;
                
        // A chunk with no neighbours keeps the heights from its own Initialize.
        if (!hasEast  &&   !hasWest  &&   !hasNorth &&  !hasSouth) {
            return;
        }

        float heightSum;
        float weightSum;
        float zFalloff;
        float xFalloff;
                
        float halfSize = 16;
                
        for(int x = 0; x < 32; x++) {
            for(int z = 0; z < 32; z++) {
                        
                heightSum = 0.0f;
                weightSum = 0.0f;
                        
                // Tent falloff peaks at the middle and drops to 0.01 at the edges: x=16 gives 1.0,
                // x=0 gives 0.01, x=31 gives about 0.072.
                xFalloff = 0.01f + (0.99f-0.99f*Mathf.Abs(halfSize-x)/halfSize);
                zFalloff = 0.01f + (0.99f-0.99f*Mathf.Abs(halfSize-z)/halfSize);
                
                        
                if (hasEast) {
                    // Linear weights favour the side the sample is near. East is 0.1+x, so x=31
                    // gives 31.1; west is 32-x-0.9, so x=0 gives 31.1 and x=31 gives 0.1. Each is
                    // scaled by the falloff along the other axis.
                    float weight = ((0.1f + x) * zFalloff);
                    heightSum += chunk.connectionX.GetHeight(0, z) * weight;
                    weightSum += weight;
                }
                if (hasWest) {
                    float weight = ((32-x-0.9f) * zFalloff);
                    heightSum += chunk.connectionx.GetHeight(31, z) * weight;
                    weightSum += weight;
                }
                if (hasNorth) {
                    float weight = ((0.1f + z) * xFalloff);
                    heightSum += chunk.connectionZ.GetHeight(x, 0) * weight;
                    weightSum += weight;
                }
                if (hasSouth) {
                    float weight = ((32-z-0.9f) * xFalloff);
                    heightSum += chunk.connectionz.GetHeight(x, 31) * weight;
                    weightSum += weight;
                }

                // Each sample becomes a weighted average of the neighbours' facing edge rows,
                // replacing its own height. weightSum stays positive because at least one
                // neighbour exists and every weight is at least 0.1 times 0.01.
                chunk.SetHeight(x, z, heightSum/weightSum);
            }
        }

                
    }

    public void RemoveChunk(int chunkIndex) {
        ChunkData chunk = m_sceneTerrainData.m_chunks.Find(c => c.index == chunkIndex);
        if (chunk != null) {
            // Only the list entry is removed and the data saved; the instance then rebuilds
            // without this chunk.
            m_sceneTerrainData.m_chunks.Remove(chunk);
            
            MarkDirty(m_sceneTerrainData);
            m_terrainDataSaver.SaveAll(m_sceneTerrainData);

            Rebuild();
        }
    }
    
    public void AddPath() {
        PathData path = ScriptableObject.CreateInstance<PathData>();
        path.Initialize();

        m_sceneTerrainData.m_paths.Add(path);
        
        MarkDirty(m_sceneTerrainData);
        MarkDirty(path);
        m_terrainDataSaver.SaveAll(m_sceneTerrainData);

        Rebuild();
    }
    
    public void RemovePath(PathTerrainDeformer pathDeformer) {
        // Matches by instance ID, so every list entry referring to the deformer's path object is
        // removed.
        m_sceneTerrainData.m_paths.RemoveAll(p => p.GetInstanceID() == pathDeformer.Path.GetInstanceID());
        
        MarkDirty(m_sceneTerrainData);
        m_terrainDataSaver.SaveAll(m_sceneTerrainData);

        m_terrainDataSaver.DeletePathAsset(pathDeformer.Path);
        Rebuild();
    }
        
    public void UpdateMaterial()
    {
        if (m_sceneTerrainData.m_groundTypes == null) {
            m_sceneTerrainData.m_groundTypes = new List<Ground>(8);
        }
        
        for(int i = 0; i < m_sceneTerrainData.m_groundTypes.Count; i++) {
            // Unity's object truth test skips null or destroyed entries. Index i maps to the
            // shader's _Color property with i appended, so the third ground sets _Color2.
            if (m_sceneTerrainData.m_groundTypes[i]) {
                m_material.SetColor("_Color" + i, m_sceneTerrainData.m_groundTypes[i].Color);
            }
        }

        m_material.SetFloat("_Glossiness", 0.163f);
                
        m_material.SetTexture("_NoiseTex", m_noiseTexture);
        m_material.SetTextureScale("_NoiseTex", new Vector2(4.0f*m_groundNoiseScale, 4.0f*m_groundNoiseScale));
        
        m_material.SetTexture("_ColorOffsetTex", m_colorOffsetTexture);
        // The subdivision scale is also multiplied by 4, so the default 1.45 gives a tiling of
        // 5.8.
        m_material.SetTextureScale("_ColorOffsetTex", new Vector2(4.0f*m_groundSubdivisionScale, 4.0f*m_groundSubdivisionScale));
    }
    
    public void RefreshTerrainInstance() {
        m_sceneTerrainInstance.Reload();
    }
#endregion
    
    void MarkDirty(UnityEngine.Object obj) {
    }
}
