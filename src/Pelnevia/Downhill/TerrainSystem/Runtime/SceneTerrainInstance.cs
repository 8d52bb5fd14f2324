using System.Collections.Generic;
using Pelnevia.Downhill.TerrainSystem.Data;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Runtime
{
	/// <summary>
	/// The runtime side of a scene's terrain: one mesh object per chunk under the terrain root,
	/// built on demand for the area in use, and a lookup from world positions to chunks. Chunk
	/// (column i, row j) covers world x from i * 32 - 2048 and z from j * 32 - 2048, 32 units each.
	/// </summary>
	public class SceneTerrainInstance : ScriptableObject
	{
		private const int GridSize = 128;

		private const float ChunkSize = 32f;

		private const float GridOrigin = -GridSize * ChunkSize * 0.5f;

		// Chunk-sized cells (2^5 = 32) aligned with the chunk grid, so a cell holds one chunk.
		private const int LookupCellPower = 5;

		private static readonly int s_splatTex0Id = Shader.PropertyToID("_SplatTex0");

		private static readonly int s_splatTex1Id = Shader.PropertyToID("_SplatTex1");

		private static SceneTerrainInstance s_active;

		private SceneTerrainData m_data;

		private Transform m_root;

		private Material m_material;

		private SpatialGrid<ChunkHit> m_lookup;

		private Dictionary<int, ChunkRecord> m_records;

		private Rect? m_shownArea;

		private bool m_draw;

		private class ChunkRecord
		{
			public ChunkData Data;

			public ChunkHit Hit;

			public GameObject Object;

			public Mesh Mesh;

			public Material Material;

			public Texture2D SplatTex0;

			public Texture2D SplatTex1;
		}

		/// <summary>
		/// The world area covered by the chunks of the active terrain, or null when no terrain is
		/// set up.
		/// </summary>
		public static Rect? GetActiveArea()
		{
			if (s_active == null || s_active.m_records == null || s_active.m_records.Count == 0)
			{
				return null;
			}
			bool first = true;
			Rect area = new Rect();
			foreach (ChunkRecord record in s_active.m_records.Values)
			{
				Bounds bounds = record.Hit.Bounds;
				if (first)
				{
					area = new Rect(bounds.min.x, bounds.min.z, bounds.size.x, bounds.size.z);
					first = false;
				}
				else
				{
					float xMin = Mathf.Min(area.xMin, bounds.min.x);
					float zMin = Mathf.Min(area.yMin, bounds.min.z);
					float xMax = Mathf.Max(area.xMax, bounds.max.x);
					float zMax = Mathf.Max(area.yMax, bounds.max.z);
					area = new Rect(xMin, zMin, xMax - xMin, zMax - zMin);
				}
			}
			return area;
		}

		/// <summary>
		/// Sets up the instance for the data, building chunk objects under root with the material.
		/// The instance becomes the active terrain.
		/// </summary>
		public void Initialize(SceneTerrainData data, Transform root, Material material)
		{
			m_data = data;
			m_root = root;
			m_material = material;
			m_records = new Dictionary<int, ChunkRecord>();
			m_lookup = new SpatialGrid<ChunkHit>(null, LookupCellPower, 1, false);
			foreach (ChunkData chunk in data.m_chunks)
			{
				ChunkRecord record = new ChunkRecord();
				record.Data = chunk;
				record.Hit = new ChunkHit(chunk.index, ComputeBounds(chunk), Rebuild);
				m_records[chunk.index] = record;
				Vector3 center = record.Hit.Bounds.center;
				m_lookup.Add(center.x, center.z, record.Hit);
			}
			s_active = this;
			// Set up again after an edit, the chunks of the area last shown are built again.
			if (m_shownArea.HasValue)
			{
				ShowArea(m_shownArea.Value, m_draw);
			}
		}

		/// <summary>
		/// Builds the chunks that overlap the area and shows them when draw is set; chunks outside
		/// the area are hidden.
		/// </summary>
		public void ShowArea(Rect area, bool draw)
		{
			m_shownArea = area;
			m_draw = draw;
			foreach (ChunkRecord record in m_records.Values)
			{
				Bounds bounds = record.Hit.Bounds;
				bool inArea = bounds.max.x >= area.xMin && bounds.min.x <= area.xMax && bounds.max.z >= area.yMin && bounds.min.z <= area.yMax;
				if (inArea && record.Object == null)
				{
					Build(record);
				}
				if (record.Object != null)
				{
					record.Object.SetActive(inArea && draw);
				}
			}
		}

		/// <summary>
		/// Destroys the chunk objects and their meshes, materials and textures.
		/// </summary>
		public void DestroyChunks()
		{
			if (m_records != null)
			{
				foreach (ChunkRecord record in m_records.Values)
				{
					Release(record);
				}
				m_records.Clear();
			}
			if (s_active == this)
			{
				s_active = null;
			}
		}

		/// <summary>
		/// Reads the data again and rebuilds the chunks of the area last shown.
		/// </summary>
		public void Reload()
		{
			DestroyChunks();
			Initialize(m_data, m_root, m_material);
		}

		/// <summary>
		/// The chunk lookup by world position.
		/// </summary>
		public SpatialGrid<ChunkHit> GetChunkLookup()
		{
			return m_lookup;
		}

		/// <summary>
		/// The grid cell of a chunk index: i = column (x), j = row (z).
		/// </summary>
		public void GetGridCell(int chunkIndex, out int i, out int j)
		{
			i = chunkIndex % GridSize;
			j = chunkIndex / GridSize;
		}

		private Bounds ComputeBounds(ChunkData chunk)
		{
			GetGridCell(chunk.index, out int i, out int j);
			float minHeight = float.MaxValue;
			float maxHeight = float.MinValue;
			for (int x = 0; x < ChunkData.HeightSamples; x++)
			{
				for (int z = 0; z < ChunkData.HeightSamples; z++)
				{
					float height = chunk.GetHeight(x, z);
					minHeight = Mathf.Min(minHeight, height);
					maxHeight = Mathf.Max(maxHeight, height);
				}
			}
			Vector3 min = new Vector3(GridOrigin + i * ChunkSize, minHeight, GridOrigin + j * ChunkSize);
			Vector3 max = new Vector3(min.x + ChunkSize, maxHeight, min.z + ChunkSize);
			return new Bounds((min + max) * 0.5f, max - min);
		}

		private void Build(ChunkRecord record)
		{
			record.Object = new GameObject("Chunk_" + record.Data.index);
			record.Object.transform.SetParent(m_root, false);
			record.Mesh = new Mesh();
			record.Material = new Material(m_material);
			record.SplatTex0 = new Texture2D(ChunkData.GroundTiles, ChunkData.GroundTiles);
			record.SplatTex1 = new Texture2D(ChunkData.GroundTiles, ChunkData.GroundTiles);
			record.Material.SetTexture(s_splatTex0Id, record.SplatTex0);
			record.Material.SetTexture(s_splatTex1Id, record.SplatTex1);
			record.Object.AddComponent<MeshFilter>().sharedMesh = record.Mesh;
			record.Object.AddComponent<MeshRenderer>().sharedMaterial = record.Material;
			Rebuild(record.Hit);
		}

		/// <summary>
		/// Rebuilds a chunk's bounds, and its mesh and ground textures when it has been built.
		/// </summary>
		private void Rebuild(ChunkHit hit)
		{
			ChunkRecord record = m_records[hit.ChunkIndex];
			hit.Bounds = ComputeBounds(record.Data);
			if (record.Object == null)
			{
				return;
			}
			UpdateMesh(record);
			UpdateSplatTextures(record);
		}

		private void UpdateMesh(ChunkRecord record)
		{
			int samples = ChunkData.HeightSamples;
			// The 32 samples span the whole chunk, so neighbouring chunks meet at their edge rows.
			float spacing = ChunkSize / (samples - 1);
			Vector3 origin = record.Hit.Bounds.min;
			Vector3[] vertices = new Vector3[samples * samples];
			Vector2[] uv = new Vector2[samples * samples];
			for (int z = 0; z < samples; z++)
			{
				for (int x = 0; x < samples; x++)
				{
					int vertex = z * samples + x;
					vertices[vertex] = new Vector3(origin.x + x * spacing, record.Data.GetHeight(x, z), origin.z + z * spacing);
					uv[vertex] = new Vector2(x / (float)(samples - 1), z / (float)(samples - 1));
				}
			}
			int[] triangles = new int[(samples - 1) * (samples - 1) * 6];
			int t = 0;
			for (int z = 0; z < samples - 1; z++)
			{
				for (int x = 0; x < samples - 1; x++)
				{
					int corner = z * samples + x;
					triangles[t++] = corner;
					triangles[t++] = corner + samples;
					triangles[t++] = corner + 1;
					triangles[t++] = corner + 1;
					triangles[t++] = corner + samples;
					triangles[t++] = corner + samples + 1;
				}
			}
			record.Mesh.vertices = vertices;
			record.Mesh.uv = uv;
			record.Mesh.triangles = triangles;
			record.Mesh.RecalculateNormals();
			record.Mesh.RecalculateBounds();
		}

		/// <summary>
		/// Ground weights 0..3 go to the RGBA of the first splat texture, 4..7 to the second, one
		/// pixel per tile.
		/// </summary>
		private void UpdateSplatTextures(ChunkRecord record)
		{
			int tiles = ChunkData.GroundTiles;
			Color[] pixels0 = new Color[tiles * tiles];
			Color[] pixels1 = new Color[tiles * tiles];
			const float scale = 1f / 255f;
			for (int j = 0; j < tiles; j++)
			{
				for (int i = 0; i < tiles; i++)
				{
					byte[] weights = record.Data.GetGround(i, j).groundWeights;
					pixels0[j * tiles + i] = new Color(weights[0] * scale, weights[1] * scale, weights[2] * scale, weights[3] * scale);
					pixels1[j * tiles + i] = new Color(weights[4] * scale, weights[5] * scale, weights[6] * scale, weights[7] * scale);
				}
			}
			record.SplatTex0.SetPixels(pixels0);
			record.SplatTex0.Apply();
			record.SplatTex1.SetPixels(pixels1);
			record.SplatTex1.Apply();
		}

		private static void Release(ChunkRecord record)
		{
			if (record.Object != null)
			{
				Object.Destroy(record.Object);
				Object.Destroy(record.Mesh);
				Object.Destroy(record.Material);
				Object.Destroy(record.SplatTex0);
				Object.Destroy(record.SplatTex1);
			}
			record.Object = null;
		}
	}
}
