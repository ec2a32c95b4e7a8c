// Stand-in for the Unity engine: its vectors, rotations and number helpers, on System.Numerics.
using N = System.Numerics;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude < 1e-5f ? new Vector2() : new Vector2(x / magnitude, y / magnitude);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        /// <summary>
        /// Any index other than 0 or 1 reads and writes z here, whereas Unity throws
        /// IndexOutOfRangeException for an index outside 0 to 2.
        /// </summary>
        public float this[int i] {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude < 1e-5f ? zero : this / magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    /// <summary>Unity's rotation: Euler(x, y, z) turns by z, then x, then y, in degrees.</summary>
    public struct Quaternion {
        const float Deg = 180 / (float)System.Math.PI;
        N.Quaternion q;
        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y / Deg, x / Deg, z / Deg) };
        public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);
        /// <summary>Looks along forward, keeping up up; a zero forward gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward) {
            Vector3 f = forward.normalized;
            return f == Vector3.zero ? identity : Euler(-(float)System.Math.Asin(f.y) * Deg, (float)System.Math.Atan2(f.x, f.z) * Deg, 0);
        }
        internal static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { q = N.Quaternion.CreateFromAxisAngle(axis.normalized, angle / Deg) };
        internal static Quaternion FromToRotation(Vector3 from, Vector3 to) {
            Vector3 axis = N.Vector3.Cross(from, to);
            float angle = (float)System.Math.Acos(Mathf.Clamp(N.Vector3.Dot(from.normalized, to.normalized), -1, 1)) * Deg;
            return axis == Vector3.zero ? (angle < 90 ? identity : AngleAxis(180, Vector3.right)) : AngleAxis(angle, axis);
        }
        public Vector3 eulerAngles {
            get {
                float x = (float)System.Math.Asin(Mathf.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = (float)System.Math.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = (float)System.Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Mathf.Wrap(x * Deg), Mathf.Wrap(y * Deg), Mathf.Wrap(z * Deg));
            }
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
    }

    public static class Mathf {
        public static float Floor(float f) => (float)System.Math.Floor(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        /// <summary>An angle in degrees brought into [0, 360).</summary>
        internal static float Wrap(float degrees) {
            float a = degrees - 360 * Floor(degrees / 360);
            return a >= 360 ? 0 : a;
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// System.Random.Next throws ArgumentOutOfRangeException when min is greater than max;
        /// Unity instead swaps the two.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max here, because NextDouble stays below 1; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
