// Stand-in for the Unity engine: the vector and quaternion maths the game's scripts call, handed on to System.Numerics.
using Numerics = System.Numerics;

namespace UnityEngine
{
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 forward => new Vector3(0, 0, 1);

		internal Numerics.Vector3 AsNumerics => new Numerics.Vector3(x, y, z);
		internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public Vector3 normalized => sqrMagnitude > 0 ? From(Numerics.Vector3.Normalize(AsNumerics)) : default;
		public float sqrMagnitude => AsNumerics.LengthSquared();

		public void Set(float newX, float newY, float newZ)
		{
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.AsNumerics + b.AsNumerics);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.AsNumerics - b.AsNumerics);
		public static Vector3 operator *(Vector3 a, float d) => From(a.AsNumerics * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(Numerics.Vector3.Lerp(a.AsNumerics, b.AsNumerics, Math.Clamp(t, 0, 1)));

		public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		Numerics.Quaternion AsNumerics => new Numerics.Quaternion(x, y, z, w);
		static Quaternion From(Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			var from = fromDirection.normalized.AsNumerics;
			var to = toDirection.normalized.AsNumerics;
			float dot = Numerics.Vector3.Dot(from, to);
			if (dot < -0.9999f) // opposite: half a turn about an axis across them
			{
				var axis = Numerics.Vector3.Cross(from, Math.Abs(from.X) < 0.9f ? Numerics.Vector3.UnitX : Numerics.Vector3.UnitY);
				return From(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis), MathF.PI));
			}
			return From(Numerics.Quaternion.Normalize(new Numerics.Quaternion(Numerics.Vector3.Cross(from, to), 1 + dot)));
		}

		// Turns +z toward forward, keeping +y up.
		public static Quaternion LookRotation(Vector3 forward)
		{
			float yaw = MathF.Atan2(forward.x, forward.z);
			float pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z));
			return From(Numerics.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(Numerics.Quaternion.Lerp(a.AsNumerics, b.AsNumerics, Math.Clamp(t, 0, 1)));
		internal static Quaternion Inverse(Quaternion rotation) => From(Numerics.Quaternion.Inverse(rotation.AsNumerics));

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(Numerics.Vector3.Transform(point.AsNumerics, rotation.AsNumerics));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.AsNumerics * b.AsNumerics);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1, 1, 1, 1);
	}

	// Game time advances by one fixed step at a time.
	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 in this stub, while Unity gives the last frame's length outside
		/// FixedUpdate; so Engine.Frame and Engine.Step share one clock, and Time.time counts only
		/// fixed steps.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => Engine.steps * deltaTime;
	}
}
