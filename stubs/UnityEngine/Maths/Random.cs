// Stand-in for UnityEngine's Random (engine maths, computed for real).
using System;

namespace UnityEngine {
	// Xorshift128 like Unity's, seeded as Unity's InitState(0) so runs repeat.
	public static class Random {
		/// <summary>
		/// This starting state is fixed, so every run draws the same sequence of values; Unity
		/// instead gives its generator a new seed each time it starts.
		/// </summary>
		static uint s0 = 0, s1 = 1, s2 = 1812433254, s3 = 1900727103;

		static uint Next() {
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) {
			if (min < max) return min + (int)(Next() % (uint)(max - min));
			if (min > max) return min - (int)(Next() % (uint)(min - max));
			return min;
		}

		public static Vector3 onUnitSphere {
			get {
				float z = Range(-1f, 1f), phi = Range(0f, 2f * MathF.PI), r = MathF.Sqrt(1f - z * z);
				return new Vector3(r * MathF.Cos(phi), r * MathF.Sin(phi), z);
			}
		}

		public static Vector3 insideUnitSphere { get { return onUnitSphere * MathF.Cbrt(value); } }

		public static Quaternion rotation {
			get {
				float u1 = value, a = 2f * MathF.PI * value, b = 2f * MathF.PI * value;
				float p = MathF.Sqrt(1f - u1), q = MathF.Sqrt(u1);
				return new Quaternion(p * MathF.Sin(a), p * MathF.Cos(a), q * MathF.Sin(b), q * MathF.Cos(b));
			}
		}
	}
}
