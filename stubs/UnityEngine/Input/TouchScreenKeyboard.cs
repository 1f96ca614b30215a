// Stand-in for UnityEngine.TouchScreenKeyboard: the on-screen keyboard takes the characters typed while it is
// open (Backspace deletes one); Return ends it as done, Escape as cancelled.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		string typed;
		int readFrame = -1;
		bool isDone, cancelled;

		TouchScreenKeyboard(string text) { typed = text ?? ""; }

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard(text); }

		void ReadInput()
		{
			if (readFrame == Time.frameCount || isDone || cancelled) return;
			readFrame = Time.frameCount;
			foreach (Event e in Input.events)
			{
				if (e.type != EventType.KeyDown) continue;
				if (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter) isDone = true;
				else if (e.keyCode == KeyCode.Escape) cancelled = true;
				else if (e.keyCode == KeyCode.Backspace) { if (typed.Length > 0) typed = typed.Substring(0, typed.Length - 1); }
				else if (e.character != '\0') typed += e.character;
				if (isDone || cancelled) break;
			}
		}

		public string text { get { ReadInput(); return typed; } set { typed = value ?? ""; } }
		public bool done { get { ReadInput(); return isDone; } }
		public bool wasCanceled { get { ReadInput(); return cancelled; } }
		public bool active { get { ReadInput(); return !isDone && !cancelled; } set { if (!value) isDone = true; } }
	}
}
