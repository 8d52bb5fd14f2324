using System;
using UnityEngine;

namespace Pelnevia.Framework
{
    /// <summary>
    /// A vector on the horizontal ground plane: x and z of the world, no height. It converts to a
    /// Vector3 as (x, 0, z) and to a Vector2 as (x, z); FromVector3 and Convert take the x and z of a
    /// Vector3, or the x and y of a Vector2, so a round trip through a Vector2 keeps both parts.
    /// </summary>
    [Serializable]
    public struct Vector2D
    {
        public float x;
        public float z;

        public Vector2D(float x, float z)
        {
            this.x = x;
            this.z = z;
        }

        public Vector2D(Vector3 vector)
        {
            x = vector.x;
            z = vector.z;
        }

        public static Vector2D forward
        {
            get { return new Vector2D(0f, 1f); }
        }

        public float sqrMagnitude
        {
            get { return x * x + z * z; }
        }

        public float magnitude
        {
            get { return Mathf.Sqrt(x * x + z * z); }
        }

        /// <summary>
        /// This vector with length 1, or the zero vector when it is (nearly) zero.
        /// </summary>
        public Vector2D normalized
        {
            get
            {
                Vector2D result = this;
                result.Normalize();
                return result;
            }
        }

        public void Normalize()
        {
            float length = magnitude;
            if (length > 1E-05f)
            {
                x /= length;
                z /= length;
            }
            else
            {
                x = 0f;
                z = 0f;
            }
        }

        /// <summary>
        /// Turns this vector toward the direction of the target by at most maxRadiansDelta,
        /// keeping its length. A zero vector or a zero target leaves it unchanged.
        /// </summary>
        public void RotateTowards(Vector2D target, float maxRadiansDelta)
        {
            float length = magnitude;
            if (length < 1E-05f || target.sqrMagnitude < 1E-10f)
            {
                return;
            }
            float angle = Mathf.Atan2(z, x);
            float targetAngle = Mathf.Atan2(target.z, target.x);
            float delta = targetAngle - angle;
            while (delta > Mathf.PI)
            {
                delta -= 2f * Mathf.PI;
            }
            while (delta < -Mathf.PI)
            {
                delta += 2f * Mathf.PI;
            }
            angle += Mathf.Clamp(delta, -maxRadiansDelta, maxRadiansDelta);
            x = Mathf.Cos(angle) * length;
            z = Mathf.Sin(angle) * length;
        }

        public static Vector2D FromVector3(Vector3 vector)
        {
            return new Vector2D(vector.x, vector.z);
        }

        public static Vector2D Convert(Vector3 vector)
        {
            return new Vector2D(vector.x, vector.z);
        }

        public static Vector2D Convert(Vector2 vector)
        {
            return new Vector2D(vector.x, vector.y);
        }

        /// <summary>
        /// Hands the vector on for a Vector3 (x, 0, z) or a Vector2 (x, z), through the implicit
        /// conversions.
        /// </summary>
        public static Vector2D Convert(Vector2D vector)
        {
            return vector;
        }

        public static Vector2D Add(Vector2D a, Vector2D b)
        {
            return new Vector2D(a.x + b.x, a.z + b.z);
        }

        public static Vector2D Subtract(Vector2D a, Vector2D b)
        {
            return new Vector2D(a.x - b.x, a.z - b.z);
        }

        public static Vector2D Scale(Vector2D vector, float factor)
        {
            return new Vector2D(vector.x * factor, vector.z * factor);
        }

        public static Vector2D Scale(float factor, Vector2D vector)
        {
            return Scale(vector, factor);
        }

        public static float Dot(Vector2D a, Vector2D b)
        {
            return a.x * b.x + a.z * b.z;
        }

        public static float Distance(Vector2D a, Vector2D b)
        {
            return Subtract(a, b).magnitude;
        }

        public static implicit operator Vector3(Vector2D vector)
        {
            return new Vector3(vector.x, 0f, vector.z);
        }

        public static implicit operator Vector2(Vector2D vector)
        {
            return new Vector2(vector.x, vector.z);
        }
    }
}
