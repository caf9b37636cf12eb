// Stand-in for Unity's math types (UnityEngine): vectors, quaternions, matrices, colours and Mathf,
// written from Unity's documented conventions for this project's scripts. Not Unity's code.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => (Vector2)Vector3.Lerp(a, b, t);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => (Vector3)a == (Vector3)b;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static float Magnitude(Vector3 v) => v.magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		/// <summary>Degrees between the two directions, 0 when either is zero.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = from.magnitude * to.magnitude;
			if (denominator < 1e-15f)
			{
				return 0;
			}
			return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / denominator, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		/// <summary>Turns the direction and blends the length, as Unity's Slerp does.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			Vector3 axis = Cross(a, b);
			float angle = Angle(a, b);
			if (a.magnitude < 1e-5f || b.magnitude < 1e-5f || axis.magnitude < 1e-5f)
			{
				return Lerp(a, b, t);
			}
			float length = Mathf.Lerp(a.magnitude, b.magnitude, t);
			return Quaternion.AngleAxis(angle * t, axis) * a.normalized * length;
		}

		/// <summary>
		/// Here each axis runs through Mathf.SmoothDamp on its own, so each axis has its own
		/// overshoot check. Unity's Vector3.SmoothDamp checks overshoot once for the whole vector,
		/// and it also takes maxSpeed and deltaTime arguments, which this stub lacks.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3(
				Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
				Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
				Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return Dot(d, d) < 9.99999944E-11f;
		}
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

		internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>Unity's order: about z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		/// <summary>
		/// This stub only reads eulerAngles, while Unity's Quaternion.eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2 * (y * z - w * x);
				float ex = (float)Math.Asin(Mathf.Clamp(-m12, -1, 1));
				float ey, ez;
				if (Math.Abs(m12) < 0.9999f)
				{
					ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float degrees)
		{
			degrees %= 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			var q = new N.Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			return From(N.Quaternion.Normalize(q));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 zAxis = forward.normalized;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis).normalized;
			if (xAxis == Vector3.zero)
			{
				xAxis = Vector3.Cross(Vector3.forward, zAxis).normalized;
			}
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			var basis = new N.Matrix4x4(xAxis.x, xAxis.y, xAxis.z, 0, yAxis.x, yAxis.y, yAxis.z, 0,
				zAxis.x, zAxis.y, zAxis.z, 0, 0, 0, 0, 1);
			return From(N.Quaternion.CreateFromRotationMatrix(basis));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.ToNumerics() * b.ToNumerics());
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics()));

		internal N.Quaternion ToNumerics() => new N.Quaternion(x, y, z, w);
		static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
	}

	/// <summary>Unity's column-vector matrix, kept as its transpose in System.Numerics' row-vector form.</summary>
	public struct Matrix4x4
	{
		N.Matrix4x4 n;

		public static Matrix4x4 identity => new Matrix4x4 { n = N.Matrix4x4.Identity };

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) => new Matrix4x4
		{
			n = N.Matrix4x4.CreateScale(scale.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(rotation.ToNumerics())
				* N.Matrix4x4.CreateTranslation(position.ToNumerics())
		};

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4.Invert(n, out N.Matrix4x4 result);
				return new Matrix4x4 { n = result };
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4 { n = b.n * a.n };
		public Vector3 MultiplyPoint3x4(Vector3 point) => Vector3.From(N.Vector3.Transform(point.ToNumerics(), n));
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin => x;
		/// <summary>
		/// Both edges are inclusive here, so a point exactly on x + width or y + height counts as
		/// inside. Unity's Rect.Contains treats the right and top edges as outside.
		/// </summary>
		public bool Contains(Vector2 point) => point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);

		public static Color HSVToRGB(float h, float s, float v)
		{
			float sector = (h - (float)Math.Floor(h)) * 6;
			int i = (int)sector;
			float f = sector - i, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
			switch (i)
			{
				case 0: return new Color(v, t, p);
				case 1: return new Color(q, v, p);
				case 2: return new Color(p, v, t);
				case 3: return new Color(p, q, v);
				case 4: return new Color(t, p, v);
				default: return new Color(v, p, q);
			}
		}

		public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
		public static Color operator *(float d, Color c) => c * d;
		/// <summary>
		/// This stub compares the four channels exactly. Unity's Color == treats two colours as
		/// equal when their difference, taken as a Vector4, is within a small epsilon, so tiny
		/// float errors that Unity ignores make colours unequal here.
		/// </summary>
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color32 Lerp(Color32 x, Color32 y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color32((byte)(x.r + (y.r - x.r) * t), (byte)(x.g + (y.g - x.g) * t),
				(byte)(x.b + (y.b - x.b) * t), (byte)(x.a + (y.a - x.a) * t));
		}

		static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
		public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		public static float PingPong(float t, float length)
		{
			float wrapped = t - (float)Math.Floor(t / (length * 2)) * length * 2;
			return length - Math.Abs(wrapped - length);
		}

		/// <summary>The critically damped spring of Game Programming Gems 4, as Unity uses.</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float deltaTime = Time.deltaTime;
			// A smoothTime of zero or less snaps straight to the target and zeroes the velocity in
			// this stub, whereas Unity's SmoothDamp has no such branch and only raises smoothTime
			// to 0.0001, as the next step does.
			if (smoothTime <= 0)
			{
				currentVelocity = 0;
				return target;
			}
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2 / smoothTime;
			float x = omega * deltaTime;
			float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			// Unity clamps change to plus or minus maxSpeed times smoothTime at this point, but
			// this stub takes no maxSpeed, so change is never limited.
			float change = current - target;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0 == output > target)
			{
				output = target;
				currentVelocity = deltaTime > 0 ? (output - target) / deltaTime : 0;
			}
			return output;
		}
	}
}
