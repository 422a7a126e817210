// Stand-in for the engine's Debug: messages go to Host.Log.
using System;

namespace UnityEngine {
	public static class Debug {
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Log?.Invoke(Text(message)); }
		/// <summary>
		/// The log level reaches the host only as a text prefix, not as a separate log type as in
		/// Unity.
		/// </summary>
		public static void LogWarning(object message) { Host.Log?.Invoke("Warning: " + Text(message)); }
		public static void LogError(object message) { Host.Log?.Invoke("Error: " + Text(message)); }
		public static void LogException(Exception e) { Host.Log?.Invoke("Exception: " + e); }
	}
}
