// Stand-in for Unity's maths, its seeded Random and MonoBehaviour: only what the mod and its host use.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An empty class: nothing sends Unity messages such as Awake or Update to subclasses, so the
    /// caller has to invoke those methods itself, as the host does with OnEnable.
    /// </summary>
    public class MonoBehaviour { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1E-05f ? this / magnitude : zero;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        /// <summary>Turns a toward b through the angle between them while the length goes from one to the other.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float ma = a.magnitude, mb = b.magnitude;
            if (ma < 1E-05f || mb < 1E-05f) return a + (b - a) * t;
            Vector3 na = a * (1f / ma), nb = b * (1f / mb);
            float dot = Mathf.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1f, 1f);
            Vector3 side = nb - na * dot;
            if (side.magnitude < 1E-05f) return a + (b - a) * t;
            float angle = MathF.Acos(dot) * t;
            return (na * MathF.Cos(angle) + side * (MathF.Sin(angle) / side.magnitude)) * Mathf.Lerp(ma, mb, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new(1f, 1f, 1f);
        public static Color red => new(1f, 0f, 0f);
        public static Color gray => new(0.5f, 0.5f, 0.5f);
        public static Color magenta => new(1f, 0f, 1f);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float v) => a == b ? 0f : Clamp01((v - a) / (b - a));
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Abs(float v) => Math.Abs(v);
        public static float Sign(float v) => v >= 0f ? 1f : -1f;
        public static float Pow(float v, float p) => MathF.Pow(v, p);
        public static int RoundToInt(float v) => (int)MathF.Round(v);
    }

    /// <summary>A xorshift generator of our own: the same seed gives the same draws, and its state can be put back.</summary>
    public static class Random
    {
        public struct State { public uint s0, s1, s2, s3; }
        public static State state = Seeded(1);
        static State Seeded(int seed)
        {
            uint s = (uint)seed;
            uint Next() => s = 1812433253u * (s ^ (s >> 30)) + 1u;
            return new State { s0 = (uint)seed, s1 = Next(), s2 = Next(), s3 = Next() | 1u };
        }
        public static void InitState(int seed) => state = Seeded(seed);
        static uint NextUInt()
        {
            uint t = state.s0 ^ (state.s0 << 11);
            state.s0 = state.s1; state.s1 = state.s2; state.s2 = state.s3;
            return state.s3 = state.s3 ^ (state.s3 >> 19) ^ t ^ (t >> 8);
        }
        /// <summary>
        /// Draws fall in [0, 1) in steps of 1/16777216, so 1 never comes up, whereas Unity's
        /// Random.value can return 1.
        /// </summary>
        public static float value => (NextUInt() & 0xFFFFFF) / 16777216f;
        public static int Range(int min, int max) => max <= min ? min : min + (int)(NextUInt() % (uint)(max - min));
    }
}
