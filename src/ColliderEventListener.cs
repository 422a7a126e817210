using UnityEngine;

/// <summary>
/// Passes the trigger messages of its object's collider on to the listeners, so another object
/// (often a parent) can react to this collider.
/// </summary>
public class ColliderEventListener : DispatchingMonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		DispatchMessage("OnTriggerEnter", other);
	}
	
	void OnTriggerExit(Collider other)
	{
		DispatchMessage("OnTriggerExit", other);
	}
}
