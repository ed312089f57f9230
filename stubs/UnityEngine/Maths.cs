// Stand-in for the Unity engine: vector and rotation maths in its conventions (left-handed, Y up,
// Z forward, angles in degrees), worked by System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 left => new Vector3(-1, 0, 0);
	public float sqrMagnitude => x * x + y * y + z * z;
	public void Normalize() {
		float m = Mathf.Sqrt(sqrMagnitude);
		this = m > 1e-5f ? this * (1 / m) : zero;
	}
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
	public static Vector3 operator *(float f, Vector3 v) => new Vector3(f * v.x, f * v.y, f * v.z);
	public static Vector3 operator *(Vector3 v, float f) => f * v;
	public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
	public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Vector4 {
	public float x, y, z, w;
	public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Vector4 zero => new Vector4();
}

/// <summary>q1 * q2 applies q2 first; q * v rotates v.</summary>
public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
	N.Quaternion Numeric => new N.Quaternion(x, y, z, w);
	public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
	public static Quaternion AngleAxis(float angle, Vector3 axis) =>
		new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * MathF.PI / 180));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
		new Quaternion(N.Quaternion.Slerp(a.Numeric, b.Numeric, Math.Clamp(t, 0, 1)));
	public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Numeric));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Numeric * b.Numeric);
	public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q.Numeric);
}

public static class Mathf {
	public static float Abs(float f) => MathF.Abs(f);
	public static float Acos(float f) => MathF.Acos(f);
	public static float Sqrt(float f) => MathF.Sqrt(f);
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static float value => (float)random.NextDouble();
	// A point taken evenly in the unit ball, scaled to length 1, is even over the sphere; in four
	// dimensions it is an even rotation.
	static N.Vector4 OnSphere(int dimensions) {
		N.Vector4 p;
		do p = new N.Vector4(2 * value - 1, 2 * value - 1, 2 * value - 1, dimensions > 3 ? 2 * value - 1 : 0);
		while (p.LengthSquared() > 1 || p.LengthSquared() < 1e-6f);
		return N.Vector4.Normalize(p);
	}
	public static Vector3 onUnitSphere { get { var p = OnSphere(3); return new Vector3(p.X, p.Y, p.Z); } }
	public static Quaternion rotation { get { var p = OnSphere(4); return new Quaternion(p.X, p.Y, p.Z, p.W); } }
}

}
