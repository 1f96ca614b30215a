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

		var padding = 10f;
		var boxRect = new Rect(rect.x - padding, rect.y - padding, rect.width + 2f * padding, rect.height + padding);
		GUI.Box(boxRect, string.Empty);

		var labelRect = new Rect(rect.x + 4, rect.y + 4, rect.width - 8, 20f);
		GUI.Label(labelRect, "Script:");
		var areaHeight = (rect.height - 40f - 24f) * 0.5f;
		var areaRect = new Rect(labelRect.x, labelRect.y + labelRect.height + 4, labelRect.width, areaHeight);
		script = GUI.TextArea(areaRect, script);
		var evalbutton = new Rect(areaRect.x + areaRect.width - 80f, areaRect.y + areaRect.height + 4f, 80f, 20f);
		if (GUI.Button(evalbutton, "Evaluate")) {
			Evaluate();
		}

		labelRect.y = areaRect.y + areaRect.height + 8f;
		GUI.Label(labelRect, "Output:");
		// Greys the output area while a request is still running.
		GUI.enabled = req == null;
		areaRect.y = labelRect.y + labelRect.height + 4f;
		GUI.TextArea(areaRect, output);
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
