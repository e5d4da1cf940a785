// A stand-in for the Unity engine: vectors, rotations, Mathf, Random and Time, with only the members the game's scripts call.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public void Normalize ()
		{
			float m = MathF.Sqrt (x * x + y * y);
			this = m > 1e-5f ? new Vector2 (x / m, y / m) : new Vector2 ();
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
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

		public void Normalize ()
		{
			float m = MathF.Sqrt (x * x + y * y + z * z);
			this = m > 1e-5f ? new Vector3 (x / m, y / m, z / m) : new Vector3 ();
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		N.Quaternion q;

		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

		// Turns about z, then x, then y, in degrees.
		public static Quaternion Euler (float x, float y, float z) =>
			new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

		public static Quaternion Inverse (Quaternion a) => new Quaternion { q = N.Quaternion.Inverse (a.q) };
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

		public static Vector3 operator * (Quaternion a, Vector3 v)
		{
			var r = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), a.q);
			return new Vector3 (r.X, r.Y, r.Z);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180f / MathF.PI, Deg2Rad = MathF.PI / 180f;
		public static float Cos (float f) => MathF.Cos (f);
		public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);
		/// <summary>
		/// When min exceeds max this returns max, whereas Unity checks value below min first, so
		/// Clamp(5, 10, 0) gives 0 here but 10 in Unity.
		/// </summary>
		public static float Clamp (float value, float min, float max) => Math.Min (Math.Max (value, min), max);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static void InitState (int seed) => random = new System.Random (seed);
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
		public static int Range (int min, int max) => random.Next (min, max);
	}

	// One fixed frame of 1/60 s; at timeScale 0 deltaTime is 0 and time stands.
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static int frameCount;
	}
}
