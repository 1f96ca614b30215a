/*
 * Gives testers a console that sends the typed script as a RawJSRequest and shows the returned
 * string. The behaviour starts disabled, so OnGUI draws nothing. The Run coroutine keeps running
 * while the behaviour is disabled, and it shows or hides the console when a toggle key is pressed.
 * This happens only after the config file allows it.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;


public class JSConsole: MonoBehaviour
{
    RawJSRequest req;
	public string configFile = "config.json.txt";
	public KeyCode[] toggleKeys = new [] { KeyCode.BackQuote };
	string script = string.Empty;
	string output = string.Empty;

	void Awake()
	{
		enabled = false;
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		var cfg = new SimpleConfigReader(configFile);
		yield return cfg.WaitForData(null);
		// A missing allow_console key reads as false, which leaves the console off for good.
		if (!cfg.data.Read<bool>("allow_console", false)) {
			Debug.Log("Console disabled.");
			yield break;
		}
		while (true) {
			foreach (var t in toggleKeys) {
				if (Input.GetKeyDown(t))
				    enabled = !enabled;
			}

			if (enabled && Input.GetKeyDown(KeyCode.Return)) {
				// Plain Enter is left for typing new lines; Shift+Enter evaluates.
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
					Evaluate();
			}

			yield return null;
		}
	}

	void OnGUI()
	{
		// The height is half the screen, kept within 200 to 450: at 1080 pixels it becomes 450,
		// and each text area gets (450-64)*0.5 = 193.
		var rect = new Rect(0, 0, Screen.width, Mathf.Clamp(Screen.height * 0.5f, 200f, 450f));

		var p = 10f;
		var rect2 = new Rect(rect.x - p, rect.y - p, rect.width + 2f * p, rect.height + p);
		GUI.Box(rect2, string.Empty);

		var r = new Rect(rect.x + 4, rect.y + 4, rect.width - 8, 20f);
		GUI.Label(r, "Script:");
		var h = (rect.height - 40f - 24f) * 0.5f;
		var r2 = new Rect(r.x, r.y + r.height + 4, r.width, h);
		script = GUI.TextArea(r2, script);
		var evalbutton = new Rect(r2.x + r2.width - 80f, r2.y + r2.height + 4f, 80f, 20f);
		if (GUI.Button(evalbutton, "Evaluate")) {
			Evaluate();
		}

		r.y = r2.y + r2.height + 8f;
		GUI.Label(r, "Output:");
		// Greys the output area while a request is still running.
		GUI.enabled = req == null;
		r2.y = r.y + r.height + 4f;
		GUI.TextArea(r2, output);
	}

	public void Evaluate()
	{
		// Only one request runs at a time; a pending one is cancelled before the new script is
		// sent.
		if (req != null)
			req.Cancel();
		req = new RawJSRequest(script);
		req.onComplete += (Request<string> rq) => {
            output = rq.result;
			req = null;
		};
		req.Start();
	}
}
