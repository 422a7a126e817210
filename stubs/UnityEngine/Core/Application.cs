// Stand-in for the engine's Application, AsyncOperation, SystemInfo and LayerMask: platform answers come from Host,
// the language is English; scene loads are queued for the end of the frame and built from the host's scene table.
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public static class Application {
		public static bool isEditor { get { return Host.IsEditor; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return Host.pendingLevel != null; } }
		public static void Quit() { Debug.Log("Application.Quit"); }

		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name) {
			var op = new AsyncOperation();
			Host.pendingLevel = name;
			Host.pendingLevelOps.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			var op = new AsyncOperation();
			Host.pendingAdditiveLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return "5f3c9a27e1b84d06a2c7f0e19b4d8c31"; } }
	}

	public struct LayerMask {
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// Layers named by the scripts get numbers from 8 on, in the order first asked.
		public static int NameToLayer(string layerName) {
			int i = names.IndexOf(layerName);
			if (i < 0 && names.Count < 32) { names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}
}
