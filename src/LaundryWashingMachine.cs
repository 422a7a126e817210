/*
 * Runs one washing cycle: StartWork stores the clothes object and a callback, then shakes the
 * machine while spinning the clothes. Completion of the shake tween sends the callback message to
 * the stored target, and the spin, which has no callback, ends half a second earlier.
 */
using UnityEngine;

public class LaundryWashingMachine : MonoBehaviour
{
	public AudioSource washingAudioSource;
	public float shakingTime = 5;
	
	private GameObject clothesToRotate;
	
	private bool canWork = false;
	
	private GameObject washingFinishedCallTarget;
	private string washingFinishedCallFuncName;
	
	public void StartWork(GameObject clothes, GameObject finishedCallTarget, string callFuncName)
	{
		canWork = true;
		clothesToRotate = clothes;
		washingFinishedCallTarget = finishedCallTarget;
		washingFinishedCallFuncName = callFuncName;
		
		Shake();
	}
	
	private void Shake()
	{
		PlayWashingSound();
		
		iTweenParams para = new iTweenParams();
		para.speed = 0.1f;	// for shake speed, smaller is faster
		para.amount = new Vector3(0.003f, 0.001f, 0);
		para.time = shakingTime;
		para.easeType = iTween.EaseType.easeInOutSine;
		para.onCompleteTarget = washingFinishedCallTarget;
		para.onComplete = washingFinishedCallFuncName;
		iTween.ShakePosition(gameObject, para.ToHash());
		
		// washing
		iTweenParams paraRotate = new iTweenParams();
		paraRotate.easeType = iTween.EaseType.easeInOutSine;
		// Ten full turns, 3600 degrees about z; with the default shakingTime of 5, they take 4.5
		// seconds.
		paraRotate.amount = new Vector3(0, 0, 360 * 10);
		paraRotate.time = shakingTime - 0.5f;					// slightly different in time to break the animation
		iTween.RotateAdd(clothesToRotate, paraRotate.ToHash());
	}
	
	private void PlayWashingSound()
	{
		// When no clip is assigned, Play is not called.
		if (washingAudioSource.clip != null)
		{
			washingAudioSource.Play();
		}
	}
}
