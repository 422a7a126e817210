/*
 * Laundry basket that switches its own renderer. It shows with its chore and hides when the chore
 * is hidden or completed, with sparks on completion. It stays visible once destroyed, and taps are
 * forwarded as OnTouchAndRelease.
 */
using UnityEngine;

public class MinigameElementLaundryBasket : HouseFloorMinigameElement
{

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowBasket();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideBasket();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		HideBasket();
		ShowSparks();
	}
	
	private void ToggleBasket(bool isVisible)
	{
		renderer.enabled = isVisible;
	}
	
	private void ShowBasket()
	{
		ToggleBasket(true);
	}
	
	private void HideBasket()
	{
		ToggleBasket(false);
	}
	
	public void OnDestroy()
	{
		ToggleBasket(true);
	}
}
