/*
 * Reports OnBearPlacedOnBed when the bear touches a MakeBed object while it is not being dragged.
 * Gravity is turned off during a drag so the bear can be carried.
 */
using UnityEngine;

public class MakeBedBear : DispatchingMonoBehaviour {
	
	private PhysicDrag3d physicDrag3d;
	
	void Start () {
		physicDrag3d = this.GetComponent<PhysicDrag3d>();
	}
	
	void Update () {
	}
	
	void OnCollisionEnter(Collision collisionInfo) {
		if(!this.physicDrag3d.IsDragging()) {
			MakeBed makeBed = collisionInfo.transform.GetComponent<MakeBed>();
			if(makeBed) {
				DispatchMessage("OnBearPlacedOnBed", this);
			}
		}
	}
	
	private void OnDragStart() {
		rigidbody.useGravity = false;
	}
	
	private void OnDragEnd() {
		rigidbody.useGravity = true;
	}
}
