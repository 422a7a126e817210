/*
 * Plays the particle system on this object and stops it once the given duration has passed. Play
 * sets a counter to -duration, and Update counts it up to 0.
 */
using UnityEngine;

public class WashingMachineParticleEffectController : MonoBehaviour
{
	private float showingTime;
	private float accShowingTime;
	
	public bool looping = true;
	
	public void Play(float duration)
	{
		showingTime = duration;
		accShowingTime = -duration;
		
		gameObject.GetComponent<ParticleSystem>().Play();
	}
	
	// Use this for initialization
	void Start ()
	{
		accShowingTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (accShowingTime < 0)
		{
			accShowingTime += Time.deltaTime;
			// Stop runs once: after Play(2) the counter starts at -2, crosses 0 after 2 seconds,
			// and then stays idle. A duration of 0 or less never triggers Stop.
			if (accShowingTime >= 0)
			{
				gameObject.GetComponent<ParticleSystem>().Stop();
			}
		}
		
	}
}
