/*
 * Arms the door with a callback through StartPushing, then on a touch on the door sends that
 * callback once and marks the door opened. For an open push, touching anywhere else shakes the
 * machine once. OnTouchRelease sets a flag that makes the next OnTouchAnywhere skip the shake, and
 * that handler then clears it.
 */
using UnityEngine;

// just for simple ui logic, should use EventManager and DispatchingMonoBehaviour
public class WashingMachineDoor : MonoBehaviour
{
	public BoxCollider leftBasketCollider;
	public BoxCollider rightBasketCollider;
	
	public WashingMachineMachine washingMachine;

	private GameObject finishedCallTarget;
	private string finishedCallFuncName;
	
	private bool canStartPushing = false;
	
	private bool isToOpen;
	
	private bool touchedWhenRelease = false;
	
	private bool isDoorOpened = false;
	
	public void StartPushing(bool open, GameObject callTarget, string callFuncName)
	{
		isToOpen = open;
		if (isToOpen == false)
		{
			// set as touchable when door is closed
			leftBasketCollider.enabled = false;
			rightBasketCollider.enabled = false;
		}
		
		finishedCallTarget = callTarget;
		finishedCallFuncName = callFuncName;
		
		canStartPushing = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		canStartPushing = false;
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (canStartPushing)
		{
			finishedCallTarget.SendMessage(finishedCallFuncName);
			canStartPushing = false;
			// This is set after any push, closing included, and never cleared, so after the first
			// push, touches elsewhere never shake the machine again.
			isDoorOpened = true;
		}
	}
	
	private void OnTouchRelease(UnityInputDetectorTouch touch)
	{
		touchedWhenRelease = true;
	}
	
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		if (isToOpen && !touchedWhenRelease && !isDoorOpened)
		{
			washingMachine.ShakeOnce();
		}
		touchedWhenRelease = false;
	}
}
