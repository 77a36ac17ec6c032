// Stand-in for the Unity engine (plain code, not Unity's): vectors, quaternion, colours, rects, bounds, Mathf, Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one => new Vector2(1, 1);
		public override bool Equals(object o) => o is Vector2 v && x == v.x && y == v.y;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	[Serializable]
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: z first, then x, then y (q = qy * qx * qz).
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Mathf.Deg2Rad / 2, hy = y * Mathf.Deg2Rad / 2, hz = z * Mathf.Deg2Rad / 2;
			var qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
			var qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
			var qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				double m00 = 1 - 2 * (y * y + z * z), m02 = 2 * (x * z + w * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - w * x);
				double m20 = 2 * (x * z - w * y), m22 = 1 - 2 * (x * x + y * y);
				double ex = Math.Asin(Math.Clamp(-m12, -1, 1)), ey, ez;
				if (Math.Abs(m12) < 0.99999) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
				else { ez = 0; ey = Math.Atan2(-m20, m00); }
				return new Vector3(Norm(ex), Norm(ey), Norm(ez));
			}
			set { this = Euler(value); }
		}
		static float Norm(double rad)
		{
			double d = rad * Mathf.Rad2Deg % 360;
			if (d < 0) d += 360;
			if (d > 359.9999) d = 0;
			return (float)d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			if (q.x == 0 && q.y == 0 && q.z == 0) return v;
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public override bool Equals(object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);
		public override bool Equals(object o) => o is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override bool Equals(object o) => o is Rect r && x == r.x && y == r.y && width == r.width && height == r.height;
		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
		public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
	}

	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
	}

	public static class Random
	{
		/// <summary>
		/// Numbers come from System.Random, unseeded, so sequences do not follow Unity's generator
		/// and cannot be reproduced through a seed.
		/// </summary>
		static System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1). Unity's Random.value includes
		/// 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		/// <summary>min inclusive, max exclusive (min when equal).</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}
		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
