/*
 * Bag that, when its animation ends, turns off its collider and tells its listening groceries to
 * stop being kinematic and move out.
 */
using UnityEngine;

public class CategorizeBagScript : DispatchingMonoBehaviour
{
	public Transform posItem1;
	public Transform posItem2;
	public Transform posItem3;
	public Transform posItem4;
	public int posIndicator;

	// Use this for initialization
	void Start ()
	{
		posIndicator = 0;
	}
	
	void OnAnimationEnd()
	{
		collider.enabled = false;
		DispatchMessage("DisableKinematic", null);
		DispatchMessage("MoveOutBag", null);
	}
}
