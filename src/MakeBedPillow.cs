/*
 * Makes a pillow draggable or fixed. Gravity is off only during a drag. Disabling stops any drag
 * in progress, turns off the drag component and makes the body kinematic so physics no longer
 * moves it. Enable and Disable rely on the drag component cached in Start.
 */
using UnityEngine;

public class MakeBedPillow : MonoBehaviour {
	
	private PhysicDrag3d physicDrag3d;
	
	void Start () {
		physicDrag3d = GetComponent<PhysicDrag3d>();
	}
	
	void Update () {
		
	}
	
	void OnDragStart () {
		rigidbody.useGravity = false;
	}
	
	void OnDragEnd () {
		rigidbody.useGravity = true;
	}
	
	public void EnablePillow () {
		TogglePillow(true);
	}

	public void DisablePillow () {
		TogglePillow(false);
	}
	
	void TogglePillow (bool isEnabled) {
		if (!isEnabled) {
			physicDrag3d.StopDragging();
		}
		physicDrag3d.enabled = isEnabled;
		rigidbody.isKinematic = !isEnabled;		
	}
}
