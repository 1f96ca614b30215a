// Stand-in for UnityEngine's Color (engine maths, computed for real).
using System;

namespace UnityEngine {
	public struct Color {
		public float r, g, b, a;

		/// <summary>
		/// Unity also has a three-channel constructor that sets alpha to 1; this stub has only the
		/// four-channel one.
		/// </summary>
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		/// <summary>
		/// Unity also has yellow, magenta, gray and grey, which this stub lacks.
		/// </summary>
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }

		public float this[int index] {
			get {
				switch (index) {
					case 0: return r;
					case 1: return g;
					case 2: return b;
					case 3: return a;
					default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
				}
			}
			set {
				switch (index) {
					case 0: r = value; break;
					case 1: g = value; break;
					case 2: b = value; break;
					case 3: a = value; break;
					default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
				}
			}
		}

		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float d) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }

		// Equal when the channels differ by less than Unity's 1e-5 as a four-vector.
		public static bool operator ==(Color a, Color b) {
			float r = a.r - b.r, g = a.g - b.g, bl = a.b - b.b, al = a.a - b.a;
			return r * r + g * g + bl * bl + al * al < 9.99999944E-11f;
		}
		public static bool operator !=(Color a, Color b) { return !(a == b); }

		public override bool Equals(object other) {
			if (!(other is Color)) return false;
			Color c = (Color)other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
	}
}
