// Stand-in for the Unity engine: Time (frame clock driven by EngineHost.Frame) and Screen (size set by
// the host). Written for this project; a plain stand-in, not a rebuilt engine.
namespace UnityEngine {
	public static class Time {
		static float scale = 1f;

		// kept in double so that many frames add up without drift
		static double scaled, unscaled;
		public static float time { get { return (float)scaled; } }
		public static float deltaTime { get { return EngineHost.FrameTime * scale; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; private set; }
		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		// dt = frame time x timeScale; scaled time advances by dt, real time by the frame time.
		internal static void BeginFrame () {
			frameCount++;
			scaled += deltaTime;
			unscaled += unscaledDeltaTime;
		}

		internal static void ResetClock () {
			scale = 1f;
			scaled = unscaled = 0;
			frameCount = 0;
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}
}
