using System;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// One ground tile of a chunk: the weights of the eight ground types, summing to about 255. A
	/// copy of the chunk's data; changes take effect when it is written back to the chunk.
	/// </summary>
	[Serializable]
	public struct ChunkGroundData
	{
		public byte[] groundWeights;
	}
}
