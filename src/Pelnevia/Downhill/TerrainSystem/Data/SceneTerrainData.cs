using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// The terrain of one scene: its chunks, its paths and the ground types its ground weights
	/// refer to (slot i = weight i).
	/// </summary>
	public class SceneTerrainData : ScriptableObject
	{
		public List<ChunkData> m_chunks;

		public List<PathData> m_paths;

		public List<Ground> m_groundTypes;

		/// <summary>
		/// Sets up empty data: no chunks, no paths, no ground types.
		/// </summary>
		public void Initialize()
		{
			m_chunks = new List<ChunkData>();
			m_paths = new List<PathData>();
			m_groundTypes = new List<Ground>(ChunkData.GroundTypes);
		}
	}
}
