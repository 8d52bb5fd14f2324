using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Framework.Graphics
{
    /// <summary>
    /// A line through an ordered list of points placed in a scene, for example the outline of a
    /// track that keeps the camera inside (SplineTracker).
    /// </summary>
    public class Spline : MonoBehaviour
    {
        [SerializeField]
        private List<SplinePoint> m_points = new List<SplinePoint>();

        /// <summary>
        /// The points in order. The list is the spline's own, not a copy.
        /// </summary>
        public List<SplinePoint> GetPoints()
        {
            return m_points;
        }
    }
}
