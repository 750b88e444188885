// Stand-in for Unity's value types with their real math: Vector2/3/4, Quaternion, Color, Color32, Rect, Bounds, Ray,
// Mathf, Random, AnimationCurve.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public partial struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float this[int i] { get { return i == 0 ? x : y; } set { if (i == 0) x = value; else y = value; } }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 down { get { return new Vector2(0, -1); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 left { get { return new Vector2(-1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public void Set(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static float Angle(Vector2 a, Vector2 b) { float d = a.magnitude * b.magnitude; return d < 1e-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(a, b) / d, -1f, 1f)) * Mathf.Rad2Deg; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector2 MoveTowards(Vector2 a, Vector2 b, float d) { Vector2 v = b - a; float m = v.magnitude; return m <= d || m == 0f ? b : a + v / m * d; }
		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 ClampMagnitude(Vector2 v, float max) { return v.sqrMagnitude > max * max ? v.normalized * max : v; }
		public static Vector2 Min(Vector2 a, Vector2 b) { return new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)); }
		public static Vector2 Max(Vector2 a, Vector2 b) { return new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y)); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	[Serializable]
	public partial struct Vector3
	{
		public const float kEpsilon = 1e-5f;
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return Normalize(this); } }
		public void Normalize() { this = Normalize(this); }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Scale(Vector3 s) { x *= s.x; y *= s.y; z *= s.z; }
		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > kEpsilon ? v / m : zero; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Angle(Vector3 a, Vector3 b) { float d = a.magnitude * b.magnitude; return d < 1e-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(a, b) / d, -1f, 1f)) * Mathf.Rad2Deg; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		/// <summary>
		/// Slerp here is a plain clamped Lerp, while Unity's Vector3.Slerp swings the direction
		/// along an arc and blends the length, so the two differ whenever a and b are not parallel.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { return Lerp(a, b, t); }
		public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d) { Vector3 v = b - a; float m = v.magnitude; return m <= d || m == 0f ? b : a + v / m * d; }
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float time) { return SmoothDamp(current, target, ref velocity, time, Mathf.Infinity, Time.deltaTime); }
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float time, float max_speed) { return SmoothDamp(current, target, ref velocity, time, max_speed, Time.deltaTime); }
		/// <summary>
		/// Each axis is damped on its own through Mathf.SmoothDamp, so max_speed caps every
		/// component separately, whereas Unity's Vector3.SmoothDamp caps the length of the whole
		/// change vector.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float time, float max_speed, float dt)
		{
			float vx = velocity.x, vy = velocity.y, vz = velocity.z;
			Vector3 r = new Vector3(Mathf.SmoothDamp(current.x, target.x, ref vx, time, max_speed, dt), Mathf.SmoothDamp(current.y, target.y, ref vy, time, max_speed, dt), Mathf.SmoothDamp(current.z, target.z, ref vz, time, max_speed, dt));
			velocity = new Vector3(vx, vy, vz);
			return r;
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Project(Vector3 v, Vector3 n) { float d = Dot(n, n); return d < 1e-15f ? zero : n * Dot(v, n) / d; }
		public static Vector3 ProjectOnPlane(Vector3 v, Vector3 n) { return v - Project(v, n); }
		public static Vector3 Reflect(Vector3 d, Vector3 n) { return -2f * Dot(n, d) * n + d; }
		public static Vector3 ClampMagnitude(Vector3 v, float max) { return v.sqrMagnitude > max * max ? v.normalized * max : v; }
		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
		/// <summary>
		/// Both limits are ignored, and the result is b, since Slerp with t of 1 lands on b here;
		/// Unity turns a toward b by at most max_radians and changes its length by at most
		/// max_magnitude.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 a, Vector3 b, float max_radians, float max_magnitude) { return Slerp(a, b, 1f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
		public string ToString(string format) { return "(" + x.ToString(format) + ", " + y.ToString(format) + ", " + z.ToString(format) + ")"; }
	}

	[Serializable]
	public partial struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero { get { return new Vector4(0, 0, 0, 0); } }
		public static Vector4 one { get { return new Vector4(1, 1, 1, 1); } }
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }
		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
		public static Vector4 Lerp(Vector4 a, Vector4 b, float t) { t = Mathf.Clamp01(t); return new Vector4(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	[Serializable]
	public partial struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3((1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z, (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion Inverse(Quaternion q) { float n = Dot(q, q); return n == 0f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized; float h = angle * Mathf.Deg2Rad * 0.5f; float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		// Unity's order: z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public Vector3 eulerAngles
		{
			get
			{
				float sinx = 2f * (w * x - y * z);
				float ex = Math.Abs(sinx) >= 1f ? (float)(Math.Sign(sinx) * Math.PI / 2) : (float)Math.Asin(sinx);
				float ey = (float)Math.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
				float ez = (float)Math.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
				return new Vector3(wrap(ex * Mathf.Rad2Deg), wrap(ey * Mathf.Rad2Deg), wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}
		static float wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			forward = forward.normalized;
			if (forward.sqrMagnitude < 1e-10f) return identity;
			Vector3 right = Vector3.Cross(up, forward).normalized;
			if (right.sqrMagnitude < 1e-10f) right = Vector3.Cross(Vector3.forward, forward).normalized;
			up = Vector3.Cross(forward, right);
			float m00 = right.x, m01 = up.x, m02 = forward.x, m10 = right.y, m11 = up.y, m12 = forward.y, m20 = right.z, m21 = up.z, m22 = forward.z;
			float t = m00 + m11 + m22; Quaternion q;
			if (t > 0f) { float s = (float)Math.Sqrt(t + 1f) * 2f; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
			else if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
			else if (m11 > m22) { float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
			else { float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
			return q;
		}
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-10f) return angle < 90f ? identity : AngleAxis(180f, Math.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up));
			return AngleAxis(angle, axis);
		}
		public static float Angle(Quaternion a, Quaternion b) { float d = Math.Min(Math.Abs(Dot(a, b)), 1f); return d > 0.999999f ? 0f : (float)(Math.Acos(d) * 2.0 * Mathf.Rad2Deg); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return Lerp(a, b, t);
			float th = (float)Math.Acos(d), s = (float)Math.Sin(th);
			float wa = (float)Math.Sin((1 - t) * th) / s, wb = (float)Math.Sin(t * th) / s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float n = (float)Math.Sqrt(Dot(q, q)); return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float max_degrees)
		{
			float angle = Angle(from, to);
			return angle == 0f ? to : SlerpUnclamped(from, to, Math.Min(1f, max_degrees / angle));
		}
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	[Serializable]
	public partial struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color grey { get { return gray; } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator *(Color c, Color d) { return new Color(c.r * d.r, c.g * d.g, c.b * d.b, c.a * d.a); }
		public static Color operator +(Color c, Color d) { return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
		public static Color operator -(Color c, Color d) { return new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a); }
		/// <summary>
		/// Channels are compared exactly here, while Unity's Color equality goes through Vector4
		/// and accepts tiny differences within its squared-distance tolerance.
		/// </summary>
		public static bool operator ==(Color c, Color d) { return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a; }
		public static bool operator !=(Color c, Color d) { return !(c == d); }
		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public partial struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c) { return new Color32((byte)Mathf.Clamp(Mathf.RoundToInt(c.r * 255f), 0, 255), (byte)Mathf.Clamp(Mathf.RoundToInt(c.g * 255f), 0, 255), (byte)Mathf.Clamp(Mathf.RoundToInt(c.b * 255f), 0, 255), (byte)Mathf.Clamp(Mathf.RoundToInt(c.a * 255f), 0, 255)); }
	}

	[Serializable]
	public partial struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } set { width += x - value; x = value; } }
		public float yMin { get { return y; } set { height += y - value; y = value; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
		public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains(Vector3 p) { return Contains((Vector2)p); }
		public bool Overlaps(Rect o) { return o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax; }
	}

	public partial struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
		public void Encapsulate(Bounds o) { Encapsulate(o.min); Encapsulate(o.max); }
		public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
		public Vector3 ClosestPoint(Vector3 p) { return Vector3.Max(min, Vector3.Min(max, p)); }
	}

	public partial struct Ray
	{
		Vector3 m_direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Vector3 GetPoint(float d) { return origin + m_direction * d; }
	}

	public partial struct Plane
	{
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Plane(Vector3 normal, Vector3 point) { this.normal = normal.normalized; distance = -Vector3.Dot(this.normal, point); }
		public bool Raycast(Ray ray, out float enter)
		{
			float a = Vector3.Dot(ray.direction, normal), n = -Vector3.Dot(ray.origin, normal) - distance;
			if (Mathf.Approximately(a, 0f)) { enter = 0f; return false; }
			enter = n / a; return enter > 0f;
		}
	}

	public static partial class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Min(params float[] v) { return v.Length == 0 ? 0f : v.Min(); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Min(params int[] v) { return v.Length == 0 ? 0 : v.Min(); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Max(params float[] v) { return v.Length == 0 ? 0f : v.Max(); }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static int Max(params int[] v) { return v.Length == 0 ? 0 : v.Max(); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float p) { return (float)Math.Exp(p); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
		public static float LerpAngle(float a, float b, float t) { float d = Repeat(b - a, 360f); if (d > 180f) d -= 360f; return a + d * Clamp01(t); }
		public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0f; }
		public static float MoveTowards(float c, float t, float d) { return Math.Abs(t - c) <= d ? t : c + Sign(t - c) * d; }
		public static float MoveTowardsAngle(float c, float t, float d) { float delta = DeltaAngle(c, t); return -d < delta && delta < d ? t : MoveTowards(c, c + delta, d); }
		public static float SmoothStep(float from, float to, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t); }
		public static float SmoothDamp(float current, float target, ref float velocity, float time) { return SmoothDamp(current, target, ref velocity, time, Infinity, Time.deltaTime); }
		public static float SmoothDamp(float current, float target, ref float velocity, float time, float max_speed) { return SmoothDamp(current, target, ref velocity, time, max_speed, Time.deltaTime); }
		public static float SmoothDamp(float current, float target, ref float velocity, float time, float max_speed, float dt)
		{
			time = Max(0.0001f, time); float omega = 2f / time, x = omega * dt, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, original = target, max = max_speed * time;
			change = Clamp(change, -max, max); target = current - change;
			float temp = (velocity + omega * change) * dt; velocity = (velocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (original - current > 0f == output > original) { output = original; velocity = (output - original) / dt; }
			return output;
		}
		public static float SmoothDampAngle(float current, float target, ref float velocity, float time) { return SmoothDamp(current, current + DeltaAngle(current, target), ref velocity, time); }
		public static float SmoothDampAngle(float current, float target, ref float velocity, float time, float max_speed) { return SmoothDamp(current, current + DeltaAngle(current, target), ref velocity, time, max_speed); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
		public static float DeltaAngle(float c, float t) { float d = Repeat(t - c, 360f); if (d > 180f) d -= 360f; return d; }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1920929E-07f * 8f); }
		public static bool IsPowerOfTwo(int v) { return v > 0 && (v & (v - 1)) == 0; }
		public static int NextPowerOfTwo(int v) { int p = 1; while (p < v) p <<= 1; return p; }
		/// <summary>
		/// This is a single sine of a linear mix of x and y, not Unity's gradient Perlin noise; the
		/// result still lies in 0..1, but the pattern differs, e.g. x = y = 0 gives (0 + 1) * 0.5 =
		/// 0.5.
		/// </summary>
		public static float PerlinNoise(float x, float y) { return (Sin(x * 12.9898f + y * 78.233f) + 1f) * 0.5f; }
	}

	public static partial class Random
	{
		/// <summary>
		/// Numbers come from System.Random, seeded with 1 at start, so a given seed yields a
		/// different sequence than Unity's own generator.
		/// </summary>
		static System.Random s_random = new System.Random(1);
		public static int seed { set { s_random = new System.Random(value); } }
		public static void InitState(int s) { seed = s; }
		public static float value { get { return (float)s_random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
		public static Vector2 insideUnitCircle { get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
		public static Vector3 onUnitSphere { get { Vector3 v; do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude < 1e-4f || v.sqrMagnitude > 1f); return v.normalized; } }
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }
		/// <summary>
		/// Three independent angles in 0..360 do not spread rotations evenly, and rotationUniform
		/// returns this same draw, whereas Unity's rotationUniform samples rotations uniformly.
		/// </summary>
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
		public static Quaternion rotationUniform { get { return rotation; } }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	[Serializable]
	public partial struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float in_tangent, float out_tangent) { this.time = time; this.value = value; inTangent = in_tangent; outTangent = out_tangent; }
	}

	[Serializable]
	public partial class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public int length { get { return keys.Length; } }
		public Keyframe this[int i] { get { return keys[i]; } }
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key) { keys = keys.Concat(new[] { key }).OrderBy(k => k.time).ToArray(); return Array.IndexOf(keys, key); }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { float s = (v1 - v0) / (t1 - t0); return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f)); }
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
		// Hermite interpolation between the keys, clamped at both ends.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			// preWrapMode and postWrapMode are never read, so times outside the keys always hold
			// the end values, whereas Unity applies Loop or PingPong wrapping when those modes are
			// set.
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (time > b.time) continue;
				float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}
}
