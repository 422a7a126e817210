// Stand-in for the engine's Debug: messages go to Host.Log; drawing is a no-op.
using System;

namespace UnityEngine {
	public static class Debug {
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Log?.Invoke(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Log?.Invoke("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Log?.Invoke("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Host.Log?.Invoke("Exception: " + e); }
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) {}
	}
}
