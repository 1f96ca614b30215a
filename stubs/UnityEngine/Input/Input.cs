// Stand-in for UnityEngine.Input, fed by the player's typed commands (mouse, keys, axes).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Event> events = new List<Event>();

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		/// A desktop has no accelerometer: no readings arrive.
		public static AccelerationEvent[] accelerationEvents { get { return new AccelerationEvent[0]; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis that was never set reads 0 here, while Unity throws for an axis name that is not
		/// set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// This gives the same value as GetAxis; in Unity, GetAxis smooths keyboard axes and
		/// GetAxisRaw does not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		internal static void Press(KeyCode key, char character)
		{
			if (held.Add(key)) down.Add(key);
			Event e = key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? new Event(EventType.MouseDown) { button = key - KeyCode.Mouse0 } : new Event(EventType.KeyDown) { keyCode = key, character = character };
			events.Add(e);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
			events.Add(key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? new Event(EventType.MouseUp) { button = key - KeyCode.Mouse0 } : new Event(EventType.KeyUp) { keyCode = key });
		}

		internal static void Type(char c) { events.Add(new Event(EventType.KeyDown) { character = c }); }

		internal static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			events.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public char character;
		public int button;
		internal Vector2 rawMousePosition;

		public Event() {}
		public Event(EventType type) { this.type = type; }

		/// <summary>
		/// This always holds an event, starting as Layout, whereas Unity's Event.current is null
		/// outside OnGUI.
		/// </summary>
		public static Event current { get; internal set; } = new Event(EventType.Layout);

		public Vector2 mousePosition { get { return GUI.ToGUISpace(rawMousePosition); } set { rawMousePosition = value; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

		public void Use() { type = EventType.Used; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
}
