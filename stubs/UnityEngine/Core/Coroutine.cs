// Stand-in for the engine's coroutines: yield null/0 (next frame) and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		static readonly List<Coroutine> running = new List<Coroutine>();
		MonoBehaviour owner;
		IEnumerator routine;
		bool done;
		object wait;
		int frame;
		double until;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			c.Advance();
			return c;
		}

		void Advance() {
			bool more;
			try { more = routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w) until = Time.now + w.seconds;
		}

		bool Ready() {
			// Any other yielded value, a Coroutine included, resumes on the next frame in this
			// stub; Unity waits for a yielded Coroutine to finish.
			return wait is WaitForSeconds ? Time.now >= until - 1e-5 : Time.frameCount > frame;
		}

		internal static void RunAll() {
			foreach (Coroutine c in running.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready()) c.Advance();
			}
			running.RemoveAll(c => c.done);
		}

		internal static void StopAll(MonoBehaviour owner) { foreach (Coroutine c in running) if (c.owner == owner) c.done = true; }
		internal static void Clear() { running.Clear(); }
	}
}
