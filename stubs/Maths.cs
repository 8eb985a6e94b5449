// Stand-in for Unity's maths types (UnityEngine), not the engine itself; System.Numerics does the rotations.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public static readonly Vector2 zero = new Vector2 (0, 0);

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (0, 0, 0), one = new Vector3 (1, 1, 1);
		public static readonly Vector3 up = new Vector3 (0, 1, 0), forward = new Vector3 (0, 0, 1), right = new Vector3 (1, 0, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, whereas Unity's Vector3 indexer throws
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		/// <summary>
		/// A magnitude at or below 1e-6 gives zero in this stub. Unity's cutoff is 1e-5, so a
		/// vector whose length lies between the two normalizes here but becomes zero in Unity.
		/// </summary>
		public Vector3 normalized { get { var m = magnitude; return m > 1e-6f ? this / m : zero; } }

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		internal N.Vector3 N { get { return new N.Vector3 (x, y, z); } }
		internal static Vector3 From (N.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		public static readonly Quaternion identity = new Quaternion { q = N.Quaternion.Identity };

		/// <summary>Rotates about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler (Vector3 euler)
		{
			var r = euler * (float)(Math.PI / 180);
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll (r.y, r.x, r.z) };
		}

		public static Quaternion Euler (float x, float y, float z) { return Euler (new Vector3 (x, y, z)); }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			return new Quaternion { q = N.Quaternion.CreateFromAxisAngle (axis.normalized.N, angle * (float)(Math.PI / 180)) };
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			return new Quaternion { q = N.Quaternion.Lerp (a.q, b.q, Math.Clamp (t, 0, 1)) };
		}

		public static Quaternion Inverse (Quaternion a) { return new Quaternion { q = N.Quaternion.Inverse (a.q) }; }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator * (Quaternion a, Vector3 v) { return Vector3.From (N.Vector3.Transform (v.N, a.q)); }

		public Vector3 eulerAngles
		{
			get
			{
				var f = this * Vector3.forward;
				var e = new Vector3 ((float)Math.Asin (Math.Clamp (-f.y, -1, 1)), (float)Math.Atan2 (f.x, f.z),
					(float)Math.Atan2 ((this * Vector3.right).y, (this * Vector3.up).y)) * (float)(180 / Math.PI);
				return new Vector3 ((e.x + 360) % 360, (e.y + 360) % 360, (e.z + 360) % 360);
			}
		}
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1); }
		public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color red = new Color { r = 1, a = 1 };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random ();

		public static int Range (int min, int max) { return min < max ? _random.Next (min, max) : min; }
	}
}
