// Stand-in for the engine's immediate-mode GUI: controls handle mouse and key events as Unity's do,
// and each control drawn on Repaint is recorded as text (kind, rect, text or texture, value).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIControl
	{
		public string kind;
		public Rect rect;
		public string text;
		public string value;

		public override string ToString()
		{
			return string.Format("{0} ({1:0},{2:0},{3:0},{4:0}) \"{5}\"{6}", kind, rect.x, rect.y, rect.width, rect.height, text, value != null ? " = " + value : "");
		}
	}

	public static class GUI
	{
		static Dictionary<int, float> depths = new Dictionary<int, float>();
		static int controlOwner, controlCounter;
		static Stack<Vector2> groups = new Stack<Vector2>();
		internal static List<GUIControl> recording = new List<GUIControl>();
		static string nextControlName;
		static Dictionary<string, int> namedControls = new Dictionary<string, int>();

		public static List<GUIControl> lastRepaint { get; private set; } = new List<GUIControl>();

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get; set; }

		internal static void Reset()
		{
			lastRepaint = new List<GUIControl>();
			depths.Clear();
			namedControls.Clear();
			GUIUtility.hotControl = GUIUtility.keyboardControl = 0;
		}

		/// Calls OnGUI for each input event of the frame, then for Repaint, each preceded by Layout.
		internal static void RunFrame(System.Func<MonoBehaviour[]> behaviours)
		{
			if (skin == null) skin = ScriptableObject.CreateInstance<GUISkin>();
			List<Event> events = Input.events.ToList();
			events.Add(new Event(EventType.Repaint));
			foreach (Event e in events)
			{
				e.rawMousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				if (e.type == EventType.Repaint) recording = new List<GUIControl>();
				foreach (MonoBehaviour mb in behaviours().OrderByDescending(b => depths.TryGetValue(b.id, out float d) ? d : 0f))
				{
					if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					if (!mb.started)
					{
						// Start runs before a behaviour's first frame function, OnGUI too.
						mb.started = true;
						Messages.SendSafe(mb, "Start");
					}
					foreach (EventType type in new[] { EventType.Layout, e.type })
					{
						Event.current = type == EventType.Layout ? new Event(EventType.Layout) { rawMousePosition = e.rawMousePosition } : e;
						color = contentColor = backgroundColor = Color.white;
						enabled = true;
						depth = 0;
						matrix = Matrix4x4.identity;
						groups.Clear();
						GUILayout.Begin();
						controlOwner = mb.id;
						controlCounter = 0;
						Messages.SendSafe(mb, "OnGUI");
						depths[mb.id] = depth;
					}
				}
				if (e.type == EventType.MouseUp) GUIUtility.hotControl = 0;
				if (e.type == EventType.Repaint) lastRepaint = recording;
			}
			Event.current = new Event(EventType.Layout);
		}

		internal static int NextControlID()
		{
			int id = controlOwner * 1000 + ++controlCounter;
			if (nextControlName != null) { namedControls[nextControlName] = id; nextControlName = null; }
			return id;
		}

		static Vector2 Offset { get { return groups.Count > 0 ? groups.Peek() : Vector2.zero; } }

		internal static Vector2 ToGUISpace(Vector2 screenPoint)
		{
			Matrix4x4 m = matrix;
			float sx = m.m00 != 0 ? m.m00 : 1f, sy = m.m11 != 0 ? m.m11 : 1f;
			return new Vector2((screenPoint.x - m.m03) / sx, (screenPoint.y - m.m13) / sy) - Offset;
		}

		internal static Rect ToScreen(Rect r)
		{
			r.x += Offset.x;
			r.y += Offset.y;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		internal static void Record(string kind, Rect rect, GUIContent content, string value)
		{
			if (Event.current.type != EventType.Repaint || color.a <= 0f) return;
			string text = content == null ? "" : content.image != null && content.image.name != "" ? "[" + content.image.name + "]" + content.text : content.text;
			recording.Add(new GUIControl { kind = kind, rect = ToScreen(rect), text = text ?? "", value = value });
		}

		static bool Inside(Rect r) { return r.Contains(Event.current.mousePosition); }

		static bool Clickable(int id, Rect position)
		{
			Event e = Event.current;
			if (!enabled) return false;
			if (e.type == EventType.MouseDown && e.button == 0 && Inside(position))
			{
				GUIUtility.hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				e.Use();
				if (Inside(position)) { changed = true; return true; }
			}
			return false;
		}

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		/// <summary>
		/// The style is ignored here, as in every control of this stub, while Unity draws each
		/// control with its style.
		/// </summary>
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content, null); }

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("Box", position, content, null); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			int id = NextControlID();
			Record("Button", position, content, null);
			return Clickable(id, position);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Record("Texture", position, new GUIContent(image), image == Texture2D.whiteTexture || (image != null && image.width == 1) ? ColorText(color) : null);
		}

		/// <summary>
		/// texCoords is ignored and the whole texture is drawn, unlike Unity, which draws only that
		/// part.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }

		static string ColorText(Color c) { return string.Format("rgba({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a); }

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField("TextField", position, text, maxLength, '\0'); }
		public static string TextArea(Rect position, string text) { return DoTextField("TextArea", position, text, -1, '\0'); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return DoTextField("TextArea", position, text, -1, '\0'); }
		public static string PasswordField(Rect position, string password, char maskChar) { return DoTextField("PasswordField", position, password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return DoTextField("PasswordField", position, password, maxLength, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return DoTextField("PasswordField", position, password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return DoTextField("PasswordField", position, password, maxLength, maskChar); }

		static string DoTextField(string kind, Rect position, string text, int maxLength, char mask)
		{
			int id = NextControlID();
			Event e = Event.current;
			text = text ?? "";
			if (enabled && e.type == EventType.MouseDown && Inside(position))
			{
				GUIUtility.keyboardControl = id;
				e.Use();
			}
			else if (enabled && e.type == EventType.KeyDown && GUIUtility.keyboardControl == id)
			{
				// Typing only appends and Backspace only drops the last character, with no caret
				// or selection, unlike Unity's text fields, which edit at the cursor.
				if (e.keyCode == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
				else if (e.character >= ' ' && (maxLength < 0 || text.Length < maxLength)) text += e.character;
				else if (e.character == '\n' && kind == "TextArea") text += "\n";
				if (e.keyCode != KeyCode.Return || kind == "TextArea") { e.Use(); changed = true; }
			}
			string shown = mask != '\0' ? new string(mask, text.Length) : text;
			Record(kind, position, new GUIContent(shown), GUIUtility.keyboardControl == id ? "focused" : null);
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			int id = NextControlID();
			Event e = Event.current;
			if (enabled && e.type == EventType.MouseDown && Inside(position)) { GUIUtility.hotControl = id; e.Use(); }
			if (enabled && GUIUtility.hotControl == id && (e.type == EventType.MouseDown || e.type == EventType.Used || e.type == EventType.MouseUp || e.type == EventType.MouseDrag))
			{
				float t = Mathf.Clamp01((e.mousePosition.x - position.x) / Mathf.Max(1f, position.width));
				float v = leftValue + (rightValue - leftValue) * t;
				if (v != value) changed = true;
				value = v;
			}
			Record("Slider", position, new GUIContent(""), value.ToString("0.###"));
			return value;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			// Only shifts the contents by scrollPosition: nothing is clipped, no scrollbars are
			// drawn and input never changes the returned position, unlike Unity, where the bars
			// and the wheel scroll the view.
			groups.Push(Offset + new Vector2(position.x, position.y) - scrollPosition);
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return BeginScrollView(position, scrollPosition, viewRect); }
		public static void EndScrollView() { if (groups.Count > 0) groups.Pop(); }

		/// <summary>
		/// Only offsets the contents, with no clipping to the group as Unity does for drawing and
		/// mouse input.
		/// </summary>
		public static void BeginGroup(Rect position) { groups.Push(Offset + new Vector2(position.x, position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name)
		{
			GUIUtility.keyboardControl = name != null && namedControls.TryGetValue(name, out int id) ? id : 0;
		}

		public static string GetNameOfFocusedControl()
		{
			return namedControls.FirstOrDefault(p => p.Value == GUIUtility.keyboardControl && p.Value != 0).Key ?? "";
		}
	}

	public static class GUIUtility
	{
		public static int hotControl { get; set; }
		public static int keyboardControl { get; set; }

		public static int GetControlID(FocusType focus) { return GUI.NextControlID(); }

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
