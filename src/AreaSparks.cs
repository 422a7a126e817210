/*
 * Plays a child sound and particle system together, stops the particles after duration seconds,
 * and dispatches OnStartSparks and OnStopSparks around the effect.
 */
using UnityEngine;

public class AreaSparks : DispatchingMonoBehaviour
{
    private AudioSource sound;
	private ParticleSystem particles;
	
	public float duration = 3f;

    void Start()
	{
        sound = GetComponentInChildren<AudioSource>();
		particles = GetComponentInChildren<ParticleSystem>();
	}
	
	public void StartSparks()
	{
        if (sound.clip != null)
        {
            sound.Play();
        }

        particles.Play();

		InvokeStopSparks();

        DispatchMessage("OnStartSparks", this);
	}

	/// <summary>
	/// Cancelling any pending stop first makes the timer run from the latest start. A duration of
	/// zero or less leaves the particles running until StopSparks is called directly.
	/// </summary>
	private void InvokeStopSparks()
	{
		if(duration > 0)
        {
			CancelInvoke("StopSparks");
            Invoke("StopSparks", duration);
        }
	}

	public void StopSparks()
	{
		particles.Stop();
		
        DispatchMessage("OnStopSparks", this);
	}
}
