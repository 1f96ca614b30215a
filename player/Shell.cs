// The player's typed commands (see README): each moves the input stand-in and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// shown holds the control lines printed last, so each later command prints only what it added
	/// or removed.
	/// </summary>
	public class Shell
	{
		readonly TextWriter output;
		List<string> shown = new List<string>();

		public Shell(TextWriter output) { this.output = output; }

		/// <summary>
		/// Invariant culture, so "0.5" parses the same under any locale.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// Runs one command line; false ends the session.
		public bool Run(string line)
		{
			// The verb is split off at the first space and rest is split again; "hold Start Game
			// 2" gives parts [Start, Game, 2], so Find("Start Game") is pressed for 2 seconds.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Only these errors are caught; the message is printed and the session goes on, with
			// no change list.
			try
			{
				switch (words[0].ToLowerInvariant())
				{
					case "quit": return false;
					// screen, objects and unknown verbs return before the change list; every other
					// verb reaches the print below.
					case "screen": Print(GUI.lastRepaint, true); return true;
					case "objects": Objects(rest); return true;
					case "click": Press(Find(rest), 0f); break;
					case "clickat": Press(new Vector2(Number(parts[0]), Number(parts[1])), 0f); break;
					case "hold": Press(Find(string.Join(" ", parts.Take(parts.Length - 1))), Number(parts.Last())); break;
					case "type": Type(rest); break;
					// Press, step, release, step: two frames, so the game sees the key down and
					// then up.
					case "key": EngineHost.PressKey(Key(rest)); EngineHost.Step(); EngineHost.ReleaseKey(Key(rest)); EngineHost.Step(); break;
					case "keydown": EngineHost.PressKey(Key(rest)); EngineHost.Step(); break;
					case "keyup": EngineHost.ReleaseKey(Key(rest)); EngineHost.Step(); break;
					case "axis": EngineHost.SetAxis(parts[0], Number(parts[1])); EngineHost.Step(); break;
					case "wait": Wait(Number(rest)); break;
					default: output.WriteLine("unknown command: " + words[0]); return true;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException)
			{
				output.WriteLine("error: " + e.Message);
				return true;
			}
			Print(GUI.lastRepaint, false);
			// The session also ends when the game itself asked to quit.
			return !EngineHost.quitRequested;
		}

		static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		static Vector2 Find(string text)
		{
			// The last-drawn control whose text contains the words, ignoring case; none throws,
			// which Run catches.
			GUIControl c = GUI.lastRepaint.LastOrDefault(x => x.text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
			if (c == null) throw new InvalidOperationException("no control shows \"" + text + "\"");
			return c.rect.center;
		}

		static void Press(Vector2 guiPoint, float seconds)
		{
			EngineHost.SetMouse(guiPoint);
			EngineHost.PressKey(KeyCode.Mouse0);
			EngineHost.Step();
			if (seconds > 0) Wait(seconds);
			EngineHost.ReleaseKey(KeyCode.Mouse0);
			EngineHost.Step();
		}

		/// Runs frames for that much game time. While the game is connected to the relay, whose clock
		/// (PhotonNetwork.time) is the wall clock, each frame waits for its moment, as the engine's frames do.
		static void Wait(float seconds)
		{
			if (!PhotonNetwork.connected) { EngineHost.Run(seconds); return; }
			var clock = System.Diagnostics.Stopwatch.StartNew();
			// For example 1 second at a 0.02 delta gives 50 frames, and at least one frame always
			// runs; at frame 10 the target is 200 ms, minus what has elapsed.
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.unscaledDeltaTime));
			for (int frame = 1; frame <= frames && !EngineHost.quitRequested; frame++)
			{
				EngineHost.Step();
				int ahead = (int)(frame * Time.unscaledDeltaTime * 1000f - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
			}
		}

		static void Type(string text)
		{
			// Text, then Return pressed and released: three frames.
			EngineHost.TypeText(text);
			EngineHost.Step();
			EngineHost.PressKey(KeyCode.Return);
			EngineHost.Step();
			EngineHost.ReleaseKey(KeyCode.Return);
			EngineHost.Step();
		}

		void Objects(string filter)
		{
			// An empty filter matches every object, since IndexOf of an empty string is 0.
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (go.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 || go.tag.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
					output.WriteLine("{0} [{1}] ({2:0.##}, {3:0.##}, {4:0.##})", go.name, go.tag, go.transform.position.x, go.transform.position.y, go.transform.position.z);
		}

		/// Prints every control (all) or only what changed since the last print.
		public void Print(List<GUIControl> controls, bool all)
		{
			List<string> now = controls.Select(c => c.ToString()).ToList();
			if (all)
			{
				output.WriteLine("-- screen (" + Application.loadedLevelName + ") --");
				foreach (string s in now) output.WriteLine("  " + s);
			}
			else
			{
				output.WriteLine("-- changed (" + Application.loadedLevelName + ") --");
				// Except compares as sets, so duplicate control lines collapse in the change list.
				foreach (string s in shown.Except(now)) output.WriteLine("- " + s);
				foreach (string s in now.Except(shown)) output.WriteLine("+ " + s);
			}
			shown = now;
		}
	}
}
