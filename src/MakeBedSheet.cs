/*
 * Reports a sheet that lands on the bed: a collision with an object carrying MakeBed sends
 * OnSheetPlacedOnBed, but only when the sheet is not being dragged. Gravity is switched off during
 * a drag and back on when it ends, so a released sheet falls and can then touch the bed. The
 * message is sent again on each such later collision.
 */
using UnityEngine;

public class MakeBedSheet : DispatchingMonoBehaviour {

	private PhysicDrag3d physicDrag3d;
	
	void Start () {
		physicDrag3d = GetComponent<PhysicDrag3d>();
	}
	
	void Update () {
		
	}
	
	void OnCollisionEnter(Collision collisionInfo) {
		if (!physicDrag3d.IsDragging()) {
			MakeBed makeBed = collisionInfo.transform.GetComponent<MakeBed>();
			if (makeBed) {
				DispatchMessage("OnSheetPlacedOnBed", this);
			}
		}
	}
	
	void OnDragStart () {
		rigidbody.useGravity = false;
	}
	
	void OnDragEnd () {
		rigidbody.useGravity = true;
	}
	
	
}
