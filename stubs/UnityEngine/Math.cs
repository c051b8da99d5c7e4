// Stand-in for the Unity engine: the vectors, rotations and math helpers that the scripts call,
// with the rotations handed to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString() => $"({x:F3}, {y:F3})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => ((N.Vector3)this).Length();

		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		// In degrees.
		public static float Angle(Vector3 from, Vector3 to)
		{
			// A zero vector makes the division NaN, which passes through Clamp and Acos, so the
			// result is NaN; Unity's Vector3.Angle returns 0 for such vectors.
			return (float)Math.Acos(Mathf.Clamp(N.Vector3.Dot(from, to) / (from.magnitude * to.magnitude), -1, 1)) / Mathf.Deg2Rad;
		}

		// Each axis follows its own spring, as the springs don't interact.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime), Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime), Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		public override string ToString() => $"({x:F3}, {y:F3}, {z:F3})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Multiply(a, b);
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation);

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Inverse(Quaternion rotation) => N.Quaternion.Inverse(rotation);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, Mathf.Clamp(t, 0, 1));
		// Turns Vector3.forward onto forward, keeping up as near to upwards as it can.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward, upwards));

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			N.Vector3 axis = N.Vector3.Cross(fromDirection, toDirection);
			//Parallel directions have no cross product, so any axis across fromDirection will do.
			if(axis.LengthSquared() < 1e-12f)
			{
				axis = N.Vector3.Cross(fromDirection, N.Vector3.UnitX);
			}
			if(axis.LengthSquared() < 1e-12f)
			{
				axis = N.Vector3.UnitY;
			}
			return N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), Vector3.Angle(fromDirection, toDirection) * Mathf.Deg2Rad);
		}

		public override string ToString() => $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0, 1);

		// A critically damped spring that settles on target in about smoothTime, stepped exactly
		// over Time.deltaTime; currentVelocity gets the new speed in units per second.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			// Unity's Mathf.SmoothDamp approximates the exponential with a polynomial, also takes
			// a maximum speed, and stops the result from passing the target; this stub steps the
			// spring exactly and has neither limit.
			float omega = 2 / Math.Max(0.0001f, smoothTime);
			float t = Time.deltaTime;
			float offset = current - target;
			float push = currentVelocity + omega * offset;
			float decay = (float)Math.Exp(-omega * t);
			currentVelocity = (currentVelocity - omega * t * push) * decay;
			return target + (offset + push * t) * decay;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		// Between 0 and 1.
		public static float value => (float)generator.NextDouble();
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}
}
