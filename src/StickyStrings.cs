/*
 * Upper- and lower-case conversions that keep each result, so the same input always returns the
 * same string instance and per-frame GUI code allocates nothing after the first call.
 */
using System.Collections.Generic;

public static class StickyStrings
{
	static Dictionary<string, string> upper = new Dictionary<string, string>();
	static Dictionary<string, string> lower = new Dictionary<string, string>();

	public static string ToStickyUpper(this string s)
	{
		string r;
		if (!upper.TryGetValue(s, out r))
			upper[s] = r = s.ToUpper();
		return r;
	}

	public static string ToStickyLower(this string s)
	{
		string r;
		if (!lower.TryGetValue(s, out r))
			lower[s] = r = s.ToLower();
		return r;
	}
}
