// Stand-in for the Unity engine, not Unity's own code: the value types and maths that src/ calls.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Rotations here are about z only, as in the 2D scenes: AngleAxis takes the forward axis.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Quaternion q;
			// The axis scaled by the angle is stored as Euler angles, so only the forward axis
			// gives a true rotation, where Unity's AngleAxis rotates about any axis.
			q.eulerAngles = axis * angle;
			return q;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public bool Contains(Vector3 point) {
			return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2
				&& Math.Abs(point.z - center.z) <= size.z / 2;
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float) (180 / Math.PI);

		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float) Math.Atan2(y, x); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		// Both ends included.
		public static float Range(float min, float max) {
			return min + (max - min) * (float) (random.Next(int.MaxValue) / (double) (int.MaxValue - 1));
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	public class WaitForEndOfFrame { }
}
