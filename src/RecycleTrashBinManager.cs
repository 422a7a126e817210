/*
 * Slows the bin roll animation to 0.7 speed and relays OpenBin to its listeners, the
 * RecycleTrashBinScript objects. ToggleRollInSound flips the roll sound between playing and
 * stopped.
 */
using UnityEngine;

public class RecycleTrashBinManager : DispatchingMonoBehaviour {
	Animation binRollAnimation;
	AudioSource rollInSound;
	
	void Start () {
		binRollAnimation = GetComponent<Animation>();
		AnimationHelper.SetPlaySpeed(binRollAnimation, .7f);
		
		rollInSound = GameObject.Find("RollInSound").audio;
		
	}
	
	void OpenBin () {
		DispatchMessage("OpenBin", null);
	}
	
	void ToggleRollInSound () {
		if (rollInSound.isPlaying) {
			rollInSound.Stop();
		} else {
			rollInSound.Play();
		}
	}
}
