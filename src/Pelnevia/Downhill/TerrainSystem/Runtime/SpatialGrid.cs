using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Runtime
{
	/// <summary>
	/// Items filed by position on the ground plane in square cells of 2^cellPower units, so that
	/// the items near a rectangle or a point are found without a full scan. Cells are created on
	/// demand; the area is only used when positions are clamped into it.
	/// </summary>
	public class SpatialGrid<T>
	{
		private readonly Dictionary<long, List<T>> m_cells = new Dictionary<long, List<T>>();

		private readonly Rect? m_area;

		private readonly float m_cellSize;

		private readonly int m_cellCapacity;

		private readonly bool m_clampToArea;

		public SpatialGrid(Rect? area, int cellPower, int cellCapacity, bool clampToArea)
		{
			m_area = area;
			m_cellSize = 1 << cellPower;
			m_cellCapacity = cellCapacity;
			m_clampToArea = clampToArea;
		}

		/// <summary>
		/// Files an item at world position x, z.
		/// </summary>
		public void Add(float x, float z, T item)
		{
			if (m_clampToArea && m_area.HasValue)
			{
				x = Mathf.Clamp(x, m_area.Value.xMin, m_area.Value.xMax);
				z = Mathf.Clamp(z, m_area.Value.yMin, m_area.Value.yMax);
			}
			long key = Key(CellOf(x), CellOf(z));
			List<T> cell;
			if (!m_cells.TryGetValue(key, out cell))
			{
				cell = new List<T>(m_cellCapacity);
				m_cells.Add(key, cell);
			}
			cell.Add(item);
		}

		/// <summary>
		/// Adds the items of every cell that the rectangle (x, z on the ground plane) touches.
		/// </summary>
		public void Collect(Rect area, ref List<T> result)
		{
			int minX = CellOf(area.xMin);
			int maxX = CellOf(area.xMax);
			int minZ = CellOf(area.yMin);
			int maxZ = CellOf(area.yMax);
			// Large areas walk the filled cells instead of every cell of the rectangle.
			if ((long)(maxX - minX + 1) * (maxZ - minZ + 1) > m_cells.Count)
			{
				foreach (KeyValuePair<long, List<T>> cell in m_cells)
				{
					int cellX = (int)(cell.Key >> 32);
					int cellZ = (int)(cell.Key & 0xffffffffL);
					if (cellX >= minX && cellX <= maxX && cellZ >= minZ && cellZ <= maxZ)
					{
						result.AddRange(cell.Value);
					}
				}
				return;
			}
			for (int x = minX; x <= maxX; x++)
			{
				for (int z = minZ; z <= maxZ; z++)
				{
					List<T> cell;
					if (m_cells.TryGetValue(Key(x, z), out cell))
					{
						result.AddRange(cell);
					}
				}
			}
		}

		/// <summary>
		/// Adds the items of the cell that holds the point x, z.
		/// </summary>
		public void Collect(float x, float z, ref List<T> result)
		{
			List<T> cell;
			if (m_cells.TryGetValue(Key(CellOf(x), CellOf(z)), out cell))
			{
				result.AddRange(cell);
			}
		}

		private int CellOf(float position)
		{
			return Mathf.FloorToInt(position / m_cellSize);
		}

		private static long Key(int x, int z)
		{
			return ((long)x << 32) | (uint)z;
		}
	}
}
