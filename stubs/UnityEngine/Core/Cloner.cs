// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with its components and their fields,
// pointing references inside the copy at the copy, then wakes the new behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			GameObject copy = CopyObject(original, null, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			// As in the engine, an exception in one copy's Awake or OnEnable is logged and the others still wake.
			foreach ((Component from, Component to) in pairs)
				if (!(to is Transform))
					try { EngineHost.ComponentAdded(to); } catch (Exception e) { Debug.LogException(e); }
			return copy;
		}

		static GameObject CopyObject(GameObject original, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.activeSelfValue = original.activeSelfValue;
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (Transform child in original.transform.children.ToArray()) CopyObject(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Private fields without SerializeField are copied too, unlike Unity's Instantiate,
			// which copies only serialized fields and leaves the rest at their initial values.
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (t == typeof(Behaviour) || t == typeof(MonoBehaviour) || f.IsInitOnly && f.FieldType.IsValueType) continue;
					object value = f.GetValue(from);
					// As in the engine, a private unserialized object the copy made for itself (an interpolation, a
					// serializer) stays its own rather than being shared with the original.
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.GetValue(to) != null && Unserialized(value)) continue;
					f.SetValue(to, CopyValue(value, map));
				}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static bool Unserialized(object value)
		{
			return value != null && value.GetType().IsClass && !(value is Object || value is Delegate || value is string || value is IList)
				&& (value.GetType().Attributes & TypeAttributes.Serializable) == 0;
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object || value is Delegate) return value;
			Type type = value.GetType();
			if (type.IsValueType) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				map[value] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			// A class that is neither an array, a generic list nor serializable is shared with the
			// original here, unlike Unity, which does not serialize such a value, so the copy
			// keeps its own initial value.
			return value;
		}
	}
}
