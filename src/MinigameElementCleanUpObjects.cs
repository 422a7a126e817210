/*
 * Controls a clothes prop by switching its own renderer. The prop shows with its chore and hides
 * when the chore is hidden or completed, with sparks on completion. Taps are forwarded as
 * OnTouchAndRelease.
 */
using UnityEngine;

public class MinigameElementCleanUpObjects : HouseFloorMinigameElement
{
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowClothes();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideClothes();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		HideClothes();
		ShowSparks();
	}
	
	private void ToggleClothes(bool isVisible)
	{
		renderer.enabled = isVisible;
	}
	
	private void ShowClothes()
	{
		ToggleClothes(true);
	}
	
	private void HideClothes()
	{
		ToggleClothes(false);
	}
	
	/// <summary>
	/// Leaves the renderer enabled when the prop is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		ToggleClothes(true);
	}
}
