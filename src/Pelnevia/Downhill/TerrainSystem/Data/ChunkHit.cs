using System;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// A chunk found by a terrain lookup: its index and world bounds. Rebuild rebuilds the chunk's
	/// mesh and ground textures from its data.
	/// </summary>
	public class ChunkHit
	{
		public int ChunkIndex;

		public Bounds Bounds;

		private readonly Action<ChunkHit> m_rebuild;

		public ChunkHit(int chunkIndex, Bounds bounds, Action<ChunkHit> rebuild)
		{
			ChunkIndex = chunkIndex;
			Bounds = bounds;
			m_rebuild = rebuild;
		}

		public void Rebuild()
		{
			m_rebuild(this);
		}
	}
}
