/*
 * Mowing machine that switches its own renderer. It shows with its chore and hides when the chore
 * is hidden or completed, with sparks on completion. It stays visible once destroyed, and taps are
 * forwarded as OnTouchAndRelease.
 */
using UnityEngine;

public class MinigameElementMowingMachine : HouseFloorMinigameElement
{
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowMowingMachine();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideMowingMachine();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		HideMowingMachine();
		ShowSparks();
	}
	
	private void ToggleMowingMachine(bool isVisible)
	{
		renderer.enabled = isVisible;
	}
	
	private void ShowMowingMachine()
	{
		ToggleMowingMachine(true);
	}
	
	private void HideMowingMachine()
	{
		ToggleMowingMachine(false);
	}
	
	public void OnDestroy()
	{
		ToggleMowingMachine(true);
	}
}
