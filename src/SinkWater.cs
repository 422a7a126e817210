/*
 * Plays the draining water. Awake clamps the swirl clip, attaches an end event to it and hides the
 * extra swirl. PlayWaterSinkingAnim stores a callback, plays the sound and both swirls, fades the
 * extra swirl in over 0.5 s and schedules its fade-out 1.2 s before its clip ends. When the
 * swirl's end event fires, the stored method is sent to the target.
 */
using UnityEngine;

public class SinkWater : MonoBehaviour {
	public SinkFade extraSwirlFade;
	public Animation extraSwirl;
	public AudioSource waterDownAudioSource;



	private GameObject finishedCallTarget;
	private string finshedCallFuncName;
	public void PlayWaterSinkingAnim(GameObject callTarget, string callFuncName)
	{
		PlayWaterDownSound();
		finishedCallTarget = callTarget;
		finshedCallFuncName = callFuncName;
		animation.Play("swirl");
		extraSwirlFade.gameObject.SetActive(true);
		extraSwirl.Play("swirl-1");
		extraSwirlFade.Play(1f, 0.5f);
		Invoke("FadeExtraSwirlOut", extraSwirl["swirl-1"].clip.length - 1.2f);

	}

	void Awake()
	{
		animation["swirl"].wrapMode = WrapMode.ClampForever;
		AnimationEvent evt = new AnimationEvent();
		evt.time = animation["swirl"].clip.length;
		evt.functionName = "OnSinkingAnimationFinished";
		animation["swirl"].clip.AddEvent(evt);
		extraSwirlFade.gameObject.SetActive(false);
	}
	void FadeExtraSwirlOut()
	{
		extraSwirlFade.Play(0f, 0.5f);
	}
	void OnSinkingAnimationFinished()
	{
		finishedCallTarget.SendMessage(finshedCallFuncName);
	}

	void PlayWaterDownSound()
	{
		if (waterDownAudioSource.clip != null)
		{
			waterDownAudioSource.Play();
		}
	}
}
