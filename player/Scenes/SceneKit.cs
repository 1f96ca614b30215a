// Helpers for the scene builders: objects with components, GUI canvases with placeholder layouts, styles.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class SceneKit
	{
		public static T Add<T>(string name, string tag = null) where T : Component
		{
			var go = new GameObject(name);
			if (tag != null) go.tag = tag;
			return go.AddComponent<T>();
		}

		/// Sets a field or property by name, private ones too, as a scene file would.
		public static void Set(object target, string member, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
				PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(target, value); return; }
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		public static GUIStyleAsset Style(string name, int fontSize)
		{
			var asset = ScriptableObject.CreateInstance<GUIStyleAsset>();
			asset.name = name;
			asset.guiStyle = new GUIStyle(name) { fontSize = fontSize };
			return asset;
		}

		public static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

		/// A GUICanvas for a GUILink_* enum, with one GUIRectangle per member laid out in a grid of
		/// non-overlapping placeholder rects (four columns across the screen).
		public static GUICanvas Canvas(Type linkEnum) { return Canvas(linkEnum, new Rect(0, 0, Screen.width, Screen.height)); }

		/// The same, laid out inside area, for screens that draw several canvases at once.
		public static GUICanvas Canvas(Type linkEnum, Rect area)
		{
			string canvasName = linkEnum.Name.Substring("GUILink_".Length);
			var canvas = Add<GUICanvas>(canvasName);
			canvas.SetBasis(new Rect(0, 0, Screen.width, Screen.height));
			string[] members = Enum.GetNames(linkEnum);
			int rows = (members.Length + 3) / 4;
			float w = area.width / 4f, h = area.height / Mathf.Max(rows, 1);
			for (int i = 0; i < members.Length; i++)
			{
				var rect = new GameObject(members[i]).AddComponent<GUIRectangle>();
				canvas.Add(rect);
				rect.Init(canvas);
				rect.basisRect = new Rect(area.x + (i % 4) * w + 2, area.y + (i / 4) * h + 2, w - 4, h - 4);
			}
			return canvas;
		}
	}
}
