// Stand-in for UnityEngine.Object: names, destroyed-is-null equality, Destroy, Instantiate and finding.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal int id = nextId++;
		internal bool destroyed;
		string _name = "";

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }

		public override int GetHashCode() { return id; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>
		/// Only the short type name is used, while Unity gives the full name for its own types, as
		/// "Main Camera (UnityEngine.Camera)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0f); }

		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			EngineHost.ScheduleDestroy(o, t);
		}

		public static void DestroyImmediate(Object o) { DestroyImmediate(o, false); }

		public static void DestroyImmediate(Object o, bool allowDestroyingAssets)
		{
			// The flag is ignored here and DestroyNow runs anyway, while Unity refuses to destroy
			// an asset unless it is true.
			if (IsNull(o)) return;
			EngineHost.DestroyNow(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject go)
			{
				GameObject copy = Cloner.Clone(go, position, rotation);
				return copy;
			}
			if (original is Component comp)
			{
				GameObject copy = Cloner.Clone(comp.gameObject, position, rotation);
				return copy.GetComponent(comp.GetType());
			}
			Object clone = (Object)original.MemberwiseClone();
			clone.id = nextId++;
			clone.destroyed = false;
			clone._name = original._name + "(Clone)";
			return clone;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.Send(o, "Awake");
			Messages.Send(o, "OnEnable");
			return o;
		}
	}
}
