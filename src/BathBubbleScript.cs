/*
 * Controls one soap bubble. It starts hidden at zero scale, turns to face the Step1Camera every
 * frame, and grows or shrinks by tween when asked.
 */
using UnityEngine;

public class BathBubbleScript: MonoBehaviour {
	private tk2dSprite bubbleSprite;
	private Transform cameraPos;
	
	private void Start() {
		bubbleSprite = GetComponentInChildren<tk2dSprite>();
		bubbleSprite.transform.localScale = Vector3.zero;
		cameraPos = GameObject.Find("Step1Camera").transform;
	}
	
	private void LateUpdate() {
		transform.LookAt(cameraPos);
	}
	
	public void ScaleBubble(Vector3 scale) {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.scale = scale;
		iTweenParams.time = 0.5f;
		// Growing to full size uses a springy ease over 2 seconds. Any other target scale takes
		// 0.5 seconds.
		if(scale == Vector3.one) {
			iTweenParams.easeType = iTween.EaseType.easeOutBack;
			iTweenParams.time = 2f;
		}
		iTween.ScaleTo(bubbleSprite.gameObject, iTweenParams.ToHash());
	}
}
