/*
 * Moves the valve with iTween. MoveBackTo stops and disables the drag, tweens to the given point
 * in 0.3 s and re-enables the drag on arrival. Found plays the unplug sound, disables the drag and
 * tweens to movingTarget at speed 3, sending the caller's method when it arrives.
 */
using UnityEngine;

public class SinkVavle : MonoBehaviour {
	public PhysicDrag3d drag;
	public Transform movingTarget;

	public void MoveBackTo(Vector3 pos)
	{
		drag.StopDragging();
		drag.enabled = false;
		var ht = new iTweenParams();
		ht.position = pos;
		ht.time = 0.3f;
		ht.onCompleteTarget = gameObject;
		ht.onComplete = "MoveBackFinished";
		iTween.MoveTo(gameObject, ht.ToHash());
		
	}
	void MoveBackFinished()
	{
		drag.enabled = true;
	}

	public void Found(GameObject finishedCallTarget, string callFuncName)
	{
		PlayUnplugSound();
		drag.enabled = false;
		var ht = new iTweenParams();
		ht.position = movingTarget.position;
		ht.speed = 3f;
		ht.onCompleteTarget = finishedCallTarget;
		ht.onComplete = callFuncName;
		iTween.MoveTo(gameObject, ht.ToHash());
	}

	void PlayUnplugSound()
	{
		AudioSource audioSource = gameObject.GetComponentInChildren<AudioSource>();
		if (audioSource.clip != null)
		{
			audioSource.Play();
		}
	}
}
