// Stand-in for the engine's Resources, TextAsset and PlayerPrefs: assets registered by the host, else .txt files under
// the Resources/ folder beside the program (as TextAsset), else a blank asset; preferences kept in a file in the host's folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();   // files and blanks, per path and type

		public static Object Load(string path) { return Load(path, null); }
		// An untyped load of a missing asset gives null (the caller casts it to what it expects).
		public static Object Load(string path, Type type) {
			Object o;
			if (registered.TryGetValue(path, out o) && (type == null || type.IsInstanceOfType(o))) return o;
			string key = path + "|" + type;
			if (loaded.TryGetValue(key, out o) && o) return o;
			if (type == null || type.IsAssignableFrom(typeof(TextAsset))) {
				// Only .txt files are found in this stub; Unity also loads other text files, such
				// as .json, .xml and .bytes, as TextAsset.
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file)) o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			// A missing asset of a concrete type is created blank in this stub; Unity's
			// Resources.Load returns null for a missing asset.
			if (o == null && type != null && !type.IsAbstract) {
				o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(path);
			}
			if (o != null) loaded[key] = o;
			return o;
		}
		internal static void Clear() { registered.Clear(); loaded.Clear(); }
		/// <summary>
		/// Nothing is unloaded in this stub, and the operation is done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class PlayerPrefsException : Exception {
		public PlayerPrefsException(string message) : base(message) {}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();   // value prefixed by its type: s, i
		static string file;

		internal static void Load(string folder) {
			values.Clear();
			file = folder == null ? null : Path.Combine(folder, "prefs.txt");
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
		static void Write() {
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else b.Append(c);
			}
			return b.ToString();
		}
		/// <summary>
		/// Each set writes the file at once in this stub; Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string typed) { values[key] = typed; Write(); }
		static string Get(string key, char type) {
			string v;
			return values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
		}

		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { Write(); }
	}
}
