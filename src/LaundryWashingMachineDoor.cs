/*
 * Animates a door bar open and closed with rotate and scale tweens that both last 0.6 seconds.
 * Open aims at the local rotation and scale of a reference transform, and Close returns to
 * rotation (0, 360, 0) and unit scale. Each call stores a callback that only the rotate tween
 * receives, so it fires once, when the rotation ends. The open sound plays at once, and the close
 * sound is delayed by the same 0.6 seconds.
 */
using UnityEngine;

public class LaundryWashingMachineDoor : MonoBehaviour
{
	public Transform doorBar;
	
	public Transform targetRotation;
	
	public AudioClip openSound;
	public AudioClip closeSound;
	
	private GameObject finishCallTarget;
	private string finishCallFuncName;

	public void Open(GameObject callTarget, string callFuncName)
	{
		PlaySound(openSound);
		
		finishCallTarget = callTarget;
		finishCallFuncName = callFuncName;
		
		PlayRotateAnimation(targetRotation.localRotation.eulerAngles);
		
		PlayScaleAnimation(targetRotation.localScale);
	}
	
	public void Close(GameObject callTarget, string callFuncName)
	{
		finishCallTarget = callTarget;
		finishCallFuncName = callFuncName;
		
		// All three components are overwritten, so the current rotation only supplies the vector;
		// a y of 360 is the same orientation as 0.
		Vector3 originalRotation = doorBar.transform.localRotation.eulerAngles;
		originalRotation.x = 0;
		originalRotation.y = 360;
		originalRotation.z = 0;
		
		PlayRotateAnimation(originalRotation);
		
		PlayScaleAnimation(Vector3.one);
	
		Invoke("PlayDoorClosedSound", 0.6f);	// the animation playing time
	}
	
	private void PlayDoorClosedSound()
	{
		PlaySound(closeSound);
	}
	
	private void PlayRotateAnimation(Vector3 rotation)
	{
		iTweenParams para = new iTweenParams();
		para.rotation = rotation;
		// The callback is handed over and then cleared, so the scale tween started next gets none.
		// Unity's object check also reads a destroyed target as false.
		if (finishCallTarget)
		{
			para.onCompleteTarget = finishCallTarget;
			finishCallTarget = null;
			para.onComplete = finishCallFuncName;
			finishCallFuncName = null;
		}
		para.isLocal = true;
		para.time = 0.6f;
		iTween.RotateTo(doorBar.gameObject, para.ToHash());	
	}
	
	private void PlayScaleAnimation(Vector3 scale)
	{
		iTweenParams para = new iTweenParams();
		para.scale = scale;
		para.isLocal = true;
		para.time = 0.6f;
		iTween.ScaleTo(doorBar.gameObject, para.ToHash());	
	}
	
	// Use this for initialization
	void Start ()
	{
		finishCallTarget = null;
		finishCallFuncName = null;
	}
	
	private void PlaySound(AudioClip clip)
	{
		// Plays on the first AudioSource found on this object or its children, which is looked up
		// again for each sound.
		AudioSource source = gameObject.GetComponentInChildren<AudioSource>();
		source.PlayOneShot(clip);
	}
}
