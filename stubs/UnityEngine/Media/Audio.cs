// Stand-in for the engine's audio (AudioSource, AudioClip): no sound is made; a source
// "plays" for its clip's length, as the frame step advances its time.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }
		/// <summary>Host/test side: a clip of that name and duration.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float time, delay;
		List<float> oneShots = new List<float>();   // remaining seconds of each PlayOneShot

		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		public void Play()
		{
			if (clip == null) return;
			time = 0f; playing = true; delay = 0f;
		}
		public void PlayDelayed(float delay) { Play(); if (playing) this.delay = delay; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) oneShots.Add(clip.length); }
		public void Stop() { playing = false; time = 0f; delay = 0f; oneShots.Clear(); }

		protected internal override void EngineEnable() { if (playOnAwake) Play(); }

		protected internal override void OnInstantiated() { oneShots = new List<float>(oneShots); }

		protected internal override void EngineUpdate(float dt)
		{
			for (int i = oneShots.Count - 1; i >= 0; i--)
				if ((oneShots[i] -= dt) <= 0f) oneShots.RemoveAt(i);
			if (!playing) return;
			if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
			time += dt;
			float len = clip != null ? clip.length : 0f;
			if (time < len) return;
			if (loop && len > 0f) time %= len;
			else { playing = false; time = 0f; }
		}
	}
}
