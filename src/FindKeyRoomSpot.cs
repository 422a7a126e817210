/*
 * Puts a key target at this spot, parenting it and matching the spot's position and rotation.
 */
using UnityEngine;

public class FindKeyRoomSpot : MonoBehaviour {
	
	void Start () {
	
	}

	public void AttachTarget(FindKeyTarget target) {
		target.transform.parent = transform;
		target.transform.rotation = transform.rotation;
		target.transform.localPosition = Vector3.zero;
	}
}
