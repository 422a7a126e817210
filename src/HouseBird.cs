/*
 * Makes a bird play a random animation clip with a random sound at jittered intervals.
 * TryToAnimate reschedules itself, playing about every 5 s while the bird is inside the middle
 * vertical band of the main camera's view and checking again about every 1 s otherwise.
 * TryToAnimateNow plays at once and restarts that timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseBird : MonoBehaviour
{
	private Animation birdAnimation;
	/// <summary>
	/// Static, so it is filled from the first bird that starts and reused by every bird afterwards.
	/// </summary>
	private static RandomList<string> birdRandomAnimationClipNames = null;
	private AudioSource[] birdSounds;

	private void Start()
	{
		birdAnimation = GetComponentInChildren<Animation>();
		birdSounds = GetComponentsInChildren<AudioSource>();

		InitializeRandomAnimationClipNames();
		TryToAnimate();
	}

	private void InitializeRandomAnimationClipNames()
	{
		if(birdRandomAnimationClipNames == null)
		{
			List<string> birdAnimationClipNames = GetBirdAnimationClipNames();
			birdRandomAnimationClipNames = new RandomList<string>(birdAnimationClipNames);
		}
	}

	private List<string> GetBirdAnimationClipNames()
	{
		List<string> birdAnimationClipNames = new List<string>();

		foreach(AnimationState birdAnimationState in birdAnimation)
		{
			birdAnimationClipNames.Add(birdAnimationState.clip.name);
		}

		return birdAnimationClipNames;
	}

	private void PlayAnimation()
	{
		// A clip already playing is not restarted, so repeated triggers do not cut it short.
		if(!birdAnimation.isPlaying)
		{
			string randomClip = birdRandomAnimationClipNames.GetAny();
			birdAnimation.Play(randomClip);
			PlaySound();
		}
	}

	private void TryToAnimate()
	{
		// Cancelling first keeps one pending call, whether this runs from its own timer or from
		// Start.
		CancelInvoke("TryToAnimate");

		if(AssertIsInCameraRange())
		{
			PlayAnimation();
			Invoke("TryToAnimate", GetRandomDelay(5.0f));
		}
		else
		{
			Invoke("TryToAnimate", GetRandomDelay(1.0f));
		}
	}

	public void TryToAnimateNow()
	{
		CancelInvoke("TryToAnimate");
		PlayAnimation();
		Invoke("TryToAnimate", GetRandomDelay(1.0f));
	}

	/// <summary>
	/// Jitter of plus or minus a quarter of the base. Example: base 5 gives 3.75 to 6.25 seconds.
	/// </summary>
	private float GetRandomDelay(float baseDelay)
	{
		float randomDelay = baseDelay;
		float randomRange = 0.25f * baseDelay;
		randomDelay += Random.Range(-randomRange, randomRange);

		return randomDelay;
	}

	private bool AssertIsInCameraRange()
	{
		bool isInCameraRange = false;

		// Only the vertical viewport position counts; the horizontal position is not checked.
		float birdViewportY = Camera.mainCamera.WorldToViewportPoint(transform.position).y;
		if (birdViewportY > 0.1f && birdViewportY < 0.9f)
		{
			isInCameraRange = true;
		}

		return isInCameraRange;
	}

	private void PlaySound()
	{
		// Integer Random.Range excludes the upper bound, giving 0 to Length - 1, so at least one
		// child AudioSource is needed.
		int birdSoundIndex = Random.Range(0, birdSounds.Length);
		if (birdSounds[birdSoundIndex].isPlaying)
		{
			birdSounds[birdSoundIndex].Stop();
		}
		birdSounds[birdSoundIndex].Play();
	}
}
