// Stand-in for the engine's message dispatch: finds message methods by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

		public static object Invoke(object target, string name, object value, out bool found)
		{
			found = false;
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo pick = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
			}
			if (pick == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0 || m.GetParameters()[0].IsOptional) { pick = m; break; }
			if (pick == null) return null;
			found = true;
			object[] args = pick.GetParameters().Length == 0 ? null : new[] { pick.GetParameters().Length == 1 && value == null && pick.GetParameters()[0].IsOptional ? pick.GetParameters()[0].DefaultValue : value };
			try
			{
				return pick.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		/// Calls the message; a returned IEnumerator runs as a coroutine, as the engine does for Start and the like.
		public static bool Send(object target, string name, object value = null)
		{
			object result = Invoke(target, name, value, out bool found);
			// A returned IEnumerator is started for any message, Update and Awake included, while
			// Unity runs only some messages, such as Start, as coroutines and refuses Update.
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return found;
		}

		/// Sends a message and logs an exception instead of stopping the frame, as the engine does.
		public static bool SendSafe(object target, string name, object value = null)
		{
			try
			{
				return Send(target, name, value);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return true;
			}
		}
	}
}
