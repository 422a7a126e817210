// Stand-in for the engine's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent):
// clips are timelines with a length and events; no pose is computed. A state plays forward to its clip's
// end, then stops (or, ClampForever, stays there playing); events are sent to the animated object, with
// their stringParameter, when play passes their time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip() { }
		/// <summary>Host/test side: the clip's duration in seconds.</summary>
		public float length { get; set; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal float t;
		internal bool fresh;         // events at the current time still fire
		internal int stamp;          // bumped by outside changes, so an event handler's change is not overwritten
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get { return t; } set { t = value; fresh = true; stamp++; } }
		public float normalizedTime {
			get { return length > 0f ? t / length : 0f; }
			set { time = value * length; }
		}
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public bool playAutomatically = true;

		/// <summary>The default clip; setting it also adds a state under the clip's name.</summary>
		public AnimationClip clip {
			get { return defaultClip; }
			set { defaultClip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); }
		}
		public AnimationState this[string name] { get { return Find(name); } }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		AnimationState Find(string name) { return states.FirstOrDefault(s => s.name == name); }

		public void AddClip(AnimationClip clip, string newName)
		{
			var s = Find(newName);
			if (s == null) { s = new AnimationState { name = newName }; states.Add(s); }
			s.clip = clip;
		}

		public bool Play() { return defaultClip != null && Play(defaultClip.name); }
		/// <summary>Plays that state and stops the others.</summary>
		public bool Play(string animation)
		{
			var s = Find(animation);
			if (s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var o in states)
				if (o != s && o.enabled) StopState(o);
			if (!s.enabled) {   // a state already playing is not restarted
				s.enabled = true; s.fresh = true; s.stamp++;
			}
			return true;
		}
		/// <summary>No blending here: the target plays at once and the others stop.</summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (var s in states) StopState(s); }
		static void StopState(AnimationState s) { s.enabled = false; s.t = 0f; s.stamp++; }
		public bool IsPlaying(string name) { var s = Find(name); return s != null && s.enabled; }
		/// <summary>Applies the current times; there is no pose to apply, so nothing happens.</summary>
		public void Sample() { }

		protected internal override void EngineEnable() { if (playAutomatically && defaultClip != null) Play(); }

		protected internal override void OnInstantiated()
		{
			states = states.Select(s => s.Copy()).ToList();
		}

		protected internal override void EngineUpdate(float dt)
		{
			foreach (var s in states.ToList())   // a handler may add a clip
				if (s.enabled) Advance(s, dt);
		}

		void Advance(AnimationState s, float dt)
		{
			float rem = Math.Abs(dt * s.speed);
			if (rem == 0f) return;   // speed 0 holds the pose, still playing
			bool incl = s.fresh; s.fresh = false;
			float from = s.t, end = s.length;
			if (rem < Math.Abs(end - from)) {
				s.t = from + rem;
				Fire(s, from, s.t, incl);
				return;
			}
			s.t = end;
			if (Fire(s, from, end, incl) && s.wrapMode != WrapMode.ClampForever) StopState(s);   // ClampForever stays at the end, playing
		}

		/// <summary>Sends the clip's events between from and to (both ends when incl, else from excluded).
		/// Returns false when a receiver changed this state meanwhile.</summary>
		bool Fire(AnimationState s, float from, float to, bool incl)
		{
			if (s.clip == null) return true;
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			var due = s.clip.events.Where(e => e.time >= lo && e.time <= hi && (incl || e.time != from)).OrderBy(e => e.time).ToList();
			if (to < from) due.Reverse();
			int stamp = s.stamp;
			foreach (var e in due) {
				if (this == null || !s.enabled || s.stamp != stamp) return false;
				SendMessage(e.functionName, e.stringParameter);
			}
			return s.enabled && s.stamp == stamp;
		}
	}
}
