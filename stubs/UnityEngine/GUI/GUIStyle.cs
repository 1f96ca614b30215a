// Stand-in for the engine's GUI styles and contents: they keep their settings, and Draw records what is drawn.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public TextClipping clipping;
		public float fixedWidth, fixedHeight;
		public Vector2 contentOffset;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();

		public GUIStyle() {}
		public GUIStyle(string name) { this.name = name; }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			clipping = other.clipping; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			contentOffset = other.contentOffset;
			// The four state objects are shared with other, so a colour set on either style shows
			// on both; in Unity a copied style has its own states.
			normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
		}

		public static GUIStyle none { get { return new GUIStyle("none"); } }

		public float lineHeight { get { return fontSize > 0 ? fontSize * 1.2f : 16f; } }

		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			Draw(position, new GUIContent(text), isHover, isActive, on, hasKeyboardFocus);
		}

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			// The hover, active and focus flags are ignored, and only on is noted, whereas Unity
			// uses them to choose which state's background and text colour to draw.
			if (Event.current.type == EventType.Repaint) GUI.Record("Style", position, content, on ? "on" : null);
		}

		public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			Draw(position, GUIContent.none, isHover, isActive, on, hasKeyboardFocus);
		}

		/// <summary>
		/// The result is always one line height, whatever the content and width; Unity measures the
		/// content and wraps text to the width.
		/// </summary>
		public float CalcHeight(GUIContent content, float width) { return lineHeight; }

		public override string ToString() { return name; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle("box"), label = new GUIStyle("label"), button = new GUIStyle("button"), textField = new GUIStyle("textfield"),
			textArea = new GUIStyle("textarea"), toggle = new GUIStyle("toggle"), window = new GUIStyle("window"),
			horizontalSlider = new GUIStyle("horizontalslider"), horizontalSliderThumb = new GUIStyle("horizontalsliderthumb"),
			verticalScrollbar = new GUIStyle("verticalscrollbar"), horizontalScrollbar = new GUIStyle("horizontalscrollbar");
		public GUIStyle verticalScrollbarThumb = new GUIStyle("verticalscrollbarthumb"), verticalScrollbarUpButton = new GUIStyle("verticalscrollbarupbutton"),
			verticalScrollbarDownButton = new GUIStyle("verticalscrollbardownbutton");
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextClipping { Overflow, Clip }
	public enum FocusType { Native, Keyboard, Passive }
}
