/*
 * Keeps the cover at its starting height while it is moved. Gravity is off, and LateUpdate runs
 * after the frame's other Update movement, so it writes the initial local Y back and only X and Z
 * can change. The first trigger it enters disables the Drag component below it, and leaving the
 * trigger does not turn it back on.
 */
using UnityEngine;

public class SetClockCover : MonoBehaviour {
	
	private Vector3 initialPos;
	private bool colliding = false;
	
	void Start () {
		rigidbody.useGravity = false;
		initialPos = transform.localPosition;
	}
	
	void Update () {
	}
	
	void LateUpdate () {
		transform.localPosition = Vector3Helper.ModifyY(transform.localPosition, initialPos.y);
	}
	
	void OnTouch (UnityInputDetectorTouch touch) {
	}
	
	void OnTriggerEnter (Collider other) {
		colliding = true;
		Debug.Log (colliding);
		transform.GetComponentInChildren<Drag>().enabled = false; 
	}
	
	void OnTriggerExit (Collider other) {
		colliding = false;
		Debug.Log (colliding);
	}
}
