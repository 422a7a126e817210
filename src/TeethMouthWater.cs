using UnityEngine;

/// <summary>
/// Mouth water effects for one animal type, played on request.
/// </summary>
public class TeethMouthWater : MonoBehaviour {

	public AnimalType animalType;
	
	private ParticleSystem mouthWaterParticles;
	
	private AudioSource waterSound;
	
	void Start () 
	{
		mouthWaterParticles = GetComponentInChildren<ParticleSystem>();
		waterSound = transform.FindChild("WaterSound").audio;
	}
	
	/// <summary>
	/// Plays the mouth water particles.
	/// </summary>
	public void PlayMouthWaterParticles()
	{
		mouthWaterParticles.Play ();
	}
	
	/// <summary>
	/// Plays the mouth water sound.
	/// </summary>
	public void PlayMouthWaterSound()
	{
		Debug.Log ("sound");
		waterSound.Play ();
	}
}
