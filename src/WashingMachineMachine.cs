/*
 * Shakes the machine object. StartShaking plays the washing sound and runs a 7-second shake; when
 * the shake ends, it sends the stored callback and then plays the finish sound. ShakeOnce runs a
 * short 0.7-second shake.
 */
using UnityEngine;

public class WashingMachineMachine : MonoBehaviour
{
	public AudioSource washingAudioSource;
	
	public AudioClip washingSound;
	public AudioClip finishWashingSound;

	private GameObject finishCallTarget;
	private string finishCallFuncName;
	
	public void StartShaking(GameObject callTarget, string callFuncName)
	{
		finishCallTarget = callTarget;
		finishCallFuncName = callFuncName;
		
		PlaySound(washingSound);
		
		iTweenParams para = new iTweenParams();
		para.speed = 0.1f;	// for shake speed, smaller is faster
		para.amount = new Vector3(0.001f, 0.002f, 0);
		para.time = 7;
		para.onCompleteTarget = this.gameObject;
		// Completion comes back to this object, which forwards it to the stored target.
		para.onComplete = "OnWashingCompelete";
		iTween.ShakePosition(gameObject, para.ToHash());
	}
	
	public void ShakeOnce()
	{
		// Returns while any iTween is on this object, the 7-second washing shake included, so hint
		// shakes never stack.
		if (gameObject.GetComponent<iTween>() != null)
		{
			return;		
		}
		
		iTweenParams para = new iTweenParams();
		para.speed = 0.1f;	// for shake speed, smaller is faster
		para.amount = new Vector3(0, 0.01f, 0.01f);
		para.time = 0.7f;
		iTween.ShakePosition(gameObject, para.ToHash());
	}
	
	private void OnWashingCompelete()
	{
		finishCallTarget.SendMessage(finishCallFuncName);
		PlaySound(finishWashingSound);
	}
	
	private void PlaySound(AudioClip clip)
	{
		washingAudioSource.PlayOneShot(clip);
	}
}
