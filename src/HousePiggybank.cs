/*
 * Plays the piggy bank's animation on a timer while it sits in the middle band of the main
 * camera's view. When touched while unlocked, it also plays the animation and dispatches
 * "OnPiggyBankTouched". The timer polls every second while the bank is off-screen and waits five
 * seconds after each play.
 */
using UnityEngine;

public class HousePiggybank : DispatchingMonoBehaviour
{
	private bool isLocked;

	private void Start()
	{
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
		TryToAnimate();
	}

	/// <summary>
	/// CancelInvoke keeps only one pending timer chain, even if this method is entered again before
	/// a scheduled call fires.
	/// </summary>
	private void TryToAnimate()
	{
		CancelInvoke("TryToAnimate");
		if (AssertIsInCameraRange())
		{
			PlayAnimation();
			Invoke("TryToAnimate", 5.0f);
		}
		else
		{
			Invoke("TryToAnimate", 1.0f);
		}
	}

	private void PlayAnimation()
	{
		// Skipping Play while the animation runs stops a timer tick or touch from restarting it
		// midway.
		if (!animation.isPlaying)
		{
			animation.Play();
		}
	}

	private bool AssertIsInCameraRange()
	{
		bool inRange = false;

		// Only the vertical viewport coordinate is tested. For example, y = 0.05 is out of range
		// and y = 0.5 is in; both bounds are exclusive.
		float yViewportPos = Camera.mainCamera.WorldToViewportPoint(transform.position).y;
		if (yViewportPos > 0.1f && yViewportPos < 0.9f)
		{
			inRange = true;
		}

		return inRange;
	}

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		// A locked bank ignores touches completely, with no animation and no message.
		if (!isLocked)
		{
			PlayAnimation();
			DispatchMessage("OnPiggyBankTouched", this);
		}
	}

	public void LockMinigame()
	{
		ToggleLock(true);
	}

	public void UnlockMinigame()
	{
		ToggleLock(false);
	}

	private void ToggleLock(bool isLocked)
	{
		this.isLocked = isLocked;
	}
}
