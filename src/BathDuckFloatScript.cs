/*
 * Bobs the duck around its starting local position by chaining two iTween moves, each naming the
 * other as its completion callback. An idle bob dips 0.05 below the start and rises back to it. A
 * push sinks 0.3, rebounds to 0.1 above the start, then returns to idle bobbing.
 */
using UnityEngine;

public class BathDuckFloatScript : MonoBehaviour {
	
	private Vector3 initPosition;
	private Vector3 downPosition;
	private bool pushed;
	private bool jumped;
	
	private void Start() {
		initPosition = transform.localPosition;
		downPosition = new Vector3(initPosition.x, initPosition.y - 0.01f, initPosition.z);
		MoveDown(0.05f);
	}
	
	private void MoveDown(float distance) {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.name = "MoveDown";
		iTweenParams.isLocal = true;
		iTweenParams.position = GetDownPosition(distance);
		iTweenParams.time = jumped ? 0.2f : 0.5f;
		// Only the idle bob passes 0.05, so receiving it clears pushed. A push passes 0.3 instead.
		if(distance == 0.05f) {
			pushed = false;
		}
		iTweenParams.onComplete = "MoveUp";
		iTweenParams.onCompleteTarget = gameObject;
		// After a pushed dip the rise goes to 0.1 above the start. After an idle dip it returns to
		// the start itself.
		iTweenParams.onCompleteParams = pushed ? 0.1f : 0f;
		if(pushed) {
			iTweenParams.easeType = iTween.EaseType.easeInOutCubic;
		}
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
		// jumped is set when the rebound begins and cleared here. As a result, only the dip that
		// follows a rebound runs in 0.2 seconds, and PushDown is refused from the push until that
		// dip starts.
		jumped = false;
	}
	
	private void MoveUp(float distance) {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.name = "MoveUp";
		iTweenParams.isLocal = true;
		iTweenParams.position = GetUpPosition(distance);
		iTweenParams.time = pushed ? 0.5f : 0.5f;
		if(pushed) {
			jumped = true;
		} 
		iTweenParams.onComplete = "MoveDown";
		iTweenParams.onCompleteTarget = gameObject;
		iTweenParams.onCompleteParams = 0.05f;
		if(pushed) {
			iTweenParams.easeType = iTween.EaseType.easeOutCubic;
		}
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
	}
	
	public void PushDown() {
		if(!jumped && !pushed) {
			pushed = true;
			MoveDown(0.3f);
		}
	}
	
	private Vector3 GetDownPosition(float distance) {
		return new Vector3(initPosition.x, initPosition.y - distance, initPosition.z);
	}
	
	private Vector3 GetUpPosition(float distance) {
		return new Vector3(initPosition.x, initPosition.y + distance, initPosition.z);
	}
}
