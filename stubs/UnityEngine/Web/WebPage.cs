// Stand-in for the web page that hosts the game: runs Application.ExternalEval/ExternalCall scripts in Jint; the
// page's GetUnity().SendMessage(go, fn, msg) reaches the GameObject on the next frame, as a browser answers later.
using System;
using System.Collections.Generic;
using Jint;

namespace UnityEngine
{
	public static class WebPage
	{
		const string PAGE_SCRIPT =
			"function GetUnity() { return unity; }\n" +
			"function sendInitVariables(gameObjectName, method) { GetUnity().SendMessage(gameObjectName, method, pageParameters); }";

		/// The page's parameters, as a query string ("a=1&b=two").
		public static string parameters = "";

		static Engine engine;
		static List<(string go, string method, object value)> messages = new List<(string, string, object)>();

		public class Unity
		{
			public void SendMessage(string gameObjectName, string methodName, object value)
			{
				messages.Add((gameObjectName, methodName, value is double d ? (float)d : value));
			}
		}

		static Engine Page()
		{
			if (engine == null)
			{
				engine = new Engine();
				engine.SetValue("unity", new Unity());
				engine.SetValue("pageParameters", parameters);
				engine.Execute(PAGE_SCRIPT);
			}
			return engine;
		}

		internal static void Eval(string script) { Run(() => Page().Execute(script)); }

		internal static void Call(string functionName, object[] args) { Run(() => Page().Invoke(functionName, args)); }

		static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				EngineHost.WriteLog("[Page] Uncaught " + (e is Jint.Runtime.JavaScriptException js ? js.Error.ToString() : e.Message));
			}
		}

		/// Delivers the messages the page sent before this frame.
		internal static void Deliver()
		{
			var due = messages.ToArray();
			messages.Clear();
			foreach ((string go, string method, object value) m in due)
			{
				GameObject target = GameObject.Find(m.go);
				if (target == null)
				{
					Debug.LogError("SendMessage: object " + m.go + " not found!");
					continue;
				}
				try { target.SendMessage(m.method, m.value); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void Reset()
		{
			engine = null;
			messages.Clear();
			parameters = "";
		}
	}
}
