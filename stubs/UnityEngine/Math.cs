// Stand-in for Unity's vector and rotation math, Mathf and Random, in Unity's left-handed axes.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int i]
        {
            // Any index other than 0 or 1 reads or writes z here, whereas Unity throws for an
            // index outside 0 to 2.
            get => i == 0 ? x : i == 1 ? y : z;
            set
            {
                if (i == 0) x = value; else if (i == 1) y = value; else z = value;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal Quaternion Inverse => new Quaternion(-x, -y, -z, w);

        // Degrees about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);

        private static Quaternion About(float axisX, float axisY, float axisZ, float degrees)
        {
            float sin = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Quaternion turned = rotation * new Quaternion(point.x, point.y, point.z, 0) * rotation.Inverse;
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which does not.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>
        /// NextDouble is below 1, so max is never returned, unlike Unity's float Range, which
        /// includes it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }
}
