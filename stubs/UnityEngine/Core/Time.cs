// Stand-in for the engine's Time and Screen: the host's frame step sets the clock; the host (or a test) sets the screen size.
namespace UnityEngine {
	public static class Time {
		internal static double now;   // Time.time kept in double so that waits do not drift
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt) {
			frameCount++;
			deltaTime = dt;
			now += dt;
		}
		internal static void Reset() {
			now = 0; deltaTime = 0; frameCount = 0;
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}
}
