// Stand-in for the Unity engine (UnityEngine): vectors, rotations, matrices, rectangles, colours and
// the maths helpers that the scripts call. Not the engine: rotations and matrices are worked out with
// System.Numerics, with the engine's Euler order (z first, then x, then y).
using System;
using Numerics = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); }
		}

		// The angle between two directions, in degrees
		public static float Angle(Vector3 from, Vector3 to) {
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-15f) {
				return 0;
			}
			float cosine = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
			return (float)(Math.Acos(Mathf.Clamp(cosine, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}

		/// <summary>
		/// Compares each component exactly, unlike Unity, whose == counts two vectors as equal when
		/// the length of their difference is under 1e-5.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) {
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode() {
			return (this.x, this.y, this.z).GetHashCode();
		}

		public override string ToString() {
			return "(" + this.x.ToString("0.00") + ", " + this.y.ToString("0.00") + ", " + this.z.ToString("0.00") + ")";
		}

		internal Numerics.Vector3 ToNumerics() {
			return new Numerics.Vector3(this.x, this.y, this.z);
		}

		internal static Vector3 From(Numerics.Vector3 v) {
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}

		// Degrees, applied z first, then x, then y
		public static Quaternion Euler(float x, float y, float z) {
			const float radians = (float)(Math.PI / 180);
			return From(Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians));
		}

		// Degrees, each within 0..360
		public Vector3 eulerAngles {
			get {
				double sinX = Math.Clamp(2 * (this.w * this.x - this.y * this.z), -1, 1);
				double angleX = Math.Asin(sinX);
				double angleY = Math.Atan2(2 * (this.x * this.z + this.w * this.y), 1 - 2 * (this.x * this.x + this.y * this.y));
				double angleZ = Math.Atan2(2 * (this.x * this.y + this.w * this.z), 1 - 2 * (this.x * this.x + this.z * this.z));
				return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
			}
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			return From(Numerics.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp(t, 0, 1)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return From(a.ToNumerics() * b.ToNumerics());
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			return Vector3.From(Numerics.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics()));
		}

		public static bool operator ==(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Quaternion q && this == q;
		}

		public override int GetHashCode() {
			return (this.x, this.y, this.z, this.w).GetHashCode();
		}

		internal static Quaternion Inverse(Quaternion rotation) {
			return From(Numerics.Quaternion.Inverse(rotation.ToNumerics()));
		}

		internal static Quaternion Normalized(Quaternion rotation) {
			return From(Numerics.Quaternion.Normalize(rotation.ToNumerics()));
		}

		internal Numerics.Quaternion ToNumerics() {
			return new Numerics.Quaternion(this.x, this.y, this.z, this.w);
		}

		private static Quaternion From(Numerics.Quaternion q) {
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}

		private static float Degrees(double angle) {
			return (float)((angle * 180 / Math.PI + 360) % 360);
		}
	}

	public struct Matrix4x4 {
		private Numerics.Matrix4x4 matrix;

		/// <summary>
		/// Internal here, whereas Unity's Matrix4x4.TRS is public.
		/// </summary>
		internal static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
			Matrix4x4 result;
			result.matrix = Numerics.Matrix4x4.CreateScale(scale.ToNumerics())
				* Numerics.Matrix4x4.CreateFromQuaternion(rotation.ToNumerics())
				* Numerics.Matrix4x4.CreateTranslation(position.ToNumerics());
			return result;
		}

		public Vector3 MultiplyPoint(Vector3 point) {
			return Vector3.From(Numerics.Vector3.Transform(point.ToNumerics(), this.matrix));
		}
	}

	public struct Rect {
		public float xMin;
		public float xMax;
		public float yMin;
		public float yMax;
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}

		public static float Clamp(float value, float min, float max) {
			// Math.Clamp throws ArgumentException when min is greater than max, unlike Unity's
			// Mathf.Clamp, which does not throw.
			return Math.Clamp(value, min, max);
		}
	}

	public static class Random {
		private static readonly System.Random generator = new System.Random();

		// min included, max left out
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
