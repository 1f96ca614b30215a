// Stand-in for UnityEngine.Application: level loading through the player's scene table, platform facts, quitting.
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever system it runs on, unlike Unity, which reports
		/// the actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string persistentDataPath { get { return PlayerPrefs.folder; } }
		public static string dataPath { get { return System.AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
		public static void LoadLevel(int index) { EngineHost.RequestLevel(index); }

		public static void ExternalEval(string script) { WebPage.Eval(script); }
		/// There is no browser: the address is logged.
		public static void OpenURL(string url) { Debug.Log("Open URL " + url); }
		public static void ExternalCall(string functionName, params object[] args) { WebPage.Call(functionName, args); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17
	}
}
