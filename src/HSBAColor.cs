/*
 * A colour as hue, saturation, brightness and alpha, each 0..1 (hue 0 and 1 are both red).
 */
using UnityEngine;

public struct HSBAColor
{
	public float hue;
	public float saturation;
	public float brightness;
	public float alpha;

	public HSBAColor() : this(0, 0, 0, 1) { }

	public HSBAColor(float h, float s, float b, float a)
	{
		hue = h;
		saturation = s;
		brightness = b;
		alpha = a;
	}

	/// <summary>
	/// Hue comes from the largest channel's sector plus the offset of the other two, scaled to
	/// 0..1; e.g. (1, 0.5, 0) gives max 1, d 1, hue 0.5/6 ≈ 0.083, saturation 1.
	/// </summary>
	public HSBAColor(Color c)
	{
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float d = max - min;
		hue = 0;
		if (d > 0)
		{
			if (max == c.r)
				hue = (c.g - c.b) / d;
			else if (max == c.g)
				hue = 2f + (c.b - c.r) / d;
			else
				hue = 4f + (c.r - c.g) / d;
			hue /= 6f;
			// With red largest and blue above green the hue is negative; e.g. (1, 0, 0.5) gives
			// -0.5/6, which becomes about 0.917.
			if (hue < 0)
				hue += 1f;
		}
		saturation = max > 0 ? d / max : 0;
		brightness = max;
		alpha = c.a;
	}

	public static HSBAColor red { get { return new HSBAColor(0, 1, 1, 1); } }
	public static HSBAColor white { get { return new HSBAColor(0, 0, 1, 1); } }

	public Color ToRGB()
	{
		// Keeps only the fraction of hue, so values outside 0..1 wrap, then scales it to 0..6; hue
		// 1 wraps to 0, which is red.
		float h = (hue - Mathf.FloorToInt(hue)) * 6f;
		int sector = (int)h % 6;
		float f = h - (int)h;
		float v = brightness;
		// p, q and t are the lowest, falling and rising channel values within the sector.
		float p = v * (1 - saturation), q = v * (1 - saturation * f), t = v * (1 - saturation * (1 - f));
		switch (sector)
		{
			case 0: return new Color(v, t, p, alpha);
			case 1: return new Color(q, v, p, alpha);
			case 2: return new Color(p, v, t, alpha);
			case 3: return new Color(p, q, v, alpha);
			case 4: return new Color(t, p, v, alpha);
			default: return new Color(v, p, q, alpha);
		}
	}

	public static explicit operator HSBAColor(Color c) { return new HSBAColor(c); }
	public static explicit operator Color(HSBAColor c) { return c.ToRGB(); }
}
