/*
 * Plays three sounds found as named children. Each is skipped while that same sound is still
 * playing, so repeated calls don't restart it.
 */
using UnityEngine;

public class FindKeySounds : MonoBehaviour {
	private AudioSource powerSwitchSound;
	private AudioSource keyShakingSound;
	private AudioSource pickupSound;
	// Use this for initialization
	void Start () {
		// These children must exist before any Play method runs.
		powerSwitchSound = transform.FindChild("PowerSwitchSound").audio;
		keyShakingSound = transform.FindChild("KeyShakeSound").audio;
		pickupSound = transform.FindChild("PickupSound").audio;
	}
	
	public void PlayPowerSwitchSound() {
		if (!powerSwitchSound.isPlaying) {
			powerSwitchSound.Play();
		}
	}
	public void PlayKeyShakeSound() {
		if (!keyShakingSound.isPlaying) {
			keyShakingSound.Play();
		}
	}
	public void PlayKeyPickupSound() {
		if (!pickupSound.isPlaying) {
			pickupSound.Play();
		}
	}
}
