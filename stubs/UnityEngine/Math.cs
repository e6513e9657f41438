// Stand-in for the Unity engine's math types: only the members that src/ calls, plus what the
// scene's transforms need to place models.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }

		/// <summary>
		/// Unsigned angle in degrees between the two directions, 0 to 180.
		/// </summary>
		public static float Angle (Vector2 from, Vector2 to)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-15f) {
				return 0;
			}
			double cos = Math.Clamp ((from.x * to.x + from.y * to.y) / lengths, -1, 1);
			return (float)(Math.Acos (cos) * 180 / Math.PI);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (Dot (this, this)); } }

		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3 (0, 0, 0); } }

		public void Normalize ()
		{
			this = normalized;
		}

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		/// <summary>
		/// Prints each coordinate rounded to at most two decimals with trailing zeros dropped, so
		/// new Vector3 (1, 2.5f, -0.001f) gives "(1, 2.5, 0)". Unity pads every coordinate to a
		/// fixed count of decimals, so this text does not match what Unity prints for the same
		/// vector.
		/// </summary>
		public override string ToString ()
		{
			return "(" + Format (x) + ", " + Format (y) + ", " + Format (z) + ")";
		}

		static string Format (float f)
		{
			// Rounded first, so that -0.001 prints as 0 and not -0
			return ((float)Math.Round (f, 2) + 0f).ToString ("0.##", CultureInfo.InvariantCulture);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>
	/// An affine transform kept as the three rows of its linear part and its translation.
	/// </summary>
	public struct Matrix4x4
	{
		Vector3 row0, row1, row2, translation;

		public Vector3 MultiplyVector (Vector3 v)
		{
			return new Vector3 (Vector3.Dot (row0, v), Vector3.Dot (row1, v), Vector3.Dot (row2, v));
		}

		public Vector3 MultiplyPoint (Vector3 v)
		{
			return MultiplyVector (v) + translation;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4 ();
			m.row0 = b.row0 * a.row0.x + b.row1 * a.row0.y + b.row2 * a.row0.z;
			m.row1 = b.row0 * a.row1.x + b.row1 * a.row1.y + b.row2 * a.row1.z;
			m.row2 = b.row0 * a.row2.x + b.row1 * a.row2.y + b.row2 * a.row2.z;
			m.translation = a.MultiplyPoint (b.translation);
			return m;
		}

		public Matrix4x4 inverse {
			get {
				Vector3 c0 = new Vector3 (row0.x, row1.x, row2.x);
				Vector3 c1 = new Vector3 (row0.y, row1.y, row2.y);
				Vector3 c2 = new Vector3 (row0.z, row1.z, row2.z);
				float det = Vector3.Dot (c0, Vector3.Cross (c1, c2));
				Matrix4x4 m = new Matrix4x4 ();
				m.row0 = Vector3.Cross (c1, c2) / det;
				m.row1 = Vector3.Cross (c2, c0) / det;
				m.row2 = Vector3.Cross (c0, c1) / det;
				m.translation = -m.MultiplyVector (translation);
				return m;
			}
		}

		/// <summary>
		/// Translation, then rotation (Unity's order: z, then x, then y, in degrees), then scale.
		/// </summary>
		public static Matrix4x4 TRS (Vector3 position, Vector3 eulerAngles, Vector3 scale)
		{
			Matrix4x4 m = Rotation (1, eulerAngles.y) * Rotation (0, eulerAngles.x) * Rotation (2, eulerAngles.z);
			m.row0 = new Vector3 (m.row0.x * scale.x, m.row0.y * scale.y, m.row0.z * scale.z);
			m.row1 = new Vector3 (m.row1.x * scale.x, m.row1.y * scale.y, m.row1.z * scale.z);
			m.row2 = new Vector3 (m.row2.x * scale.x, m.row2.y * scale.y, m.row2.z * scale.z);
			m.translation = position;
			return m;
		}

		static Matrix4x4 Rotation (int axis, float degrees)
		{
			float c = (float)Math.Cos (degrees * Math.PI / 180), s = (float)Math.Sin (degrees * Math.PI / 180);
			Matrix4x4 m = new Matrix4x4 ();
			if (axis == 0) {
				m.row0 = new Vector3 (1, 0, 0);
				m.row1 = new Vector3 (0, c, -s);
				m.row2 = new Vector3 (0, s, c);
			} else if (axis == 1) {
				m.row0 = new Vector3 (c, 0, s);
				m.row1 = new Vector3 (0, 1, 0);
				m.row2 = new Vector3 (-s, 0, c);
			} else {
				m.row0 = new Vector3 (c, -s, 0);
				m.row1 = new Vector3 (s, c, 0);
				m.row2 = new Vector3 (0, 0, 1);
			}
			return m;
		}
	}
}
