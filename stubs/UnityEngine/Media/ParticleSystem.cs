// Stand-in for the engine's ParticleSystem (Shuriken): play/stop/emit state and a particle array whose
// particles age out; nothing is drawn, and a particle keeps only its remaining lifetime (nothing reads more).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			internal float lifetime;
		}

		// The engine's defaults (the scripts change none): 5 s lifetime, 10 particles a second, at most 1000.
		const float startLifetime = 5f, emissionRate = 10f;
		const int maxParticles = 1000;
		List<Particle> particles = new List<Particle>();
		bool playing;
		float toEmit;

		public bool isPlaying { get { return playing; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
		public void Play(bool withChildren = true)
		{
			foreach (var p in Systems(withChildren)) {
				if (!p.playing) p.toEmit = 0f;
				p.playing = true;
			}
		}
		/// <summary>Stops emitting; the living particles age out.</summary>
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
		public void Clear(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.particles.Clear(); }

		public void Emit(int count)
		{
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle { lifetime = startLifetime });
		}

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

		protected internal override void EngineEnable() { Play(false); }

		protected internal override void OnInstantiated() { particles = new List<Particle>(particles); }

		protected internal override void EngineUpdate(float dt)
		{
			for (int i = particles.Count - 1; i >= 0; i--) {
				var p = particles[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) particles.RemoveAt(i);
				else particles[i] = p;
			}
			if (!playing) return;
			toEmit += emissionRate * dt;
			int n = (int)toEmit;
			toEmit -= n;
			if (n > 0) Emit(n);
		}
	}
}
