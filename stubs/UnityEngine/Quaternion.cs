// Part of the Unity engine stand-in: a rotation value with Unity's Euler convention (Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float GIMBAL_LIMIT = 0.99999f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Degrees. The rotation applies z first, then x, then y, like Unity.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion aroundX = AngleAxis(x, new Vector3(1f, 0f, 0f));
            Quaternion aroundY = AngleAxis(y, new Vector3(0f, 1f, 0f));
            Quaternion aroundZ = AngleAxis(z, new Vector3(0f, 0f, 1f));
            return aroundY * aroundX * aroundZ;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 unitAxis = axis.normalized;
            if (unitAxis.sqrMagnitude == 0f)
            {
                return identity;
            }

            double halfAngle = angle * Mathf.Deg2Rad * 0.5;
            float sine = (float)Math.Sin(halfAngle);
            return new Quaternion(unitAxis.x * sine, unitAxis.y * sine, unitAxis.z * sine, (float)Math.Cos(halfAngle));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float lengthSquared = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z +
                                  rotation.w * rotation.w;
            if (lengthSquared == 0f)
            {
                return identity;
            }

            float inverse = 1f / lengthSquared;
            return new Quaternion(-rotation.x * inverse, -rotation.y * inverse, -rotation.z * inverse,
                                  rotation.w * inverse);
        }

        /// <summary>
        /// Degrees, each in 0..360, in the same convention as Euler.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = 2f * (w * x - y * z);
                float angleX;
                float angleY;
                float angleZ;
                if (Math.Abs(sinX) < GIMBAL_LIMIT)
                {
                    angleX = (float)Math.Asin(sinX);
                    angleY = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    angleZ = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    angleX = (float)(Math.Sign(sinX) * Math.PI * 0.5);
                    angleY = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                    angleZ = 0f;
                }

                return new Vector3(WrapDegrees(angleX * Mathf.Rad2Deg), WrapDegrees(angleY * Mathf.Rad2Deg),
                                   WrapDegrees(angleZ * Mathf.Rad2Deg));
            }

            set
            {
                this = Euler(value);
            }
        }

        private static float WrapDegrees(float degrees)
        {
            float wrapped = degrees % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }

            // Tiny negative angles can wrap to exactly 360.
            return wrapped >= 360f ? 0f : wrapped;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                                  a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            // v' = v + 2w(q x v) + 2 q x (q x v), with q the vector part.
            Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 first = Vector3.Cross(axis, point) * 2f;
            return point + first * rotation.w + Vector3.Cross(axis, first);
        }

        public static bool operator ==(Quaternion a, Quaternion b)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            return dot > 0.999999f;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion rotation && Equals(rotation);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F5", culture) + ", " + y.ToString("F5", culture) + ", " +
                   z.ToString("F5", culture) + ", " + w.ToString("F5", culture) + ")";
        }
    }
}
