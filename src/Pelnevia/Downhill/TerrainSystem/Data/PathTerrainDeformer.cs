using UnityEngine;

namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// The scene object of a terrain path; it holds the path's data.
	/// </summary>
	public class PathTerrainDeformer : MonoBehaviour
	{
		[SerializeField]
		private PathData m_path;

		public PathData Path
		{
			get { return m_path; }
			set { m_path = value; }
		}
	}
}
