using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// A path across the terrain: its control points.
	/// </summary>
	public class PathData : ScriptableObject
	{
		private static int s_created;

		public List<Vector3> m_points;

		/// <summary>
		/// Sets up an empty path with a name of its own, which is also its file name.
		/// </summary>
		public void Initialize()
		{
			s_created++;
			name = "pathData_" + s_created;
			m_points = new List<Vector3>();
		}
	}
}
