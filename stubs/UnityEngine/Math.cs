// Stand-in for Unity's engine: vectors, quaternions, colours, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3 (float x, float y) : this (x, y, 0) { }
        public static Vector3 zero => new Vector3 (0, 0, 0);
        public static Vector3 one => new Vector3 (1, 1, 1);
        public static Vector3 forward => new Vector3 (0, 0, 1);
        public static Vector3 up => new Vector3 (0, 1, 0);
        public static Vector3 right => new Vector3 (1, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt (sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
        public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
        public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
        public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals (object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode () => HashCode.Combine (x, y, z);
        public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Min (Vector3 a, Vector3 b) => new Vector3 (MathF.Min (a.x, b.x), MathF.Min (a.y, b.y), MathF.Min (a.z, b.z));
        public static Vector3 Max (Vector3 a, Vector3 b) => new Vector3 (MathF.Max (a.x, b.x), MathF.Max (a.y, b.y), MathF.Max (a.z, b.z));
        public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2 (0, 0);
        public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
        public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
        public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
        public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion (0, 0, 0, 1);

        public static Quaternion AngleAxis (float angle, Vector3 axis)
        {
            axis = axis.normalized;
            float h = angle * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
            return new Quaternion (axis.x * s, axis.y * s, axis.z * s, MathF.Cos (h));
        }

        public static Quaternion Euler (float x, float y, float z) => AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
        public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

        public Vector3 eulerAngles {
            get {
                float sx = Mathf.Clamp (2 * (w * x - y * z), -1, 1);
                float ex = MathF.Asin (sx);
                float ey = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3 (Deg (ex), Deg (ey), Deg (ez));
            }
        }

        static float Deg (float r) { float d = r * Mathf.Rad2Deg % 360; return d < 0 ? d + 360 : d; }

        public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator * (Quaternion q, Vector3 v)
        {
            var u = new Vector3 (q.x, q.y, q.z);
            Vector3 t = Vector3.Cross (u, v) * 2;
            return v + t * q.w + Vector3.Cross (u, t);
        }

        public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color (float r, float g, float b) : this (r, g, b, 1) { }
        public static Color white => new Color (1, 1, 1);
        public static Color Lerp (Color a, Color b, float t)
        {
            t = Mathf.Clamp01 (t);
            return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        /// <summary>
        /// Channels are compared exactly here, whereas Unity's Color equality treats colours within
        /// a tiny distance of each other as equal.
        /// </summary>
        public static bool operator == (Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
        public static bool operator != (Color a, Color b) => !(a == b);
        public override bool Equals (object o) => o is Color c && this == c;
        public override int GetHashCode () => HashCode.Combine (r, g, b, a);
        public override string ToString () => string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static int FloorToInt (float f) => (int)MathF.Floor (f);
        public static int CeilToInt (float f) => (int)MathF.Ceiling (f);
        public static float Min (float a, float b) => MathF.Min (a, b);
        public static float Max (float a, float b) => MathF.Max (a, b);
        public static int Min (int a, int b) => Math.Min (a, b);
        public static int Max (int a, int b) => Math.Max (a, b);
        public static float Sin (float f) => MathF.Sin (f);
        public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01 (float v) => Clamp (v, 0, 1);
        public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
        public static float InverseLerp (float a, float b, float v) => a != b ? Clamp01 ((v - a) / (b - a)) : 0;
    }

    public static class Random
    {
        /// <summary>
        /// The default seed is fixed at 0, so every run gives the same sequence until InitState is
        /// called, whereas Unity seeds its generator differently on each start.
        /// </summary>
        static System.Random rng = new System.Random (0);
        public static void InitState (int seed) => rng = new System.Random (seed);
        public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
        /// <summary>
        /// NextDouble is below 1, so max is never returned here, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range (float min, float max) => min + (float)rng.NextDouble () * (max - min);
    }
}
