// Stand-in for UnityEngine.Time: a fixed 1/60 s frame so runs repeat exactly; timeScale scales game time.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameDuration = 1f / 60f;
		static float _timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get { return frameDuration; } }
		/// Real time moves on within a frame too: by the GUI phase half a frame has passed.
		public static float realtimeSinceStartup { get { return unscaledTime + (inGUI ? frameDuration / 2 : 0f); } }
		internal static bool inGUI;
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Same as time here, while Unity's fixedTime moves in steps of fixedDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static int frameCount { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = Mathf.Max(0f, value); } }

		internal static void BeginFrame()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s scaled by timeScale, unlike Unity, where deltaTime
			// follows the measured frame time.
			deltaTime = frameDuration * _timeScale;
			time += deltaTime;
			unscaledTime += frameDuration;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = 0f;
			frameCount = 0;
			_timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
