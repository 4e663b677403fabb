// Stand-in for the Unity engine (UnityEngine): vectors, rotation, colour, bounds and the Mathf and
// Random helpers the scripts call. Random is seeded once, so runs repeat.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static float Distance(Vector2 a, Vector2 b) {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString() {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
        }
    }

    /// <summary>Holds its Euler angles, which is all the scripts read back.</summary>
    public struct Quaternion {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion { eulerAngles = new Vector3(wrap(x), wrap(y), wrap(z)) };
        }

        private static float wrap(float angle) {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }

        public override string ToString() {
            return "Euler" + eulerAngles;
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }

        public override string ToString() {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public struct Bounds {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }

        /// <summary>Whether the point lies inside on the screen plane (x, y).</summary>
        public bool Contains(Vector3 point) {
            // Unity's Bounds.Contains also tests z; this stub ignores z, so a point at any depth
            // inside the x, y box counts.
            return Math.Abs(point.x - center.x) <= size.x / 2f && Math.Abs(point.y - center.y) <= size.y / 2f;
        }
    }

    public static class Mathf {
        public static int Max(int a, int b) {
            return a > b ? a : b;
        }

        public static int FloorToInt(float f) {
            return (int)Math.Floor(f);
        }

        public static float Clamp01(float value) {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public static class Random {
        private static System.Random _random = new System.Random(1);

        /// <summary>
        /// System.Random.NextDouble never returns 1, while Unity's Random.value can return 1.
        /// </summary>
        public static float value { get { return (float)_random.NextDouble(); } }

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) {
            return _random.Next(min, max);
        }
    }
}
