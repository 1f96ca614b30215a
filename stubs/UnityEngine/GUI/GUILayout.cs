// Stand-in for the engine's automatic GUI layout: controls stack down the current area, one row each.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		static Stack<Rect> areas = new Stack<Rect>();
		static float cursorY;

		static Rect Area { get { return areas.Count > 0 ? areas.Peek() : new Rect(0, 0, Screen.width, Screen.height); } }

		internal static void Begin()
		{
			areas.Clear();
			cursorY = 0;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }

		public static void BeginArea(Rect screenRect)
		{
			areas.Push(screenRect);
			cursorY = screenRect.y;
		}

		public static void EndArea()
		{
			if (areas.Count > 0) areas.Pop();
			cursorY = Area.y;
		}

		/// <summary>
		/// Each row spans the area's full width and is as tall as the style's fixed or line height
		/// unless a Width or Height option is given, with 4 units between rows; Unity sizes
		/// controls from content and margins in a separate Layout pass.
		/// </summary>
		static Rect Next(GUIStyle style, GUIContent content, GUILayoutOption[] options)
		{
			Rect area = Area;
			float width = area.width, height = style.fixedHeight > 0 ? style.fixedHeight : style.CalcHeight(content, width);
			foreach (GUILayoutOption o in options)
			{
				if (o.kind == "width") width = o.value;
				if (o.kind == "height") height = o.value;
			}
			Rect r = new Rect(area.x, cursorY, width, height);
			cursorY += height + 4f;
			return r;
		}

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Next(style, content, options), content, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Next(style, content, options), content, style); }
	}
}
