// Stand-in for the Unity engine: vectors, rotation about z, colours, Mathf, Random, Time and Debug.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        // Degrees, counter-clockwise positive, from one direction to the other.
        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
        }
    }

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
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    // Only a rotation about z: a 2D game needs no other.
    public struct Quaternion
    {
        float z;

        public static Quaternion identity => new Quaternion();

        /// <summary>
        /// Only z is kept and x and y are dropped, unlike Unity, which keeps all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180, Rad2Deg = 180 / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        // Halves go to the even number.
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // max excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        // max included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * generator.Next(0x1000001) / 0x1000000;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is always 0.02, unlike Unity, where it is the measured duration of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
