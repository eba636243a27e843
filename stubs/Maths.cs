// Engine stand-in, not Unity: vectors, rotations, Mathf, Color and a seedable Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float a_X, float a_Y)
        {
            x = a_X;
            y = a_Y;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : default;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float a_X, float a_Y, float a_Z)
        {
            x = a_X;
            y = a_Y;
            z = a_Z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public void Normalize() => this = normalized;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float a_X, float a_Y, float a_Z, float a_W)
        {
            x = a_X;
            y = a_Y;
            z = a_Z;
            w = a_W;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

        /// <summary>
        /// Degrees, applied as in Unity: z first, then x, then y.
        /// </summary>
        public static Quaternion Euler(float a_X, float a_Y, float a_Z) =>
            Axis(new Vector3(0, 1, 0), a_Y) * Axis(new Vector3(1, 0, 0), a_X) * Axis(new Vector3(0, 0, 1), a_Z);

        public static Quaternion Euler(Vector3 a_Angles) => Euler(a_Angles.x, a_Angles.y, a_Angles.z);

        private static Quaternion Axis(Vector3 a_Axis, float a_Degrees)
        {
            float half = a_Degrees * MathF.PI / 360f;
            Vector3 v = a_Axis * MathF.Sin(half);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
        }

        /// <summary>
        /// The rotation whose forward is a_Forward and whose up is as near a_Up as it can be.
        /// </summary>
        public static Quaternion LookRotation(Vector3 a_Forward, Vector3 a_Up)
        {
            Vector3 f = a_Forward.normalized;
            Vector3 r = Vector3.Cross(a_Up, f).normalized;
            if (f.magnitude == 0 || r.magnitude == 0)
            {
                return identity;
            }
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = MathF.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (r.y + u.x) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((r.y + u.x) / s, s / 4, (u.z + f.y) / s, (f.x - r.z) / s);
            }
            float t = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (u.z + f.y) / t, t / 4, (r.y - u.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public struct Color
    {
    }

    public static class Mathf
    {
        public static float Clamp(float a_Value, float a_Min, float a_Max) => Math.Clamp(a_Value, a_Min, a_Max);
        public static int Clamp(int a_Value, int a_Min, int a_Max) => Math.Clamp(a_Value, a_Min, a_Max);
        public static float Clamp01(float a_Value) => Math.Clamp(a_Value, 0f, 1f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float a_Value) => Math.Abs(a_Value);
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int a_Seed) => s_Random = new System.Random(a_Seed);

        /// <summary>
        /// a_Max is left out, as in Unity.
        /// </summary>
        public static int Range(int a_Min, int a_Max) => a_Min < a_Max ? s_Random.Next(a_Min, a_Max) : a_Min;

        public static float Range(float a_Min, float a_Max) => a_Min + (float)(s_Random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (a_Max - a_Min);

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.magnitude > 1 || v.magnitude < 1e-3f);
                return v.normalized;
            }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                float u = Range(0f, 1f), a = Range(0f, 2 * MathF.PI), b = Range(0f, 2 * MathF.PI);
                float p = MathF.Sqrt(1 - u), q = MathF.Sqrt(u);
                return new Quaternion(p * MathF.Sin(a), p * MathF.Cos(a), q * MathF.Sin(b), q * MathF.Cos(b));
            }
        }
    }
}
