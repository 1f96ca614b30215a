// Stand-in for UnityEngine.Debug: each log call prints one tagged line to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		/// Lines are drawn in the editor's scene view only; a player build draws none.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void Log(object message) { EngineHost.WriteLog("[Log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.WriteLog("[Warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.WriteLog("[Error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.WriteLog("[Exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim()); }
		public static void Break() {}
	}
}
