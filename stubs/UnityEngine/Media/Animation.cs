// Stand-in for the engine's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent):
// clips are timelines with a length, a wrap mode and events; no pose is computed. Events are sent to the
// animated object when play passes their time, forward or backward.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public AnimationState animationState;
		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public AnimationClip() { }
		/// <summary>Host/test side: the clip's duration in seconds.</summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events {
			get { return eventList.Select(e => e.Copy()).ToArray(); }
			set { eventList.Clear(); if (value != null) foreach (var e in value) AddEvent(e); }
		}
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt.Copy()); }
		internal List<AnimationEvent> Events { get { return eventList; } }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal float t;
		internal bool fresh, back;   // fresh: events at the current time still fire; back: ping-pong return leg
		internal int stamp;          // bumped by outside changes, so an event handler's change is not overwritten
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get { return t; } set { t = value; fresh = true; stamp++; } }
		public float normalizedTime {
			get { return length > 0f ? t / length : 0f; }
			set { time = value * length; }
		}
		internal WrapMode Mode {
			get {
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return owner != null ? owner.wrapMode : WrapMode.Once;
			}
		}
		internal AnimationState Copy(Animation o) { var s = (AnimationState)MemberwiseClone(); s.owner = o; return s; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public bool animatePhysics;

		/// <summary>The default clip; setting it also adds a state under the clip's name.</summary>
		public AnimationClip clip {
			get { return defaultClip; }
			set { defaultClip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); }
		}
		public AnimationState this[string name] { get { return Find(name); } }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }

		AnimationState Find(string name) { return states.FirstOrDefault(s => s.name == name); }

		public void AddClip(AnimationClip clip, string newName)
		{
			var s = Find(newName);
			if (s == null) { s = new AnimationState { name = newName, owner = this }; states.Add(s); }
			s.clip = clip;
		}
		public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return defaultClip != null && Play(defaultClip.name, mode); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = Find(animation);
			if (s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var o in states)
				if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
			if (!s.enabled) {   // a state already playing is not restarted
				s.enabled = true; s.fresh = true; s.back = false; s.stamp++;
				if (s.speed < 0f && s.t <= 0f) s.t = s.length;
			}
			return true;
		}
		/// <summary>No blending here: the target plays at once and the others stop.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}
		public void Stop() { foreach (var s in states) StopState(s); }
		public void Stop(string name) { var s = Find(name); if (s != null) StopState(s); }
		static void StopState(AnimationState s) { s.enabled = false; s.t = 0f; s.back = false; s.stamp++; }
		public void Rewind() { foreach (var s in states) s.time = 0f; }
		public void Rewind(string name) { var s = Find(name); if (s != null) s.time = 0f; }
		public bool IsPlaying(string name) { var s = Find(name); return s != null && s.enabled; }
		/// <summary>Applies the current times; there is no pose to apply, so nothing happens.</summary>
		public void Sample() { }

		protected internal override void EngineAwake() { if (playAutomatically && defaultClip != null) Play(); }

		protected internal override void OnInstantiated()
		{
			states = states.Select(s => s.Copy(this)).ToList();
		}

		protected internal override void EngineUpdate(float dt)
		{
			foreach (var s in states.ToList())
				if (s.enabled && states.Contains(s)) Advance(s, dt);
		}

		void Advance(AnimationState s, float dt)
		{
			float len = s.length, rem = Math.Abs(dt * s.speed);
			if (rem == 0f) return;   // speed 0 holds the pose, still playing
			int dir = (s.speed > 0f) == !s.back ? 1 : -1;
			var mode = s.Mode;
			for (int guard = 0; guard < 10000; guard++) {
				bool incl = s.fresh; s.fresh = false;
				float from = s.t, end = dir > 0 ? len : 0f, room = Math.Abs(end - from);
				if (rem < room) {
					s.t = from + dir * rem;
					Fire(s, from, s.t, incl);
					return;
				}
				s.t = end; rem -= room;
				if (!Fire(s, from, end, incl)) return;
				switch (mode) {
					case WrapMode.ClampForever: return;   // stays at the end, playing
					case WrapMode.Loop:
						if (len <= 0f) return;
						s.t = dir > 0 ? 0f : len; s.fresh = true;
						break;
					case WrapMode.PingPong:
						if (len <= 0f) return;
						s.back = !s.back; dir = -dir;
						break;
					default: StopState(s); return;
				}
			}
		}

		/// <summary>Sends the clip's events between from and to (both ends when incl, else from excluded).
		/// Returns false when a receiver changed this state meanwhile.</summary>
		bool Fire(AnimationState s, float from, float to, bool incl)
		{
			if (s.clip == null) return true;
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			var due = s.clip.Events.Where(e => e.time >= lo && e.time <= hi && (incl || e.time != from)).OrderBy(e => e.time).ToList();
			if (to < from) due.Reverse();
			int stamp = s.stamp;
			foreach (var e in due) {
				if (this == null || !s.enabled || s.stamp != stamp) return false;
				Send(e, s);
			}
			return s.enabled && s.stamp == stamp;
		}

		void Send(AnimationEvent e, AnimationState s)
		{
			object arg = e.stringParameter ?? "";
			foreach (var mb in GetComponents<MonoBehaviour>()) {
				var p = Receiver(mb.GetType(), e.functionName);
				if (p == null) continue;
				if (p == typeof(float)) arg = e.floatParameter;
				else if (p == typeof(int)) arg = e.intParameter;
				else if (p == typeof(AnimationEvent)) { var c = e.Copy(); c.animationState = s; arg = c; }
				else if (typeof(Object).IsAssignableFrom(p)) arg = e.objectReferenceParameter;
				break;
			}
			SendMessage(e.functionName, arg);
		}

		/// <summary>Type of the single parameter of the first method with that name (null: none takes one).</summary>
		static Type Receiver(Type t, string name)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(f))
					if (m.Name == name && m.GetParameters().Length == 1) return m.GetParameters()[0].ParameterType;
			return null;
		}
	}
}
