/*
 * Lets the player drag soap over the animal. While dragging, touching a hidden bubble grows it and
 * moves it from the step's cleared list to its not-cleared list; that list is what the step reads
 * as soaping progress. The soap tweens back to its start when the drag ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class BathSoapScript : MonoBehaviour {

	private Vector3 initPosition;
	private Game19Step1 step;
	private AudioSource soapingSound;
	private PhysicDrag drag;
	
	private void Start() {
		step = UnityObjectHelper.FindObjectByType<Game19Step1>();
		initPosition = transform.position;
		soapingSound = GameObject.Find("SoapingSound").audio;
		drag = GetComponent<PhysicDrag>();
		Transform touchPoint = transform.FindChild("TouchPoint");
		touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
	
	private void OnTriggerEnter(Collider other) {
		if(drag.IsDragging()) {
			BathBubbleScript bubble = other.transform.GetComponent<BathBubbleScript>();
			// Zero scale marks a bubble as not yet soaped, so a bubble that is already shown is
			// not listed again.
			if(bubble && bubble.GetComponentInChildren<tk2dSprite>().transform.localScale == Vector3.zero) {
				step.clearedBubbles.Remove(bubble);
				step.notClearedBubbles.Add(bubble);
				bubble.ScaleBubble(Vector3.one);
				if(!soapingSound.isPlaying) {
					soapingSound.Play();
				}
			}
		}
	}
	
	private void OnDragEnd() {
		MoveToInit();
	}
	
	private void MoveToInit() {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.position = initPosition;
		iTweenParams.speed = 3f;
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
	}
}
