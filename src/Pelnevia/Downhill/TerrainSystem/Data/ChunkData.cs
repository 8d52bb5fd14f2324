using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// One 32 x 32 unit terrain chunk: 32 x 32 height samples and 256 x 256 ground tiles of 0.125
	/// units. Chunks sit on a 128 x 128 grid; the index is row * 128 + column, the row running
	/// along z and the column along x.
	/// </summary>
	public class ChunkData : ScriptableObject
	{
		public const int HeightSamples = 32;

		public const int GroundTiles = 256;

		public const int GroundTypes = 8;

		public int index;

		/// <summary>
		/// Neighbours: X = east (index + 1), x = west (index - 1), Z = north (index + 128),
		/// z = south (index - 128).
		/// </summary>
		public ChunkData connectionX;

		public ChunkData connectionx;

		public ChunkData connectionZ;

		public ChunkData connectionz;

		[SerializeField]
		private float[] m_heights;

		[SerializeField]
		private byte[] m_groundWeights;

		/// <summary>
		/// Sets up a flat chunk at height 0 covered fully by ground 0.
		/// </summary>
		public void Initialize(int chunkIndex)
		{
			index = chunkIndex;
			name = "chunkData_" + chunkIndex;
			m_heights = new float[HeightSamples * HeightSamples];
			m_groundWeights = new byte[GroundTiles * GroundTiles * GroundTypes];
			for (int i = 0; i < m_groundWeights.Length; i += GroundTypes)
			{
				m_groundWeights[i] = 255;
			}
		}

		/// <summary>
		/// Height sample x (east) z (north), 0..31.
		/// </summary>
		public float GetHeight(int x, int z)
		{
			return Heights[z * HeightSamples + x];
		}

		public void SetHeight(int x, int z, float height)
		{
			Heights[z * HeightSamples + x] = height;
		}

		/// <summary>
		/// A copy of ground tile i (east) j (north), 0..255; 256, a point rounded up at the far edge,
		/// reads tile 255.
		/// </summary>
		public ChunkGroundData GetGround(int i, int j)
		{
			ChunkGroundData data = new ChunkGroundData();
			data.groundWeights = new byte[GroundTypes];
			System.Array.Copy(GroundWeights, TileOffset(Mathf.Min(i, GroundTiles - 1), Mathf.Min(j, GroundTiles - 1)), data.groundWeights, 0, GroundTypes);
			return data;
		}

		/// <summary>
		/// Writes ground tile i j. Weights beyond the eighth are ignored.
		/// </summary>
		public void SetGround(int i, int j, ChunkGroundData data)
		{
			int offset = TileOffset(i, j);
			byte[] weights = GroundWeights;
			for (int k = 0; k < GroundTypes; k++)
			{
				weights[offset + k] = k < data.groundWeights.Length ? data.groundWeights[k] : (byte)0;
			}
		}

		private static int TileOffset(int i, int j)
		{
			return (j * GroundTiles + i) * GroundTypes;
		}

		// A chunk read from an asset without data is flat and fully ground 0.
		private float[] Heights
		{
			get
			{
				if (m_heights == null || m_heights.Length != HeightSamples * HeightSamples)
				{
					m_heights = new float[HeightSamples * HeightSamples];
				}
				return m_heights;
			}
		}

		private byte[] GroundWeights
		{
			get
			{
				if (m_groundWeights == null || m_groundWeights.Length != GroundTiles * GroundTiles * GroundTypes)
				{
					m_groundWeights = new byte[GroundTiles * GroundTiles * GroundTypes];
					for (int i = 0; i < m_groundWeights.Length; i += GroundTypes)
					{
						m_groundWeights[i] = 255;
					}
				}
				return m_groundWeights;
			}
		}
	}
}
