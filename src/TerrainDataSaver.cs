/*
 * Builds per-scene file paths for terrain assets and passes each chunk, then each path, then the
 * scene terrain container to SaveAsset. The target folder sits in the active scene's directory, is
 * named after the scene with a _Data suffix, and is created on demand by GetDataFolder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using Pelnevia.Downhill.TerrainSystem.Data;

public class TerrainDataSaver
{
    public void SaveAll(SceneTerrainData sceneTerrainData)
    {
        string folder = GetDataFolder();
        for (int i = 0; i < sceneTerrainData.m_chunks.Count; i++)
        {
            // Chunk files are keyed by chunk index, so index 5 gives chunkData_5.asset;
            // DeleteChunkAsset builds the same name.
            SaveAsset(folder + "chunkData_" + sceneTerrainData.m_chunks[i].index + ".asset", sceneTerrainData.m_chunks[i]);
        }

        for (int i = 0; i < sceneTerrainData.m_paths.Count; i++)
        {
            // Path files use the object's name, so two paths with the same name map to the same
            // file.
            SaveAsset(folder + sceneTerrainData.m_paths[i].name + ".asset", sceneTerrainData.m_paths[i]);
        }
                    
        SaveAsset(folder + "terrainData.asset", sceneTerrainData);
    }

    void SaveAsset(string path, ScriptableObject asset)
    {
    }

    public void DeleteChunkAsset(int chunkIndex) {
        string folder = GetDataFolder();

        DeleteAsset(folder + "chunkData_" + chunkIndex + ".asset");
    }
    
    public void DeletePathAsset(PathData path)
    {
        Logger.LogWarning("DestroyPath not implemented Runtime!");
    }

    void DeleteAsset(string path)
    {
    }
    
    string GetDataFolder()
    {
        string folder = Path.GetDirectoryName(SceneManager.GetActiveScene().path) + "/" + SceneManager.GetActiveScene().name + "_Data/";

        if (!Directory.Exists(folder)) {
            Directory.CreateDirectory(folder);
        }
        
        return folder;
    }
}
