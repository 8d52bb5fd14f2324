using System;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// A chunk found by a terrain lookup: its index (FELHABMAAGL) and world bounds (MGGKHOJGKKN).
	/// AJLPIJGDFIG rebuilds the chunk's mesh and ground textures from its data.
	/// </summary>
	public class ChunkHit
	{
		public int FELHABMAAGL;

		public Bounds MGGKHOJGKKN;

		private readonly Action<ChunkHit> m_rebuild;

		public ChunkHit(int chunkIndex, Bounds bounds, Action<ChunkHit> rebuild)
		{
			FELHABMAAGL = chunkIndex;
			MGGKHOJGKKN = bounds;
			m_rebuild = rebuild;
		}

		public void AJLPIJGDFIG()
		{
			m_rebuild(this);
		}
	}
}
