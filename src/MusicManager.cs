/*
 * Crossfades looping background music: each new clip gets its own persistent object that fades in
 * while those already playing fade out, and the list keeps only the newest one. Scene names become
 * clip names through an optional supplier, and StartMusicFor plays nothing until that supplier is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager {
	static List<GameObject> activeMusic = null;
	static MusicClipNameSupplier clipSupplier = null;
	public static float maxVolume = 1;

	private static float FadeDuration = 3;

	public static void SetClipNameSupplier(MusicClipNameSupplier supplier) {
		clipSupplier = supplier;
	}

	public static void StartMusicFor(string sceneName) {
		if (activeMusic == null) {
			activeMusic = new List<GameObject>();
		}
		if (clipSupplier != null) {
			string clipName = clipSupplier(sceneName);
			PlayClip(clipName);
		}
	}

	public static void PlayClip(string clipName) {
		if (activeMusic == null) {
			activeMusic = new List<GameObject>();
		}
		AudioClip musicClip = Resources.Load("music/" + clipName) as AudioClip;
		
		GameObject musicObject = new GameObject("music");
		// Keeps the music object alive across scene loads, so playback continues after a scene
		// change.
		GameObject.DontDestroyOnLoad(musicObject);
		
		var musicSource = musicObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.clip = musicClip;
		musicSource.volume = 0.0f;
		musicSource.loop = true;
		musicSource.Play();
		
		AudioVolumeControl volCon = musicObject.AddComponent<AudioVolumeControl>();
		volCon.isMusic = true;
		volCon.maxVolume = MusicManager.maxVolume;
		volCon.SetRelativeVolume (0.0f);
		volCon.FadeIn (FadeDuration);

		// Fades out every older track before the list is cleared, so the new track is the only one
		// left tracked.
		activeMusic.ForEach ((music) => {
			music.GetComponent<AudioVolumeControl>().FadeOut(FadeDuration,true);
		});
		activeMusic.Clear ();
		activeMusic.Add (musicObject);
	}
}
