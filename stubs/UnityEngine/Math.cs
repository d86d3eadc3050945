// Stand-in for Unity's engine: the value types and math helpers the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			if (d < 1e-10f) return 0;
			return (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
		}
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		internal static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
		}
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double ax = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
				double ay, az;
				if (Math.Abs(m12) < 0.99999f) { ay = Math.Atan2(m02, m22); az = Math.Atan2(m10, m11); }
				else { float m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y); ay = Math.Atan2(-m20, m00); az = 0; }
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
		}
		static float Wrap(double rad)
		{
			float d = (float)(rad * 180 / Math.PI);
			d %= 360;
			if (d < 0) d += 360;
			if (d > 359.9995f) d = 0;
			return d;
		}
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 1e-10f) return identity;
			Vector3 r = Vector3.Cross(Vector3.up, f);
			if (r.sqrMagnitude < 1e-10f) r = Vector3.right;
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
			float t = m00 + m11 + m22;
			Quaternion q;
			if (t > 0) { float s = (float)Math.Sqrt(t + 1) * 2; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
			else if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
			else if (m11 > m22) { float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
			else { float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
			return q.Normalized();
		}
		internal Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m < 1e-10f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
		}
		internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t).Normalized();
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
			if (dot > 0.9995) return Lerp(a, b, t);
			double th = Math.Acos(dot), s = Math.Sin(th);
			float wa = (float)(Math.Sin((1 - t) * th) / s), wb = (float)(Math.Sin(t * th) / s);
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).Normalized();
		}
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public static bool operator ==(Color x, Color y) { return Math.Abs(x.r - y.r) < 1e-5f && Math.Abs(x.g - y.g) < 1e-5f && Math.Abs(x.b - y.b) < 1e-5f && Math.Abs(x.a - y.a) < 1e-5f; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }
		public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		float m_x, m_y;
		internal float width, height;
		public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; this.width = width; this.height = height; }
		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public bool Contains(Vector2 p) { return p.x >= m_x && p.x < m_x + width && p.y >= m_y && p.y < m_y + height; }
	}

	public class RectOffset
	{
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public struct Bounds
	{
		Vector3 m_center, m_extents;
		public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		internal Vector3 min { get { return m_center - m_extents; } }
		internal Vector3 max { get { return m_center + m_extents; } }
		public void Encapsulate(Bounds b)
		{
			Vector3 mn = new Vector3(Math.Min(min.x, b.min.x), Math.Min(min.y, b.min.y), Math.Min(min.z, b.min.z));
			Vector3 mx = new Vector3(Math.Max(max.x, b.max.x), Math.Max(max.y, b.max.y), Math.Max(max.z, b.max.z));
			m_center = (mn + mx) * 0.5f;
			m_extents = (mx - mn) * 0.5f;
		}
		internal bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
		internal float SqrDistance(Vector3 p)
		{
			float dx = Math.Max(0, Math.Max(min.x - p.x, p.x - max.x)), dy = Math.Max(0, Math.Max(min.y - p.y, p.y - max.y)), dz = Math.Max(0, Math.Max(min.z - p.z, p.z - max.z));
			return dx * dx + dy * dy + dz * dz;
		}
		// Slab test: the distance along a unit direction where the ray enters the box, or -1.
		internal float Enter(Vector3 o, Vector3 d)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mn = { min.x, min.y, min.z }, mx = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mn[i] || os[i] > mx[i]) return -1; continue; }
				float t1 = (mn[i] - os[i]) / ds[i], t2 = (mx[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmax >= tmin && tmin >= 0 ? tmin : -1;
		}
	}

	public struct Matrix4x4
	{
		// Only the 2D part that the immediate-mode GUI needs: x' = a*x + b*y + tx, y' = c*x + d*y + ty.
		internal float a, b, c, d, tx, ty;
		internal bool set;
		public static Matrix4x4 identity { get { return new Matrix4x4 { a = 1, d = 1, set = true }; } }
		/// <summary>
		/// Only the rotation about z and the x and y parts of position and scale are kept. Unity's
		/// SetTRS builds the full 3D transform.
		/// </summary>
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float ang = q.eulerAngles.z * Mathf.PI / 180;
			float cs = (float)Math.Cos(ang), sn = (float)Math.Sin(ang);
			a = cs * s.x; b = -sn * s.y; c = sn * s.x; d = cs * s.y; tx = pos.x; ty = pos.y; set = true;
		}
		/// <summary>
		/// A default-constructed matrix acts as identity in this stub. Unity's is all zeros.
		/// </summary>
		internal Matrix4x4 Norm() { return set ? this : identity; }
		internal static Matrix4x4 Mul(Matrix4x4 m, Matrix4x4 n)
		{
			m = m.Norm(); n = n.Norm();
			return new Matrix4x4 { a = m.a * n.a + m.b * n.c, b = m.a * n.b + m.b * n.d, c = m.c * n.a + m.d * n.c, d = m.c * n.b + m.d * n.d, tx = m.a * n.tx + m.b * n.ty + m.tx, ty = m.c * n.tx + m.d * n.ty + m.ty, set = true };
		}
		internal Vector2 Apply(Vector2 p) { Matrix4x4 m = Norm(); return new Vector2(m.a * p.x + m.b * p.y + m.tx, m.c * p.x + m.d * p.y + m.ty); }
		internal Vector2 Unapply(Vector2 p)
		{
			Matrix4x4 m = Norm();
			float det = m.a * m.d - m.b * m.c;
			if (Math.Abs(det) < 1e-8f) return p;
			float x = p.x - m.tx, y = p.y - m.ty;
			return new Vector2((m.d * x - m.b * y) / det, (-m.c * x + m.a * y) / det);
		}
	}

	public struct LayerMask
	{
		internal int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static int NameToLayer(string name)
		{
			// Only Unity's built-in layer names are known, so a layer named in the project's
			// settings gives -1 here. Unity finds those too.
			string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
			int i = Array.IndexOf(builtin, name);
			return i >= 0 && name != "" ? i : -1;
		}
	}

	public struct Keyframe
	{
		internal float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class AnimationCurve
	{
		readonly Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time)); }
		public WrapMode postWrapMode { get; set; }
		// Evaluates with smooth (flat-tangent) segments between keys, clamped at the ends unless it loops.
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (keys.Length == 1) return keys[0].value;
			float start = keys[0].time, end = keys[keys.Length - 1].time;
			// Only Loop wraps past the last key. PingPong holds the last value here, while Unity's
			// PingPong runs the curve back again.
			if (t > end && postWrapMode == WrapMode.Loop && end > start) t = start + (t - start) % (end - start);
			if (t <= start) return keys[0].value;
			if (t >= end) return keys[keys.Length - 1].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (t <= keys[i].time)
				{
					Keyframe p = keys[i - 1], q = keys[i];
					float u = (t - p.time) / (q.time - p.time);
					u = u * u * (3 - 2 * u);
					return p.value + (q.value - p.value) * u;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float DeltaAngle(float current, float target)
		{
			float d = (target - current) % 360;
			if (d < 0) d += 360;
			if (d > 180) d -= 360;
			return d;
		}
		// Smooth value noise in 0..1: repeatable for the same point, as Unity's is.
		public static float PerlinNoise(float x, float y)
		{
			// The values differ from Unity's at the same point: this blends hashed values at the
			// four integer corners around the point, while Unity's is gradient noise.
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
			float xf = x - xi, yf = y - yi;
			float u = xf * xf * (3 - 2 * xf), v = yf * yf * (3 - 2 * yf);
			float a = Hash(xi, yi), b = Hash(xi + 1, yi), c = Hash(xi, yi + 1), d = Hash(xi + 1, yi + 1);
			return a + (b - a) * u + (c - a) * v + (a - b - c + d) * u * v;
		}
		static float Hash(int x, int y)
		{
			unchecked
			{
				uint h = (uint)(x * 374761393 + y * 668265263);
				h = (h ^ (h >> 13)) * 1274126177;
				return (h ^ (h >> 16)) / (float)uint.MaxValue;
			}
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with 1 at start and on Host.Reset, so every run gives the same
		/// sequence. Unity seeds from an arbitrary value each launch.
		/// </summary>
		internal static System.Random rng = new System.Random(1);
		/// <summary>
		/// This can return 0 but never exactly 1, because NextDouble stays under 1. Unity's value
		/// can be 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		/// <summary>
		/// When max is above min, max itself is never returned. Unity's float Range includes both
		/// ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
