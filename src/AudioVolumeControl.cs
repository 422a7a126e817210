using UnityEngine;

/// <summary>
/// Keeps its AudioSource at maxVolume times its relative volume times the game's sound or music
/// volume, and fades the relative volume in and out.
/// </summary>
public class AudioVolumeControl : MonoBehaviour
{
	private static float soundVolume = 1;
	private static float musicVolume = 1;
	
	public bool isMusic;
	public float maxVolume = 1;
	
	private float relativeVolume = 1;
	// Relative volume per second; negative while fading out.
	private float fadeSpeed;
	private bool destroyWhenSilent;
	
	public static void SetSoundVolume(float volume)
	{
		soundVolume = volume;
	}
	
	public static void SetMusicVolume(float volume)
	{
		musicVolume = volume;
	}
	
	public void SetRelativeVolume(float volume)
	{
		relativeVolume = volume;
		fadeSpeed = 0;
		ApplyVolume();
	}
	
	public void FadeIn(float duration)
	{
		fadeSpeed = 1 / duration;
	}
	
	public void FadeOut(float duration, bool destroy)
	{
		fadeSpeed = -1 / duration;
		destroyWhenSilent = destroy;
	}
	
	void Update()
	{
		if(fadeSpeed != 0)
		{
			relativeVolume = Mathf.Clamp01(relativeVolume + fadeSpeed * Time.deltaTime);
			if(relativeVolume == 0 || relativeVolume == 1)
			{
				if(relativeVolume == 0 && destroyWhenSilent)
				{
					Destroy(gameObject);
				}
				fadeSpeed = 0;
			}
		}
		ApplyVolume();
	}
	
	void ApplyVolume()
	{
		audio.volume = maxVolume * relativeVolume * (isMusic ? musicVolume : soundVolume);
	}
}
