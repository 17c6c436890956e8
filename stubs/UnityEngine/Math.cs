// Stand-in for the Unity engine's math types: not the engine. Left-handed, y up, z forward; angles
// in degrees, Euler rotations applied z, x, then y.
using System;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3 (0, 0, 0);
	public static Vector3 one => new Vector3 (1, 1, 1);
	public static Vector3 up => new Vector3 (0, 1, 0);
	public static Vector3 right => new Vector3 (1, 0, 0);
	public static Vector3 forward => new Vector3 (0, 0, 1);

	/// <summary>
	/// Any index other than 0 or 1 returns z here, where Unity throws IndexOutOfRangeException.
	/// </summary>
	public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => (float)Math.Sqrt (sqrMagnitude);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
	public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator * (float d, Vector3 a) { return a * d; }
	public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

	public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01 (t); }
	public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
		Vector3 d = target - current;
		return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
	}
	public override string ToString () { return "(" + x.ToString ("F2") + ", " + y.ToString ("F2") + ", " + z.ToString ("F2") + ")"; }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity => new Quaternion (0, 0, 0, 1);

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
		return new Vector3 (r.x, r.y, r.z);
	}
	public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin (half);
		axis = axis.normalized;
		return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
	}
	public static Quaternion Euler (float x, float y, float z) {
		return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
	}

	/// <summary>Turns z towards forward, keeping y up; a zero vector gives identity.</summary>
	public static Quaternion LookRotation (Vector3 forward) {
		if (forward.sqrMagnitude < 1e-10f) return identity;
		Vector3 f = forward.normalized, r = Vector3.Cross (Vector3.up, f);
		r = r.sqrMagnitude < 1e-10f ? Vector3.right : r.normalized;
		Vector3 u = Vector3.Cross (f, r);
		float t = r.x + u.y + f.z, s;
		if (t > 0) { s = (float)Math.Sqrt (t + 1) * 2; return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
		if (r.x > u.y && r.x > f.z) { s = (float)Math.Sqrt (1 + r.x - u.y - f.z) * 2; return new Quaternion (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
		if (u.y > f.z) { s = (float)Math.Sqrt (1 + u.y - r.x - f.z) * 2; return new Quaternion ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
		s = (float)Math.Sqrt (1 + f.z - r.x - u.y) * 2;
		return new Quaternion ((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
	}

	public Vector3 eulerAngles {
		get {
			float m12 = 2 * (y * z - x * w), m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y);
			float m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - y * w), m00 = 1 - 2 * (y * y + z * z);
			double ax = Math.Asin (Math.Clamp (-m12, -1f, 1f)), ay, az = 0;
			if (Math.Abs (m12) < 0.9999f) { ay = Math.Atan2 (m02, m22); az = Math.Atan2 (m10, m11); }
			else ay = Math.Atan2 (-m20, m00);
			return new Vector3 (Degrees (ax), Degrees (ay), Degrees (az));
		}
	}
	static float Degrees (double radians) { return (float)((radians * Mathf.Rad2Deg % 360 + 360) % 360); }
}

public static class Mathf {
	public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
	public static float Floor (float f) { return (float)Math.Floor (f); }
	public static float Round (float f) { return (float)Math.Round (f); }
	public static int RoundToInt (float f) { return (int)Math.Round (f); }
	public static float Clamp01 (float value) { return Math.Clamp (value, 0f, 1f); }
}

public static class Random {
	static System.Random random = new System.Random ();
	public static void InitState (int seed) { random = new System.Random (seed); }
	/// <summary>Excludes max.</summary>
	public static int Range (int min, int max) { return max > min ? random.Next (min, max) : min; }
	/// <summary>Includes max.</summary>
	public static float Range (float min, float max) { return min + (max - min) * random.Next (16777217) / 16777216f; }
}

public struct Color {
	public float r, g, b, a;
	public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red => new Color (1, 0, 0);
	public static Color green => new Color (0, 1, 0);
	public static Color white => new Color (1, 1, 1);
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
	public Vector3 point;
	public float distance;
	public Collider collider;
}
}
