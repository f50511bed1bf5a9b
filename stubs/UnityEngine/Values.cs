// Stand-in for the Unity engine's value types (Vector2, Vector3, Quaternion, Color) and Mathf and
// Random: only the members the scripts use.
namespace UnityEngine
{
    /// <summary>
    /// Value structs and wrappers over System.Math and System.Random with only the members the
    /// scripts use; Vector2 and Vector3 convert implicitly, adding z 0 or dropping z.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>A rotation kept as its Euler angles, which is all the scripts set and tween.</summary>
    public struct Quaternion
    {
        internal Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color green
        {
            get { return new Color(0, 1, 0); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        /// <summary>Rounds half to even, as the engine does.</summary>
        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        internal static float Clamp01(float f)
        {
            return f < 0 ? 0 : f > 1 ? 1 : f;
        }
    }

    public static class Random
    {
        internal static readonly System.Random source = new System.Random();

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        internal static float Range(float min, float max)
        {
            // Never returns max itself, since NextDouble stays below 1, unlike Unity, whose float
            // Range can return max.
            return min + (float)source.NextDouble() * (max - min);
        }
    }
}
