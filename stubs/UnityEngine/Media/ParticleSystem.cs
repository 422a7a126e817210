// Stand-in for the engine's ParticleSystem (Shuriken): play/stop/emit state and a particle array that
// ages and moves each frame; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public Color32 color;
			public float size;
			public float rotation;
			public float angularVelocity;
			public float lifetime;
			public float startLifetime;
		}

		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startRotation;
		public Color startColor = new Color(1f, 1f, 1f, 1f);
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public float time;
		List<Particle> particles = new List<Particle>();
		bool playing, paused;
		float toEmit;

		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing && !paused; } }
		public int particleCount { get { return particles.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
		public void Play(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren)) {
				if (!p.playing && !p.paused) { p.time = 0f; p.toEmit = 0f; }
				p.playing = true; p.paused = false;
			}
		}
		/// <summary>Stops emitting; the living particles age out.</summary>
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = p.paused = false; }
		public void Pause(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren)) if (p.playing) { p.playing = false; p.paused = true; }
		}
		public void Clear(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.particles.Clear(); }

		public void Emit(int count)
		{
			var pos = transform.position;
			var vel = transform.forward * startSpeed;
			var c = startColor;
			var c32 = new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle {
					position = pos, velocity = vel, color = c32, size = startSize, rotation = startRotation,
					lifetime = startLifetime, startLifetime = startLifetime
				});
		}
		static byte B(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }

		public int GetParticles(Particle[] result)
		{
			int n = Math.Min(result.Length, particles.Count);
			particles.CopyTo(0, result, 0, n);
			return n;
		}
		public void SetParticles(Particle[] source, int size)
		{
			particles.Clear();
			for (int i = 0; i < size && i < source.Length; i++) particles.Add(source[i]);
		}

		protected internal override void EngineAwake() { if (playOnAwake) Play(false); }

		protected internal override void OnInstantiated() { particles = new List<Particle>(particles); }

		protected internal override void EngineUpdate(float dt)
		{
			if (paused) return;
			for (int i = particles.Count - 1; i >= 0; i--) {
				var p = particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) { particles.RemoveAt(i); continue; }
				p.position += p.velocity * dt;
				p.rotation += p.angularVelocity * dt;
				particles[i] = p;
			}
			if (!playing) return;
			time += dt;
			if (!loop && time >= duration) {   // a one-shot system ends after its duration
				time = duration; playing = false;
				return;
			}
			if (loop && duration > 0f) time %= duration;
			if (!enableEmission) return;
			toEmit += emissionRate * dt;
			int n = (int)toEmit;
			toEmit -= n;
			if (n > 0) Emit(n);
		}
	}
}
