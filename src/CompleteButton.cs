/*
 * A positioned button that starts hidden, listens to its own press message, and hides itself once
 * it has dispatched OnCompleteButtonPressed.
 */
using UnityEngine;

public class CompleteButton : PositionedButton
{
	// Use this for initialization
	void Start () 
	{
		base.Start();
		 
		AddEventListener(gameObject);
		HideButtonImmediately();
	}
	
	protected override void ButtonAction() 
	{
		DispatchMessage("OnCompleteButtonPressed", this);
	}
	
	public void OnCompleteButtonPressed(CompleteButton completeButton)
	{
		HideButton();
	}
}
