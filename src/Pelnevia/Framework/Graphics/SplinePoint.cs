using System;
using UnityEngine;

namespace Pelnevia.Framework.Graphics
{
    /// <summary>
    /// One control point of a Spline, in world space.
    /// </summary>
    [Serializable]
    public class SplinePoint
    {
        public Vector3 position;
    }
}
