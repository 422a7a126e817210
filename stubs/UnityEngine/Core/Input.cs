// Stand-in for the engine's Input: touches and keys queued by the host, applied one event per finger/key per frame;
// the mouse (button 0, mousePosition) mirrors finger 0; of the keys only releases are read (GetKeyUp).
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Only two key codes exist in this stub; Unity's KeyCode names every key and mouse or joystick
	/// button.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input {
		internal struct Event { public int kind, id; public Vector2 pos; }   // kind: 0 down, 1 move, 2 up, 3 key down, 4 key up
		internal static readonly List<Event> queue = new List<Event>();
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Vector3 mouse;
		static bool mouseHeld, mouseDown, mouseUp;

		/// <summary>
		/// The flag is kept but ignored: every queued finger is still reported, whereas Unity
		/// reports a single touch when it is false.
		/// </summary>
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Count; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Buttons other than 0 always read false in this stub; Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void Reset() {
			queue.Clear(); current.Clear(); up.Clear();
			mouse = Vector3.zero;
			mouseHeld = mouseDown = mouseUp = false;
			multiTouchEnabled = true;
		}

		internal static void NewFrame() {
			current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int k = 0; k < current.Count; k++) {
				Touch t = current[k];
				t.phase = TouchPhase.Stationary;
				current[k] = t;
			}
			up.Clear();
			var changed = new HashSet<int>();
			int i = 0;
			for (; i < queue.Count; i++) {
				Event e = queue[i];
				int key = e.kind <= 2 ? e.id : -1 - e.id;
				if (!changed.Add(key)) break;   // one event per finger and key per frame; the rest waits
				if (e.kind >= 3) {
					if (e.kind == 4) up.Add((KeyCode)e.id);
					continue;
				}
				int idx = current.FindIndex(x => x.fingerId == e.id);
				if (e.kind == 0) {
					if (idx >= 0) current.RemoveAt(idx);
					current.Add(new Touch { fingerId = e.id, position = e.pos, phase = TouchPhase.Began });
				} else if (idx >= 0) {
					Touch t = current[idx];
					t.position = e.pos;
					t.phase = e.kind == 1 ? TouchPhase.Moved : TouchPhase.Ended;
					current[idx] = t;
				}
			}
			queue.RemoveRange(0, i);
			int f0 = current.FindIndex(x => x.fingerId == 0);
			mouseDown = mouseUp = false;
			if (f0 >= 0) {
				Touch t = current[f0];
				mouse = new Vector3(t.position.x, t.position.y, 0f);
				mouseDown = t.phase == TouchPhase.Began;
				mouseUp = t.phase == TouchPhase.Ended;
				mouseHeld = !mouseUp;
			} else mouseHeld = false;
		}
	}
}
