/*
 * Runs a chain of rigidbody links under this object that the player pulls away from a valve. Start
 * gives each link the set mass, the physics material and a ConstantForce equal to gravity instead
 * of built-in gravity. It also listens to each link's PhysicDrag and leaves dragging disabled
 * until StartDragging stores a callback. During a drag, the touch's screen distance from the valve
 * is compared with the distance at drag start. Once it has grown by draggingDistance, the callback
 * is sent by name.
 */
using UnityEngine;

public class SinkChain : MonoBehaviour
{
	public PhysicMaterial chainMaterial;
	public Vector3 gravity;
	public float mass;
	
	public Transform valve;
	public float draggingDistance;
	/// <summary>
	/// Screen distance, in pixels, between the valve and the touch when the current drag began.
	/// </summary>
	private float dragStartDistance;
	
	private PhysicDrag selectedDrag;
	
	private GameObject finishedCallTarget;
	private string finishedCallFuncName;
	
	public void StartDragging(GameObject callTarget, string callFuncName)
	{
		finishedCallTarget = callTarget;
		finishedCallFuncName = callFuncName;

		EnableDragging(true);
	}
	
	public void StopDragging()
	{
		EnableDragging(false);
	}

	public void RemoveGravity()
	{
		Rigidbody[] childRigidBodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody childRigidbody in childRigidBodies) {
			// Turning off the ConstantForce leaves the links with no pull at all, since Start
			// switched off built-in gravity.
			childRigidbody.gameObject.GetComponent<ConstantForce>().enabled = false;
		}
	}
	
	public void StopWaving ()
	{
		Rigidbody[] childRigidbodys = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody childRigidbody in childRigidbodys) {
			// Kinematic links are no longer moved by forces, so the chain freezes in place.
			childRigidbody.isKinematic = true;
		}
	}
	
	private void Start()
	{
		Rigidbody[] childRigidbodys = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody childRigidbody in childRigidbodys) {
			// Built-in gravity is replaced by a ConstantForce set to the gravity field. Its
			// force acts in world axes, so it pulls the same way however the link turns.
			childRigidbody.useGravity = false;
			childRigidbody.mass = mass;
			
			ConstantForce constantForce = childRigidbody.gameObject.AddComponent<ConstantForce>();
			constantForce.force = gravity;
			
			PhysicDrag drag = childRigidbody.gameObject.GetComponent<PhysicDrag>();
			if (drag != null) {
				drag.AddEventListener(gameObject);
			}
			
			childRigidbody.gameObject.collider.material = chainMaterial;
		}
		
		// Dragging stays off until StartDragging enables it.
		EnableDragging(false);
	}

	private void OnDragStart(Object sender)
	{
		selectedDrag = sender as PhysicDrag;
		// The valve is projected to screen space and depth is dropped, so it can be compared with
		// the touch in pixels.
		Vector3 screenValvePosition = Camera.mainCamera.WorldToScreenPoint(valve.position);
		dragStartDistance = Vector2.Distance(
			new Vector2(screenValvePosition.x, screenValvePosition.y),
			new Vector2(SinkCommon.GetTouchPosition().x,SinkCommon.GetTouchPosition().y));
	}
	
	private void OnDrag()
	{
		Vector3 screenValvePosition = Camera.mainCamera.WorldToScreenPoint(valve.position);
		float newDragDistance = Vector2.Distance(
			new Vector2(screenValvePosition.x, screenValvePosition.y),
			new Vector2(SinkCommon.GetTouchPosition().x,SinkCommon.GetTouchPosition().y));
		// With draggingDistance 100 and a start distance of 50, the callback fires once the touch
		// is 150 or more pixels from the valve. It fires again on every later OnDrag while the
		// touch stays that far, until StopDragging disables the drags.
		if (newDragDistance - dragStartDistance >= draggingDistance) {
			finishedCallTarget.SendMessage(finishedCallFuncName);
		}
	}
	
	private void EnableDragging(bool enable)
	{
		PhysicDrag[] drags = gameObject.GetComponentsInChildren<PhysicDrag>();
		foreach (PhysicDrag drag in drags) {
			drag.enabled = enable;
		}
	}
}
