/*
 * Handles a tap on the duck. It plays one of two quack sounds, reads which side of the tub the
 * duck sits over, pushes the float child down, and slides the duck 0.3 units sideways over 2
 * seconds. The side comes from a DuckColliderScript below the duck: "left" pushes toward +x,
 * "right" toward -x, and the model is turned to match.
 */
using System;
using UnityEngine;
using SGEngine;

public class BathDuckScript : DispatchingMonoBehaviour {
	
	private BathDuckFloatScript floatHandler;
	private Transform duckModel;
	private AudioSource duckSound1;
	private AudioSource duckSound2;
	
	private float pushOffset = 0.3f;
	
	private void Start() {
		floatHandler = GetComponentInChildren<BathDuckFloatScript>();
		duckModel = transform.FindChild("3D_take_bath_rubber_duck");
		duckSound1 = GameObject.Find("DuckSound1").audio;
		duckSound2 = GameObject.Find("DuckSound2").audio;
	}
	
	private void OnTouch() {
		PlayRandomSound();
		// The direction must be set before the tween below reads pushOffset. Over no marked
		// collider, the previous offset is kept.
		CalculateDirection();
		floatHandler.PushDown();
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.position = Vector3Helper.ModifyX(transform.position, transform.position.x + pushOffset);
		iTweenParams.time = 2f;
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
	}
	
	private void CalculateDirection() {
		Vector3 down = transform.TransformDirection(Vector3.down);
		RaycastHit[] hits = Physics.RaycastAll(transform.position, down);
		foreach (RaycastHit item in hits) {
			if(item.transform.GetComponent<DuckColliderScript>()) {
				DuckColliderScript duckCollider = item.transform.GetComponent<DuckColliderScript>();
				if(duckCollider.position.Equals("left")) {
					pushOffset = 0.3f;
				} else if(duckCollider.position.Equals("right")) {
					pushOffset = -0.3f;
				}
				RotateDuck(duckCollider.position);
			}
		}
	}
	
	private void RotateDuck(string direction) {
		if(direction.Equals("left")) {
			duckModel.transform.localEulerAngles = new Vector3(304f, 180f, 175f);
		} else if(direction.Equals("right")) {
			duckModel.transform.localEulerAngles = new Vector3(304f, 180f, 350f);
		}
	}
	
	private void PlayRandomSound() {
		if(!duckSound1.isPlaying && !duckSound2.isPlaying) {
			// With integer bounds, Range excludes the maximum, so rnd is 0 or 1 and each sound
			// gets half the taps. Nothing plays while either sound is still going.
			int rnd = UnityEngine.Random.Range(0, 2);
			if(rnd == 0) {
				duckSound1.Play();
			} else if(rnd == 1) {
				duckSound2.Play();
			}
		}
	}
}
