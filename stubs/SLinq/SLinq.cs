// Stand-in for the SLinq plug-in's collection extensions.
using System;
using System.Collections.Generic;

namespace SLinq
{
	public static class SLinqExtensions
	{
		public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source) action(item);
		}
	}
}
