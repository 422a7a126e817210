/*
 * Wraps this object's particle system for the water rings. After each Play, Update copies
 * subParticle's current particles into a 100-slot buffer, and LateUpdate writes them back once, so
 * the sub-particles end that frame as they were read in Update. Stop cancels a pending write-back.
 */
using UnityEngine;

public class SinkWaterRings : MonoBehaviour {
	public ParticleSystem subParticle;

	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];
	private int particleCount;
	private bool isPlayForFirstFrame = true;
	 public void Play()
	{
		isPlayForFirstFrame = true;
		gameObject.particleSystem.Play(true);
	}
	
	public bool IsPlaying()
	{
		return gameObject.particleSystem.isPlaying;
	}
	
	public void Stop()
	{
		isPlayForFirstFrame = false;
		gameObject.particleSystem.Stop(true);
	}

	public void StopAndClear()
	{
		gameObject.particleSystem.Stop();
		gameObject.particleSystem.Clear();
	}

	public void UpdatePosition(Vector3 pos)
	{
		transform.position = pos;
	}

	void Update()
	{
		if (isPlayForFirstFrame)
		{
			particleCount = subParticle.GetParticles(particles);
		}
	}
	void LateUpdate()
	{
		if (isPlayForFirstFrame)
		{
			isPlayForFirstFrame = false;
			subParticle.SetParticles(particles, particleCount);
		}
	}

}
